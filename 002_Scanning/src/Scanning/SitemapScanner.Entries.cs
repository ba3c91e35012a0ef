/*
 * Turns parsed sitemap nodes into entry models and decides which of their URLs may be crawled. The
 * non-generic UrlProvider builds a SitemapEntry for each child element, then runs the generic
 * overload and queues the allowed entries. The generic overload decodes and parses each location
 * and keeps only URIs that pass WebHelper.IsHttpScheme. If any URI is on the parent's host, every
 * entry is checked against the parent. Otherwise the most common authority becomes the container's
 * seed, and robots.txt decides whether the container is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using HtmlAgilityPack;

// ReSharper disable once CheckNamespace
namespace Scanning
{
    internal partial class SitemapScanner
    {
        private bool UrlProvider(HtmlNode htmlNode, UrlResolver parent, SitemapUrl sitemap)
        {
            // A missing element returns false and leaves Entries unchanged.
            if (htmlNode == null) return false;

            sitemap.Entries = htmlNode.Elements(StringTable.a(63869))
                .Select(node => ParseEntry(node))
                .ToList();

            // This must run before AddUrlsToUrlQueue, which only queues entries whose URL and
            // IsAllowedURL this call sets.
            UrlProvider(sitemap, sitemap.Entries, parent, true);
            AddUrlsToUrlQueue(sitemap.Entries, parent);

            return true;
        }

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
                    loc = WebUtility.HtmlDecode(loc);

                Uri uri = WebHelper.ParseUriOrNull(loc);
                // Locations that cannot be parsed, or are not http, map to null and leave the
                // model's URL unset, so both loops below skip them.
                uri = uri != null && WebHelper.IsHttpScheme(uri) ? uri : null;

                if (uri != null)
                    x.URL = uri.ToString();

                return new
                {
                    model = x,
                    uri
                };
            }).ToList();

            // A single entry on the parent's host is enough for the whole list to take this
            // branch; entries on other hosts are still checked against the parent Uri.
            if (urls.Any(item => item.uri != null && item.uri.Host == parent.Uri.Host))
            {
                foreach (var item in urls)
                {
                    T model = item.model;
                    if (!string.IsNullOrWhiteSpace(model.URL))
                        model.IsAllowedURL = InstanceHolder852.a(model.URL, parent.Uri);
                }
                return;
            }

            var grouped = urls.Select(x => x.uri).Where(x => x != null).GroupBy(x => x.GetLeftPart(UriPartial.Authority))
                .ToDictionary(x => x.Key, x => x.ToList()).OrderByDescending(x => x.Value.Count).Take(1).ToList();

            if (grouped.Count == 1)
            {
                container.SeedURL = grouped[0].Key;

                List<string> robotsSitemaps = _robotsService.GetRobots(new Uri(container.SeedURL))?.Sitemaps.ToList();

                // The container is active when robots.txt cannot be read or does not list the
                // parent. Active containers allow none of their entries, because the check below
                // requires !IsActive.
                container.IsActive = robotsSitemaps == null || !robotsSitemaps.Any(x => IsSameSitemap(x, parent));

                foreach (var item in urls)
                {
                    T model = item.model;
                    if (!string.IsNullOrWhiteSpace(model.URL))
                        model.IsAllowedURL = !container.IsActive && InstanceHolder852.a(model.URL, container.SeedURL);
                }
            }
        }

        /// <summary>
        /// Compares the parsed, normalized strings, so a robots line that cannot be parsed never
        /// matches.
        /// </summary>
        private static bool IsSameSitemap(string sitemap, UrlResolver web)
        {
            Uri sitemapUri = WebHelper.ParseUriOrNull(sitemap);
            string sitemapUrl = sitemapUri == null ? null : sitemapUri.ToString();
            return sitemapUrl == web.Uri.ToString();
        }

        /// <summary>
        /// Missing child elements leave their field null; the second element's text is stored in
        /// Role.
        /// </summary>
        private static SitemapUrl ParseSitemap(HtmlNode node)
        {
            HtmlNode loc = node.Element(StringTable.a(63820));
            HtmlNode lastmod = node.Element(StringTable.a(63816));

            return new SitemapUrl
            {
                Location = loc != null ? loc.InnerText : null,
                Role = lastmod != null ? lastmod.InnerText : null
            };
        }

        /// <summary>
        /// All four child elements are optional; a missing one passes null to the constructor.
        /// </summary>
        private static SitemapEntry ParseEntry(HtmlNode node)
        {
            HtmlNode loc = node.Element(StringTable.a(63820));
            HtmlNode lastmod = node.Element(StringTable.a(63816));
            HtmlNode changefreq = node.Element(StringTable.a(63824));
            HtmlNode priority = node.Element(StringTable.a(63835));

            return new SitemapEntry(
                loc != null ? loc.InnerText : null,
                lastmod != null ? lastmod.InnerText : null,
                changefreq != null ? changefreq.InnerText : null,
                priority != null ? priority.InnerText : null);
        }
    }
}
