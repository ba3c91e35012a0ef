/*
 * Builds the scan's sitemap tree: each Add call makes one top-level file item (index sitemap, XML
 * sitemap or plain-text list), then one URL item per entry, linked to the file through ParentId.
 * Ids come from a single counter, and one dictionary counts every address across all files, so a
 * repeat is caught even when it sits in another file. Initialize must run before any Add: it binds
 * the target model and resets the counter and the counts. The counter is raised atomically and the
 * counts are read and written under a lock, so Add may be called from more than one thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelneRio.Helpers;
using VelneRio.Models.Scan;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// Turns each sitemap file read, and each address listed in it, into an item of the scan's
    /// sitemap model, with the facts and issues found for it.
    /// </summary>
    internal sealed class SitemapCollector : ISitemapCollector
    {
        /// <summary>
        /// How many times each address has been seen since Initialize, over all files; touched only
        /// under a lock on itself.
        /// </summary>
        private readonly Dictionary<string, int> _urls = new Dictionary<string, int>();
        private SitemapModeModel _model;
        /// <summary>
        /// The last id handed out; zero after Initialize, so the first item gets id 1.
        /// </summary>
        private int _lastId;

        public void Initialize(ScanModel scanModel)
        {
            _model = scanModel.SitemapMode;
            // Clearing here makes duplicates be counted afresh for each scan.
            _urls.Clear();
            _lastId = 0;
        }

        public void Add(SitemapUrlSet indexSitemap, UrlResolver webResult)
        {
            // An index lists only locations, so its entries need nothing beyond the common fields
            // and the fill is empty.
            var file = AddFile(indexSitemap, SitemapItemType.IndexSitemap, webResult, 0);
            AddEntries(file, indexSitemap.Urls, entry => { });
        }

        public void Add(SitemapUrl sitemap, UrlResolver webResult)
        {
            // The sitemap is also passed as its own entry, so its URL, Loc and disallowed or
            // skipped errors come from the listing that named it rather than from the download.
            var file = AddFile(sitemap, SitemapItemType.Sitemap, webResult, 0, sitemap);
            AddEntries(file, sitemap.Entries, (item, entry) =>
            {
                item.Params[SitemapParameterType.Lastmod] = entry.LastModified;
                item.Params[SitemapParameterType.Changefreq] = entry.ChangeFrequency;
                item.Params[SitemapParameterType.Priority] = entry.Priority;
            });
        }

        public void Add(SitemapLinkSet plainTextSitemap, UrlResolver webResult)
        {
            var file = AddFile(plainTextSitemap, SitemapItemType.TextPlain, webResult, 0);
            var line = 0;
            AddEntries(file, plainTextSitemap.Links, item => item.Params[SitemapParameterType.Line] = ++line);
        }

        /// <summary>
        /// A file that was not downloaded (disallowed or past the limit) has no web result.
        /// </summary>
        private SitemapItemModel AddFile(UrlGroupBase group, SitemapItemType type, UrlResolver web, int parentId, IUrlEntry entry = null)
        {
            var item = NewItem(type, parentId);
            // The group takes the id of its file item, so the two share one number.
            group.Id = item.Id;
            var result = web?.ParentScan;
            // The entry's address wins; without an entry the downloaded address is used, and with
            // neither the URL is null.
            item.Params[SitemapParameterType.URL] = entry?.URL ?? result?.URL;
            item.Params[SitemapParameterType.URLsCount] = group.URLsCount;
            item.Params[SitemapParameterType.SeedURL] = group.SeedURL;
            if (entry != null)
            {
                item.Params[SitemapParameterType.Loc] = entry.Location;
                if (!entry.IsAllowedURL) item.Errors.Add(SitemapErrorType.DisallowedURL);
                if (entry.IsSkipped) item.Errors.Add(SitemapErrorType.SkippedURL);
            }
            if (result != null)
            {
                item.StatusCode = result.StatusCode;
                item.Params[SitemapParameterType.StatusCode] = result.StatusCode;
                item.Params[SitemapParameterType.ContentType] = result.ContentType;
                item.Params[SitemapParameterType.Charset] = result.Charset;
                item.Params[SitemapParameterType.FileSize] = result.ResultBytes;
                if (web.HasOwnUri)
                {
                    // The downloaded address is recorded as the place the sitemap was redirected
                    // from.
                    item.Params[SitemapParameterType.RedirectFromURL] = result.URL;
                    item.Errors.Add(SitemapErrorType.RedirectedSitemap);
                }
                // Broken only when both codes differ from 200: 301 followed by 200 is fine, while
                // 404 with a last code of 404 is flagged.
                if (result.StatusCode != 200 && result.LastStatusCode != 200) item.Errors.Add(SitemapErrorType.BrokenSitemap);
                if (result.XMLwithUTF8withBOM) item.Errors.Add(SitemapErrorType.UTF8withBOM);
                // Quotes are stripped first, so "UTF-8" in quotes passes; a missing or empty
                // charset raises no error.
                if (!string.IsNullOrEmpty(result.Charset) && !result.Charset.Trim('"').Equals("utf-8", System.StringComparison.OrdinalIgnoreCase))
                    item.Errors.Add(SitemapErrorType.CharsetIsNotUTF8);
                // Only index and plain-text files get the robots.txt error, and only when the
                // resolver did not mark them processed; XML sitemaps never get it here.
                if (!web.IsProcessed && type != SitemapItemType.Sitemap)
                    item.Errors.Add(type == SitemapItemType.IndexSitemap ? SitemapErrorType.RobotstxtNotContainsIndexSitemap : SitemapErrorType.RobotstxtNotContainsSitemap);
            }
            if (group.URLsCount == 0) item.Errors.Add(SitemapErrorType.EmptySitemap);
            // The limit is inclusive: 50,000 addresses pass, 50,001 are flagged.
            if (group.URLsCount > 50000) item.Errors.Add(SitemapErrorType.MaxURLsCount);
            // The file is added before its entries, so in the model it comes ahead of its URLs.
            _model.AddItem(item);
            return item;
        }

        private void AddEntries<T>(SitemapItemModel file, List<T> entries, System.Action<SitemapItemModel> fill) where T : IUrlEntry
        {
            // Adapts a fill that ignores the entry to the two-argument form.
            AddEntries(file, entries, (item, entry) => fill(item));
        }

        private void AddEntries<T>(SitemapItemModel file, List<T> entries, System.Action<SitemapItemModel, T> fill) where T : IUrlEntry
        {
            // A null list adds no URL items; the file item already added stays.
            if (entries == null)
                return;
            var items = entries.Select(entry =>
            {
                var item = NewItem(SitemapItemType.URL, file.Id);
                item.Params[SitemapParameterType.URL] = entry.URL;
                item.Params[SitemapParameterType.Loc] = entry.Location;
                item.Params[SitemapParameterType.ParentURL] = file.Params[SitemapParameterType.URL];
                // An entry without an address gets only the format error: the disallowed check and
                // duplicate counting are skipped for it.
                if (entry.URL == null) item.Errors.Add(SitemapErrorType.LocUrlFormatError);
                else if (!entry.IsAllowedURL) item.Errors.Add(SitemapErrorType.DisallowedURL);
                if (entry.IsSkipped) item.Errors.Add(SitemapErrorType.SkippedURL);
                // A repeated address is reported as a duplicate once, when it is seen the second time.
                if (entry.URL != null)
                    lock (_urls)
                    {
                        _urls.Increment(entry.URL, 1);
                        if (_urls[entry.URL] > 1)
                            item.Errors.Add(SitemapErrorType.DuplicateURL);
                        // With three copies of one address, the second and third items are both
                        // flagged, but the duplicate list gets one record, made when the count
                        // reached 2.
                        if (_urls[entry.URL] == 2)
                            _model.AddDuplicate(SitemapErrorType.DuplicateURL, entry.URL, 2);
                    }
                // The fill runs last, so it sees the common fields and errors already set and can
                // overwrite them.
                fill(item, entry);
                return item;
            }).ToList();
            _model.AddItemsRange(items);
        }

        private SitemapItemModel NewItem(SitemapItemType type, int parentId)
        {
            // Interlocked keeps ids distinct under concurrent calls, and Position repeats the id,
            // so the grid can show items in the order they were made.
            var item = new SitemapItemModel { Id = Interlocked.Increment(ref _lastId), ParentId = parentId, Type = type };
            item.Params[SitemapParameterType.Position] = item.Id;
            return item;
        }
    }
}
