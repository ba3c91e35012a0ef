/*
 * Writes an HTML node into a StringWriter through ConvertTo, then passes the collected text
 * through SpecialCharactersReplacer.ReplaceNonPairedHtml.
 */
using System.IO;
using HtmlAgilityPack;

namespace Scanning
{
    internal sealed partial class PlainTextExtractor : IPlainTextExtractor
    {
        public string GetPlainText(HtmlNode htmlNode)
        {
            StringWriter stringWriter = new StringWriter();
            ConvertTo(htmlNode, stringWriter);
            stringWriter.Flush();
            return SpecialCharactersReplacer.ReplaceNonPairedHtml(stringWriter.ToString());
        }

        /// <summary>
        /// Writes each child node in document order into the same shared writer.
        /// </summary>
        private void ConvertContentTo(HtmlNode parentNode, TextWriter writer)
        {
            foreach (var node in parentNode.ChildNodes)
            {
                ConvertTo(node, writer);
            }
        }
    }
}
