/*
 * Turn status codes, page types and sitemap item types into display text looked up in the
 * resources.
 */
using VelneRio.Models.Types;
using VelneRio.Properties;

namespace Scanning
{
    /// <summary>
    /// A status code with its reason text from the resources.
    /// </summary>
    internal sealed class StatusCodeTextProvider : IStatusCodeTextProvider
    {
        public string GetText(int statusCode)
        {
            // A code of 404 with a reason of "Not Found" gives "404 Not Found"; when no reason
            // exists, TrimEnd leaves just "404".
            return $"{statusCode} {Resources.ResourceManager.GetString($"StatusCode_{statusCode}")}".TrimEnd();
        }
    }

    internal sealed class PageTypeTextProvider : IPageTypeTextProvider
    {
        public string GetText(PageType type)
        {
            // Looks up "PageType_" plus the member name; a missing key gives null.
            return Resources.ResourceManager.GetString($"{nameof(PageType)}_{type}");
        }
    }

    internal sealed class SitemapItemTextProvider : ISitemapItemTextProvider
    {
        public string GetText(SitemapItemType type)
        {
            return Resources.ResourceManager.GetString($"{nameof(SitemapItemType)}_{type}");
        }
    }
}
