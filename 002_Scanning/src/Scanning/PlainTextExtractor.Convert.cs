using System.IO;
using HtmlAgilityPack;

namespace Scanning
{
    internal sealed partial class PlainTextExtractor
    {
        /// <summary>
        /// Writes the text a reader sees: comments and the content of script and style elements are
        /// left out, and entities are decoded.
        /// </summary>
        private void ConvertTo(HtmlNode node, TextWriter writer)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    break;
                case HtmlNodeType.Document:
                    ConvertContentTo(node, writer);
                    break;
                case HtmlNodeType.Text:
                    var parentName = node.ParentNode?.Name;
                    if (parentName == "script" || parentName == "style")
                        break;
                    var text = ((HtmlTextNode)node).Text;
                    if (HtmlNode.IsOverlappedClosingElement(text) || string.IsNullOrWhiteSpace(text))
                        break;
                    writer.Write(HtmlEntity.DeEntitize(text));
                    break;
                case HtmlNodeType.Element:
                    // Block breaks become spaces, so words of adjacent blocks stay apart.
                    if (node.Name == "p" || node.Name == "br")
                        writer.Write(' ');
                    if (node.HasChildNodes)
                        ConvertContentTo(node, writer);
                    break;
            }
        }
    }

    internal static class SpecialCharactersReplacer
    {
        /// <summary>
        /// Decodes what is left of entities and turns non-breaking spaces into plain ones.
        /// </summary>
        public static string ReplaceNonPairedHtml(string text)
        {
            return System.Net.WebUtility.HtmlDecode(text).Replace('\u00A0', ' ');
        }
    }
}
