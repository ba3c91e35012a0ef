using HtmlAgilityPack;

namespace Scanning
{
	internal static class InstanceHolder469
	{
		public static string a(HtmlNode node)
		{
			return node.InnerText;
		}
	}
}
