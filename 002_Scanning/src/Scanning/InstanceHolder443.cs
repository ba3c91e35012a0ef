using System.Net;

namespace Scanning
{
	internal static class InstanceHolder443
	{
		public static string a(string text)
		{
			return WebUtility.HtmlDecode(text);
		}
	}
}
