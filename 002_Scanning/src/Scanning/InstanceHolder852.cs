using System;

namespace Scanning
{
	internal static class InstanceHolder852
	{
		public static bool a(string url, Uri location)
		{
			return Uri.Compare(new Uri(url), location, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
		}

		public static bool a(string url, string location)
		{
			return a(url, new Uri(location));
		}
	}
}
