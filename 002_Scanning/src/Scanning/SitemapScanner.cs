/*
 * Runs an XML sitemap scan on top of DelegatingScanQueue. OnInitialized queues the seed as the
 * root item. StartDispatch then starts one background addition thread that works through the
 * sitemap queue while the base dispatcher crawls page links. The root is read either as a
 * plain-text list or as XML. An XML root is an index, whose child sitemaps are queued to be
 * fetched later, or a URL set, whose page entries go straight to the crawl queue. Each sitemap
 * that is handled is recorded through the sitemap collector, and BusyWorkers keeps the dispatcher
 * waiting until the addition thread ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using HtmlAgilityPack;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed partial class SitemapScanner : DelegatingScanQueue
    {
        #region Fields

        /// <summary>
        /// This cap applies to each list separately. Items at index 50000 or higher are flagged as
        /// skipped; the 50001st entry, at index 50000, is still recorded but is not crawled.
        /// </summary>
        private const int MaxURLsCount = 50000;

        private readonly ISitemapCollector _sitemapModelItemService;
        private readonly ExportModule _dialogs;

        /// <summary>
        /// Sitemaps still to be fetched, oldest first. Items are added in OnInitialized and
        /// SitemapProvider and removed only in Additionget.
        /// </summary>
        private readonly Queue<SitemapQueueItem> _sitemapQueue;

        private readonly IRobotsTxtService _robotsService;

        /// <summary>
        /// Set in StartDispatch; from then on GetAdditionThreads reports one extra thread.
        /// </summary>
        private Thread _additionThread;
        private ScanModel _scanModel;

        #endregion

        public SitemapScanner(ISettingsProvider settingsProvider, ICrawlQueue crawlQueue, ICrawlingStorage crawlingStorage,
            IHtmlParser htmlParser, IScanItemAdder scanItemAdder, IWebClient webClient, ISitemapCollector sitemapModelItemService
            , ExportModule dialogs, IRobotsTxtService robotsService)
            : base(settingsProvider, crawlQueue, crawlingStorage, htmlParser, scanItemAdder, webClient)
        {
            _sitemapModelItemService = sitemapModelItemService;

            _dialogs = dialogs;

            _sitemapQueue = new Queue<SitemapQueueItem>();

            _robotsService = robotsService;
        }

        protected override void OnInitialized(ScanModel scanModel)
        {
            base.OnInitialized(scanModel);
            _scanModel = scanModel;
            _scanModel.CreateModeModel(ScanType.XmlSitemap);
            _sitemapModelItemService.Initialize(scanModel);

            // The seed is the only Root item; every later item is a child sitemap queued as
            // Sitemap.
            _sitemapQueue.Enqueue(new SitemapQueueItem(Seed.ToString(), SitemapEntryKind.Root));

            ScanFinished += _dialogs.RunDefaultAction;
        }

        protected override void StartDispatch()
        {
            HtmlParser.Initialize(null);

            Thread additionThread = new Thread(Additionget);
            additionThread.IsBackground = true;
            _additionThread = additionThread;

            // The addition thread is counted as busy before it starts, so the dispatcher never sees
            // zero workers while it is still reading the sitemaps.
            Interlocked.Increment(ref BusyWorkers);

            _additionThread.Start();
            AutoReset.Set();
            base.StartDispatch();
        }

        protected override PageScanResult Parse(Link link)
        {
            // Each page link is parsed with its own URL as the base Uri.
            return HtmlParser.Parse(link, new Uri(link.Url));
        }

        protected override int GetAdditionThreads()
        {
            var additionThreadsCount = _additionThread != null ? 1 : 0;
            return additionThreadsCount;
        }

        private void DispatchSitemapRoot(SitemapQueueItem sitemapItem)
        {
            // The root may be text, XML or gzip; GetWebResult turns a recognized gzip into XML or
            // PlainText.
            var web = GetWebResult(sitemapItem.URL, PageType.PlainText |
                                                              PageType.XML |
                                                              PageType.GZIP);
            List<string> sitemaps = _robotsService.GetRobots(web.Uri)?.Sitemaps.ToList();
            if (sitemaps != null)
            {
                // The root counts as processed when the site's robots.txt lists this same sitemap
                // address.
                web.IsProcessed = sitemaps.Any(sitemap => IsSameSitemap(sitemap, web));
            }

            // Any other type, including a gzip with an unrecognized inner extension, only shows a
            // warning and queues nothing.
            switch (web.ParentScan.Type)
            {
                case PageType.PlainText:
                    RobotsSitemapsProvider(web);
                    break;
                case PageType.XML:
                    XMLSitemapProvider(web);
                    break;
                default:
                    _dialogs.ShowWarning(() => Resources.Warning_XMLSitemap_TextBlock_UrlIsNotSitemap, null,
                        false);
                    break;
            }
        }

        private void DispatchSitemap(SitemapQueueItem sitemapItem)
        {
            // Sitemap items are created only in SitemapProvider, which always passes an entry.
            if (sitemapItem.Entry == null)
                throw new Exception(StringTable.a(63877));

            SitemapUrl sitemap = sitemapItem.Entry;

            // Disallowed or over-cap sitemaps are recorded without a fetch, with a null resolver.
            if (!sitemap.IsAllowedURL || sitemap.IsSkipped)
            {
                _sitemapModelItemService.Add(sitemap, (UrlResolver)null);
                return;
            }

            // Child sitemaps accept only XML or gzip. Any other type skips parsing, keeps the
            // current IsActive value and is still recorded.
            var web = GetWebResult(sitemapItem.URL, PageType.XML | PageType.GZIP);

            if (web.ParentScan.Type == PageType.XML)
                sitemap.IsActive = XMLSitemaps(web, sitemap);

            _sitemapModelItemService.Add(sitemap, web);
        }

        /// <summary>
        /// Загрузка sitemap файлов и урлов 
        /// </summary>
        /// <param name="web"></param>
        private void XMLSitemapProvider(UrlResolver web)
        {
            HtmlDocument html = new HtmlDocument();
            html.LoadHtml(web.ParentScan.ResultString ?? string.Empty);
            HtmlNode rootNode = html.DocumentNode;
            // An index element takes precedence; when both elements exist, only the child sitemaps
            // are handled.
            HtmlNode sitemaps = rootNode.Element(StringTable.a(63897));
            HtmlNode urls = rootNode.Element(StringTable.a(63854));

            if (sitemaps != null)
            {
                SitemapProvider(sitemaps, web);
                return;
            }

            if (urls != null)
            {
                // A URL-set root gets a SitemapUrl with no location, so the collector has an item
                // to record.
                SitemapUrl sitemap = new SitemapUrl();
                sitemap.IsActive = UrlProvider(urls, web, sitemap);
                _sitemapModelItemService.Add(sitemap, web);
            }
            else
                _dialogs.ShowWarning(() => Resources.Warning_XMLSitemap_TextBlock_XMLIsNotSitemap, null,
                    false);
        }

        private void RobotsSitemapsProvider(UrlResolver web)
        {
            SitemapLinkSet parsed = new SitemapLinkSet();
            parsed.Links = new List<SitemapLink>();

            using (StringReader reader = new StringReader(web.ParentScan.ResultString ?? string.Empty))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (!string.IsNullOrWhiteSpace(line))
                        parsed.Links.Add(new SitemapLink { Source = line.Trim() });
                }
            }

            // Lines are taken as written, without the HTML decoding that XML locations get.
            UrlProvider(parsed, parsed.Links, web, false);
            AddUrlsToUrlQueue(parsed.Links, web);
            _sitemapModelItemService.Add(parsed, web);
        }

        private void SitemapProvider(HtmlNode htmlNode, UrlResolver parent)
        {
            if (htmlNode == null) return;

            SitemapUrlSet parsed = new SitemapUrlSet();
            parsed.Urls = htmlNode.Elements(StringTable.a(63861))
                .Select(node => ParseSitemap(node))
                .ToList();

            // This sets URL and IsAllowedURL on each child, and DispatchSitemap reads them when
            // the child is dequeued.
            UrlProvider(parsed, parsed.Urls, parent, true);
            _sitemapModelItemService.Add(parsed, parent);

            SitemapUrl[] sitemaps = parsed.Urls.ToArray();
            for (int sitemapsCount = 0; sitemapsCount < sitemaps.Length; sitemapsCount++)
            {
                SitemapUrl sitemap = sitemaps[sitemapsCount];
                // Children past the cap are still queued, but only flagged, so DispatchSitemap
                // records them without fetching.
                sitemap.IsSkipped = sitemapsCount >= MaxURLsCount;
                _sitemapQueue.Enqueue(new SitemapQueueItem(sitemap.URL, SitemapEntryKind.Sitemap, sitemap));
            }
        }

        private void AddUrlsToUrlQueue<T>(List<T> urls, UrlResolver parent)
            where T : IUrlEntry
        {
            if (urls == null || urls.Count == 0)
                return;

            // All links from one sitemap are enqueued as one batch, with the sitemap's own address
            // as their source.
            string url = parent.Uri.ToString();
            List<AnchorLink> links = new List<AnchorLink>();

            T[] urlsArray = urls.ToArray();
            int indexUrl = 0;
            while (true)
            {
                if (indexUrl >= urlsArray.Length)
                    break;

                T urlModel = urlsArray[indexUrl];
                // IsSkipped is set on every entry by its position, including entries that are not
                // allowed.
                urlModel.IsSkipped = indexUrl >= MaxURLsCount;
                if (!urlModel.IsSkipped && urlModel.IsAllowedURL)
                {
                    links.Add(new AnchorLink(LinkType.Sitemap)
                    {
                        OriginURL = urlModel.Location,
                        URL = urlModel.URL,
                        FromURL = url
                    });
                }
                indexUrl++;
            }

            // When every entry was skipped or not allowed, nothing is enqueued and AutoReset is
            // not signalled.
            if (links.Count <= 0)
                return;

            Queue.Enqueue(new Link(url, 0), links.ToArray(), true);
            AutoReset.Set();
        }

        /// <summary>
        /// Reads the sitemap files in the order they were queued until none is left or the scan
        /// pauses; a resumed scan goes on with the files still queued.
        /// </summary>
        private void Additionget()
        {
            try
            {
                // Paused is checked before each item, so a pause takes effect between sitemaps,
                // not during a fetch.
                while (!Paused && _sitemapQueue.Count != 0)
                {
                    var sitemapItem = _sitemapQueue.Dequeue();
                    if (sitemapItem.Type == SitemapEntryKind.Root)
                        DispatchSitemapRoot(sitemapItem);
                    else
                        DispatchSitemap(sitemapItem);
                }
                // Also reached after a pause, not only when the queue is empty.
                ClosePreloaderIfHasSitemapItems();
            }
            finally
            {
                // Gives back the count taken in StartDispatch.
                Interlocked.Decrement(ref BusyWorkers);
                // Signalled after the decrement so the dispatcher sees the lowered BusyWorkers
                // count.
                AutoReset.Set();
            }
        }

        private void ClosePreloaderIfHasSitemapItems()
        {
            if (_scanModel.SitemapMode.SitemapItems.Count != 0)
            {
                // Invoke runs the close request on the WPF application's dispatcher thread and
                // waits for it. Nothing is closed when no sitemap item was recorded.
                Application.Current.Dispatcher.Invoke(new Action(_dialogs.RequestClosePreloader));
            }
        }

        /// <summary>
        /// Its values are fixed by the constructor; only Sitemap items carry an Entry.
        /// </summary>
        private class SitemapQueueItem
        {
            public string URL { get; private set; }
            public SitemapEntryKind Type { get; private set; }

            public SitemapUrl Entry { get; private set; }

            public SitemapQueueItem(string absoluteUri, SitemapEntryKind type, SitemapUrl entry = null)
            {
                URL = absoluteUri;
                Type = type;
                Entry = entry;
            }
        }

        private enum SitemapEntryKind
        {
            Root = 0,
            Sitemap = 1
        }
    }
}
