/*
 * Extracts a plain text string from an HtmlAgilityPack HtmlNode.
 */
using HtmlAgilityPack;

namespace Scanning
{
    interface IPlainTextExtractor
    {
        string GetPlainText(HtmlNode htmlNode);
    }
}
