/*
 * Gives scanner subclasses protected read-only access to the crawl queue, web client and HTML
 * parser supplied at construction, and sends enqueue requests straight to that queue. The same
 * queue and parser objects also go to the base scanner.
 */
using VelneRio.Models.Scan;


namespace Scanning {
    abstract class DelegatingScanQueue: ScannerBase {
        private ICrawlQueue _queue;
        private IWebClient _webClient;
        private IHtmlParser _htmlParser;

        protected ICrawlQueue Queue {
            get { return _queue; }
            private set { _queue = value; }
        }

        protected IWebClient WebClient {
            get { return _webClient; }
            private set { _webClient = value; }
        }

        protected IHtmlParser HtmlParser {
            get { return _htmlParser; }
            private set { _htmlParser = value; }
        }

        /// <summary>
        /// The web client is kept only here, since the base constructor does not receive it.
        /// </summary>
        public DelegatingScanQueue(ISettingsProvider settings, ICrawlQueue queue, ICrawlingStorage storage,
            IHtmlParser htmlParser, IScanItemAdder itemAdder, IWebClient webClient):
                base(settings, queue, storage, htmlParser, itemAdder) {
            Queue = queue;
            WebClient = webClient;
            HtmlParser = htmlParser;
        }

        /// <summary>
        /// Passes the link and anchors to the stored queue with false as the third argument,
        /// whatever addInQueue the caller gives.
        /// </summary>
        protected override void Enqueue(Link link, AnchorLink[] anchors, bool addInQueue = true) {
            _queue.Enqueue(link, anchors, false);
        }
    }
}
