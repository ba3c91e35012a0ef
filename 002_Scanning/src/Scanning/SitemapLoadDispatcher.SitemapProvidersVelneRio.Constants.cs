using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

// ReSharper disable once CheckNamespace
namespace Scanning
{
    internal partial class SitemapScanner
    {
        /// <summary>
        /// Returns false only when the URL set node is missing; an empty set still counts as read.
        /// </summary>
        private bool UrlProvider(HtmlNode htmlNode, UrlResolver parent, SitemapUrl sitemap)
        {
            if (htmlNode == null) return false;

            sitemap.Entries = InstanceHolder431.a(htmlNode, StringTable.a(63869))
                .Select(node => ParseEntry(node))
                .ToList();

            UrlProvider(sitemap, sitemap.Entries, parent, true);
            AddUrlsToUrlQueue(sitemap.Entries, parent);

            return true;
        }

        /// <summary>
        /// Sets IsAllowedURL on each entry. If any URL shares the parent's host, every URL is
        /// checked against the parent address. Otherwise the most common authority becomes the
        /// container's seed.
        /// </summary>
        private void UrlProvider<T>(UrlGroupBase container, List<T> items, UrlResolver parent, bool htmlDecode = true)
            where T : IUrlEntry
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            var urls = items.Select(x =>
            {
                string loc = x.Location;
                if (htmlDecode)
                    loc = InstanceHolder443.a(loc);

                Uri uri = WebHelper.ParseUriOrNull(loc);
                uri = uri != null && WebHelper.IsHttpScheme(uri) ? uri : null;

                if (uri != null)
                    x.URL = CloudWriter.a(uri);

                return new
                {
                    model = x,
                    uri
                };
            }).ToList();

            // One matching URL is enough to treat the whole list as belonging to the parent's
            // site.
            if (urls.Any(item => item.uri != null && TaskTimer.a(TaskMonitor.a(item.uri), TaskMonitor.a(parent.Uri))))
            {
                foreach (var item in urls)
                {
                    T model = item.model;
                    if (!PathReader.a(model.URL))
                        model.IsAllowedURL = InstanceHolder852.a(model.URL, parent.Uri);
                }
                return;
            }

            // Authorities are counted and only the most frequent one is kept; on a tie, the order
            // of the dictionary picks it.
            var grouped = urls.Select(x => x.uri).Where(x => x != null).GroupBy(x => x.GetLeftPart(UriPartial.Authority))
                .ToDictionary(x => x.Key, x => x.ToList()).OrderByDescending(x => x.Value.Count).Take(1).ToList();

            if (grouped.Count == 1)
            {
                container.SeedURL = grouped[0].Key;

                List<string> robotsSitemaps = InstanceHolder459.a(_robotsService.GetRobots(new Uri(container.SeedURL)));

                // The container is marked active only when that site's robots file does not list
                // this sitemap.
                container.IsActive = robotsSitemaps == null || !robotsSitemaps.Any(x => IsSameSitemap(x, parent));

                foreach (var item in urls)
                {
                    T model = item.model;
                    if (!PathReader.a(model.URL))
                        model.IsAllowedURL = !container.IsActive && InstanceHolder852.a(model.URL, container.SeedURL);
                }
            }
        }

        /// <summary>
        /// Compares the address listed in robots with the fetched address; when the listed address
        /// gives no URI, a null string is compared.
        /// </summary>
        private static bool IsSameSitemap(string sitemap, UrlResolver web)
        {
            Uri sitemapUri = InstanceHolder468.a(sitemap);
            string sitemapUrl = sitemapUri == null ? null : CloudWriter.a(sitemapUri);
            return TaskTimer.a(sitemapUrl, CloudWriter.a(web.Uri));
        }

        private static SitemapUrl ParseSitemap(HtmlNode node)
        {
            HtmlNode loc = InstanceHolder449.a(node, StringTable.a(63820));
            HtmlNode lastmod = InstanceHolder449.a(node, StringTable.a(63816));

            return new SitemapUrl
            {
                Location = loc != null ? InstanceHolder469.a(loc) : null,
                Role = lastmod != null ? InstanceHolder469.a(lastmod) : null
            };
        }

        private static SitemapEntry ParseEntry(HtmlNode node)
        {
            HtmlNode loc = InstanceHolder449.a(node, StringTable.a(63820));
            HtmlNode lastmod = InstanceHolder449.a(node, StringTable.a(63816));
            HtmlNode changefreq = InstanceHolder449.a(node, StringTable.a(63824));
            HtmlNode priority = InstanceHolder449.a(node, StringTable.a(63835));

            return new SitemapEntry(
                loc != null ? InstanceHolder469.a(loc) : null,
                lastmod != null ? InstanceHolder469.a(lastmod) : null,
                changefreq != null ? InstanceHolder469.a(changefreq) : null,
                priority != null ? InstanceHolder469.a(priority) : null);
        }
    }
}
