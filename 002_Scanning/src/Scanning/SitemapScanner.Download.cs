/*
 * Fetches a sitemap address and reads its page entries. GetWebResult downloads the address with
 * the page types the caller accepts, keeps the final redirect target, and re-types gzip responses
 * from the file name. XMLSitemaps then parses a fetched body and passes the expected root element
 * on to UrlProvider.
 */
using System;
using System.Linq;
using HtmlAgilityPack;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;

// ReSharper disable once CheckNamespace
namespace Scanning
{
    internal partial class SitemapScanner
    {
        /// <summary>
        /// Returns false when that root element is missing; the caller stores the result as the
        /// sitemap's IsActive.
        /// </summary>
        private bool XMLSitemaps(UrlResolver web, SitemapUrl sitemap)
        {
            HtmlDocument html = new HtmlDocument();
            // A null body loads as an empty document, so the lookup yields null and UrlProvider
            // returns false.
            html.LoadHtml(web.ParentScan.ResultString ?? string.Empty);
            HtmlNode urls = html.DocumentNode.Element(StringTable.a(63854));

            return UrlProvider(urls, web, sitemap);
        }

        private UrlResolver GetWebResult(string url, PageType pageType)
        {
            PageScanResult result = WebClient.GetCrawlingModel(new Link(url, 0), null, pageType, true);
            Uri redirectUri = null;

            // The early return needs both the status and the last status to differ from 200, so a
            // 200 reached after redirects still goes on.
            if (result.StatusCode != 200 && result.LastStatusCode != 200)
                return new UrlResolver(result, redirectUri);

            if (result.Redirects.Count > 0)
                redirectUri = new Uri(result.Redirects.Last().Destination);

            if (result.Type != PageType.GZIP)
                return new UrlResolver(result, redirectUri);

            result.WasGzipType = true;

            // For a name like sitemap.xml.gz the last part is the outer extension and the one
            // before it the inner one. Fewer than three parts, or extensions that do not match,
            // leave Type as GZIP.
            string[] urlParts = url.Split('.');
            if (urlParts.Length >= 3)
            {
                string extension = urlParts[urlParts.Length - 1].ToLower();
                string innerExtension = urlParts[urlParts.Length - 2].ToLower();

                if (extension == StringTable.a(63865))
                {
                    if (innerExtension == StringTable.a(63812))
                        result.Type = PageType.XML;
                    else if (innerExtension == StringTable.a(63808))
                        result.Type = PageType.PlainText;
                }
            }

            return new UrlResolver(result, redirectUri);
        }
    }
}
