/*
 * Collects sitemap data for the ScanModel given to Initialize. Its overloads take a URL set, a
 * single URL or a link set, each paired with a UrlResolver.
 */
using VelneRio.Models.Scan;

namespace Scanning
{
    interface ISitemapCollector
    {
        void Initialize(ScanModel scanModel);

        void Add(SitemapUrlSet indexSitemap, UrlResolver webResult);

        void Add(SitemapUrl sitemap, UrlResolver webResult);

        void Add(SitemapLinkSet plainTextSitemap, UrlResolver webResult);
    }
}
