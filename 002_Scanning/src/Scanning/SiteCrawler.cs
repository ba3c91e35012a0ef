using VelneRio.Models.Scan;

namespace Scanning
{
    /// <summary>
    /// Crawls a site, or a section of it, from the start address: the seed is the first link
    /// queued, and every page then queues the links found on it.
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
    }
}
