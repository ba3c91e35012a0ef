using HtmlAgilityPack;

namespace Scanning
{
	internal static class InstanceHolder449
	{
		public static HtmlNode a(HtmlNode node, string name)
		{
			return node.Element(name);
		}
	}
}
