using System;
using System.Linq;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// Crawls a site, or a section of it, from the start address: the seed is the first link
    /// queued, and every page then queues the links found on it; a section crawl queues only those
    /// under the start address's folder and stores the others.
    /// </summary>
    internal sealed class SiteCrawler : ScannerBase
    {
        public SiteCrawler(ISettingsProvider settings, ICrawlQueue queueService, ICrawlingStorage saveLinkService, IHtmlParser parserService, IScanItemAdder scanItemService)
            : base(settings, queueService, saveLinkService, parserService, scanItemService)
        {
        }

        protected override void OnInitialized(ScanModel scanModel)
        {
            base.OnInitialized(scanModel);
            // A resumed crawl has no new seed, and keeps the queue it had.
            if (Seed != null)
                Enqueue(Seed.AbsoluteUri);
        }

        protected override void Enqueue(Link link, AnchorLink[] anchors, bool addInQueue = true)
        {
            if (Settings.Scan.ScanType == ScanType.Section && addInQueue && anchors != null)
            {
                var folder = new Uri(Seed, ".").AbsoluteUri;
                base.Enqueue(link, anchors.Where(anchor => !anchor.URL.StartsWith(folder, StringComparison.OrdinalIgnoreCase)).ToArray(), false);
                anchors = anchors.Where(anchor => anchor.URL.StartsWith(folder, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
            base.Enqueue(link, anchors, addInQueue);
        }
    }
}
