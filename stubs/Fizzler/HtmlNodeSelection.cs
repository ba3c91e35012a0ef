// Stand-in for Fizzler's HtmlAgilityPack selectors (not served by any registry here): only tag-name
// selectors, one or several separated by commas, which is all 002 asks for; HtmlAgilityPack does the search.
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace Fizzler.Systems.HtmlAgilityPack
{
	public static class HtmlNodeSelection
	{
		/// <summary>
		/// The descendants whose tag is one of the selector's names, in document order.
		/// </summary>
		public static IEnumerable<HtmlNode> QuerySelectorAll(this HtmlNode node, string selector)
		{
			var names = new HashSet<string>(selector.Split(',').Select(name => name.Trim()), StringComparer.OrdinalIgnoreCase);
			return node.Descendants().Where(descendant => descendant.NodeType == HtmlNodeType.Element && names.Contains(descendant.Name));
		}

		public static HtmlNode QuerySelector(this HtmlNode node, string selector)
		{
			return node.QuerySelectorAll(selector).FirstOrDefault();
		}
	}
}
