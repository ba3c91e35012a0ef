using System.Collections.Generic;
using HtmlAgilityPack;

namespace Scanning
{
	internal static class InstanceHolder431
	{
		public static IEnumerable<HtmlNode> a(HtmlNode node, string name)
		{
			return node.Elements(name);
		}
	}
}
