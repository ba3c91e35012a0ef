/*
 * Runs a multithreaded crawl: a background dispatcher thread waits on an auto-reset event, takes
 * links from the queue service and hands each to the thread pool, keeping the number of busy
 * workers at the configured thread count. Each worker parses its link and puts it back in the
 * queue on lost connectivity, timeout or HTTP 429 when those stops apply. Otherwise it counts the
 * link, queues the links found on the page and stores the result, then frees its slot and signals
 * the event. The dispatcher stops on pause or when the queue is empty and no worker is busy.
 * Initialize must run before Start, and Start before Pause, because Pause signals the event that
 * Start creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewHelper;
using System.Windows.Shell;

namespace Scanning
{
    abstract class ScannerBase : ICrawler
    {
		//Readonly fields
        private static readonly object PausedLock = new object();

        private readonly ICrawlQueue _queueService;
        private readonly ICrawlingStorage _saveLinkService;
        protected readonly IHtmlParser _parserService;
        private readonly IScanItemAdder _scanItemService;

        private readonly bool _includeExternalLinks;
        /// <summary>
        /// When true, results are stored even for pages whose result is not marked as included.
        /// </summary>
        private readonly bool _alwaysAddResult;
        private readonly bool _autoCalculatePageRank;
        private ScanModel _scanModel;
        private long _crawledURLs;

        //protected fields
        protected readonly ISettingsProvider Settings;
        protected AutoResetEvent AutoReset;
        /// <summary>
        /// Counts links handed to the pool that have not finished. The dispatcher increments it
        /// before queuing a link, and the worker's finally block decrements it.
        /// </summary>
        protected long BusyWorkers;
        protected CookieContainer Cookies;

        //Events
        public event Action<Func<string>> ErrorOccurred;
        public event Action<int> CountChanged;
        public event Action ScanPaused;
        public event Action ScanFinished;
        public event Action<TaskbarItemProgressState> ProgressStateChanged;

        //public properties
        public Uri Seed { get; private set; }
        public bool Paused { get; private set; }
        public long CrawledURLs
        {
            get { return _crawledURLs; }
            private set { _crawledURLs = value; }
        }
        public long WorkingThreads => BusyWorkers;

        protected ScannerBase(ISettingsProvider settings, ICrawlQueue queueService, ICrawlingStorage saveLinkService, IHtmlParser parserService, IScanItemAdder scanItemService)
        {
            Settings = settings;
            _queueService = queueService;
            _saveLinkService = saveLinkService;
            _parserService = parserService;
            _scanItemService = scanItemService;

            _alwaysAddResult = DefaultValues.DefaultScanTypes.Contains(Settings.Scan.ScanType);
            _includeExternalLinks = settings.Scan.IncludeExternalLinks;

            HashSet<ParameterType> enabledParams = Settings.Scan.Parameters;
            // PageRank is computed after the scan only when InternalLinks is enabled and PageRank
            // itself is not.
            _autoCalculatePageRank = !enabledParams.Contains(ParameterType.PageRank) && enabledParams.Contains(ParameterType.InternalLinks);
        }

        public void Initialize(string url, ScanModel scanModel)
        {
            // The Uri constructor throws on a malformed or relative address, so the parser and
            // scan are then left uninitialized.
            Seed = new Uri(url);
            _parserService.Initialize(Seed);
            InitializeScan(scanModel);
        }

        public void Initialize(ScanModel scanModel)
        {
            // The parser gets no seed, and the Seed property keeps whatever value it had before.
            _parserService.Initialize(null);
            InitializeScan(scanModel);
        }

        private void InitializeScan(ScanModel scanModel)
        {
            Paused = false;

            BusyWorkers = 0;
            CrawledURLs = 0;

            Cookies = new CookieContainer();
            _saveLinkService.WarmingUp();

            _scanModel = scanModel;
            // The scan item service gets the model before the model is filled with the queue's
            // indexes, and the subclass hook runs last.
            _scanItemService.Initialize(_scanModel);

            _scanModel.Initialize(_queueService.GetIndexes());
            OnInitialized(scanModel);
        }

        public void Start()
        {
            // The event starts signaled, so the dispatcher's first WaitOne passes at once and the
            // first batch goes out without waiting.
            AutoReset = new AutoResetEvent(true);
            Paused = false;

            var thread = new Thread(StartDispatch)
            {
                IsBackground = true
            };
            thread.Start();
        }

        public void Pause()
        {
            Paused = true;
            // Wakes the dispatcher so it sees the flag. It returns only after busy workers drain,
            // because each finishing worker sets the event again.
            AutoReset.Set();
        }

        protected virtual void StartDispatch()
        {
            while (true)
            {
                // Reports the queued plus busy count each time before waiting.
                ExecuteCountChanged();
                AutoReset.WaitOne();

                if (Paused)
                {
                    // Workers are still running, so the loop waits for their signals before it
                    // raises ScanPaused.
                    if (Interlocked.Read(ref BusyWorkers) != 0)
                        continue;
                    // Rechecked in case Start cleared the flag while the loop was waiting.
                    if (Paused == false)
                        continue;

                    AutoCalculatePageRank();
                    ScanPaused?.Invoke();
                    return;
                }

                int count = _queueService.Count;
                bool inStack = count != 0;

                if (inStack == false)
                {
                    // An empty queue is not the end while workers run, because they may still
                    // enqueue new links.
                    if (Interlocked.Read(ref BusyWorkers) != 0)
                        continue;

                    CreateIncomingLinks();
                    AutoCalculatePageRank();
                    ScanFinished?.Invoke();
                    ExecuteCountChanged();
                    return;
                }

                // Free slots are the thread count plus the subclass's extra threads minus the busy
                // workers. With 5 threads, 0 extra and 3 busy, there are 2 slots, so a queue of 10
                // dispatches 2 links. A queue of 1 dispatches 1.
                var threadPartial = Settings.Scan.ThreadCount + GetAdditionThreads() - BusyWorkers;
                var max = count < threadPartial ? count : threadPartial;

                for (int i = 0; i < max; i++)
                {
                    var link = _queueService.Dequeue();
                    // The queue can return null even when its count was nonzero, which ends this
                    // batch early.
                    if (link == null)
                        break;

                    Interlocked.Increment(ref BusyWorkers);
                    ThreadPool.QueueUserWorkItem(Start, link);
                }
            }
        }

        protected virtual PageScanResult Parse(Link link) => _parserService.Parse(link, Seed);
        protected virtual void Enqueue(string url) => _queueService.Enqueue(url, 0);
        protected virtual void Enqueue(string[] urls) => _queueService.Enqueue(urls);
        protected virtual void Enqueue(Link link, AnchorLink[] anchors, bool addInQueue = true)
        {
            if (link == null || anchors == null)
                return;

            _queueService.Enqueue(link, anchors, addInQueue);
        }

        protected virtual void HandleLinks(PageScanResult crawlingModel, Link link)
        {
            // Internal links are added to the queue only when the current page is internal.
            Enqueue(link, crawlingModel.InternalLinks, crawlingModel.IsInternal);
            // External links are queued only from internal pages when external links are included.
            // Links found on external pages are stored but not crawled.
            Enqueue(link, crawlingModel.ExternalLinks, crawlingModel.IsInternal && _includeExternalLinks);
        }

        /// <summary>
        /// Subclasses override this to raise concurrency above the configured thread count.
        /// </summary>
        protected virtual int GetAdditionThreads() => 0;
        protected void SetTaskbarState(TaskbarItemProgressState state) => ProgressStateChanged?.Invoke(state);
        protected virtual void OnInitialized(ScanModel scanModel) { }

        private void Start(object state)
        {
            try
            {
                var link = (Link)state;
                var t = Parse(link);

                // Any web error combined with a failed connectivity check puts the link back. The
                // link is neither counted nor stored, so it is retried later.
                if (t.WebExceptionStatus.HasValue && WebHelper.CanDownload((IWebProxy)null) == false)
                {
                    _queueService.ReEnqueue(link);
                    ExecuteErrorOccurred(() => Resources.Warning_Scan_TextBlock_InternetNotAvailable);

                    return;
                }

                if (Settings.Scan.UseTimeoutStop)
                {
                    if (t.WebExceptionStatus == WebExceptionStatus.Timeout)
                    {
                        _queueService.ReEnqueue(link);
                        ExecuteErrorOccurred(() => Resources.Warning_Scan_TextBlock_Timeout);

                        return;
                    }
                }

                if (Settings.Scan.UseTooManyRequestStop)
                {
                    if (t.StatusCode == 429)
                    {
                        _queueService.ReEnqueue(link);
                        ExecuteErrorOccurred(() => Resources.Warning_Scan_TextBlock_TooManyRequest);

                        return;
                    }
                }

                // Only links that pass every stop check are counted as crawled.
                Interlocked.Increment(ref _crawledURLs);
                HandleLinks(t, link);
                HandleErrors(t);

                // The delay applies only in single-thread mode. The worker sleeps while still
                // counted as busy, so the next dispatch waits for it.
                if (Settings.Scan.ThreadCount == 1)
                    Thread.Sleep(Settings.Scan.DelayBetweenRequests);
            }
            finally
            {
                // Runs on the early returns and on exceptions too. Without it BusyWorkers never
                // reaches zero and the dispatcher would wait forever.
                Interlocked.Decrement(ref BusyWorkers);
                AutoReset.Set();
            }
        }

        private void HandleErrors(PageScanResult errorResponse)
        {
            // Results not marked as included are dropped unless the scan type is one of the
            // default types.
            if (errorResponse.IsResultIncluded == false && _alwaysAddResult == false)
                return;

            var scanItem = _scanItemService.AddScanItem(errorResponse);
            _saveLinkService.Save(errorResponse);
            // Parents are saved against the scan item just created, after the result is written to
            // storage.
            _queueService.SaveParents(errorResponse.URL, scanItem);
        }

        private void ExecuteErrorOccurred(Func<string> action)
        {
            // Errors are not reported while paused, but the count is still refreshed afterwards.
            lock (PausedLock)
                if (Paused == false)
                {
                    SetTaskbarState(TaskbarItemProgressState.Error);
                    ErrorOccurred?.Invoke(action);
                }
            ExecuteCountChanged();
        }

        /// <summary>
        /// BusyWorkers is read without Interlocked and narrowed to int before it is added to the
        /// queue count.
        /// </summary>
        private void ExecuteCountChanged() => CountChanged?.Invoke(_queueService.Count + (int)BusyWorkers);

        private void CreateIncomingLinks()
        {
            // A null result means there are no indexes, so nothing is saved and the status is left
            // unchanged.
            var indexes = _scanModel.GetIndexes(true);
            if (indexes == null)
                return;

            StatusNotifier.SetStatus(AppStatus.SavingIncomingLinks);
            _saveLinkService.SaveIncomingLinks(indexes);
        }

        private void AutoCalculatePageRank()
        {
            if (_autoCalculatePageRank == false)
                return;

            StatusNotifier.SetStatus(AppStatus.CalculatingPageRank);
            // If the calculation reports failure, the calculated status and the settings refresh
            // for PageRank are skipped.
            if (ServiceLocator.Resolve<IPageRankCalculator>().Calculate(_scanModel.Items) == false)
                return;

            StatusNotifier.SetStatus(AppStatus.CalculatedPageRank);
            ServiceLocator.Resolve<ISettingsApplier>().ApplySettings(new List<ParameterType> { ParameterType.PageRank });
        }
    }
}
