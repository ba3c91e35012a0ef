/*
 * Orders crawl links in a priority queue keyed by depth, so shallower links come out first.
 * Anchors found on a page are buffered as batches and moved into the queue only when it holds
 * fewer than 1000 items or the buffer size reaches a multiple of 1000. A shared URL index keeps
 * each URL from being queued twice and, when ResultCount is nonzero, stops accepting new URLs once
 * that many are indexed.
 */
#region

using System.Collections.Generic;
using System.Linq;
using VelneRio.Helpers;
using VelneRio.Models.Scan;
using Priority_Queue;

#endregion

namespace Scanning
{
    internal sealed class LinkScheduler : ICrawlQueue
    {
        private readonly ISettingsProvider _settings;
        /// <summary>
        /// Every URL ever accepted into the queue, even after it has been dequeued, so a URL is
        /// never scheduled a second time.
        /// </summary>
        private readonly HashSet<string> _index;
        private readonly SimplePriorityQueue<Link> _queue;
        /// <summary>
        /// Pending anchor batches waiting to be expanded into links on the next flush.
        /// </summary>
        private readonly List<LinkBatch> _linkBufferList;

        /// <summary>
        /// Static, so every LinkScheduler instance shares these two locks.
        /// </summary>
        private static readonly object LinkBufferLock = new object();
        private static readonly object QueueLock = new object();

        private class LinkBatch
        {
            public int Depth { get; private set; }

            public AnchorLink[] Anchors { get; private set; }

            public LinkBatch(int depth, AnchorLink[] anchors)
            {
                Depth = depth;
                Anchors = anchors;
            }
        }

        public LinkScheduler(ISettingsProvider settings)
        {
            _settings = settings;

            _index = new HashSet<string>();
            _queue = new SimplePriorityQueue<Link>();

            _linkBufferList = new List<LinkBatch>(1000);
        }

        public int Count
        {
            get { return _queue.Count; }
        }

        /// <summary>
        /// Bypasses the index and the ResultCount limit, so a link taken out earlier can be put
        /// back at its own depth.
        /// </summary>
        public void ReEnqueue(Link item)
        {
            if (item == null)
            {
                return;
            }

            lock (QueueLock)
            {
                _queue.Enqueue(item, item.Depth);
            }
        }

        public Link Dequeue()
        {
            lock (QueueLock)
            {
                return _queue.Dequeue();
            }
        }

        public void Enqueue(Link link, AnchorLink[] anchors, bool enqueue)
        {
            if (!enqueue)
            {
                return;
            }

            if (link == null)
            {
                return;
            }

            if (anchors == null)
            {
                return;
            }

            // ScanDeep of zero means no limit; with ScanDeep 3, a link at depth 3 keeps its
            // anchors out, so queued links never go deeper than 3.
            if (_settings.Scan.ScanDeep != 0 && _settings.Scan.ScanDeep <= link.Depth)
            {
                return;
            }

            int linkBufferCount;

            lock (LinkBufferLock)
            {
                _linkBufferList.Add(new LinkBatch(link.Depth, anchors));
                // Taken under the buffer lock so the flush decision below uses the count that
                // includes this batch.
                linkBufferCount = _linkBufferList.Count();
            }

            lock (QueueLock)
            {
                // With 5000 links queued, batches pile up until the buffer count hits 1000, then
                // all are flushed at once.
                if (_queue.Count < 1000 || linkBufferCount % 1000 == 0)
                {
                    List<Link> linkList;

                    // Nested inside QueueLock; the buffer lock is always taken second here, never
                    // the other way round.
                    lock (LinkBufferLock)
                    {
                        // Each anchor becomes a link one level deeper than the page it was found
                        // on.
                        linkList = _linkBufferList
                            .SelectMany(item => item.Anchors.Select(bit => new Link(bit.URL, item.Depth + 1)))
                            .ToList();

                        _linkBufferList.Clear();
                    }

                    // Duplicates within the flush collapse to one link at the smallest depth, e.g.
                    // a URL seen at depths 2 and 4 becomes one link at depth 2.
                    var filteredUrls = linkList
                        .GroupBy(l => l.Url)
                        .Where(g => UrlHelper.IsValidUrl(g.First().Url))
                        .Select(g => new Link(g.Key, g.Min(i => i.Depth)))
                        .ToList();

                    using (IEnumerator<Link> filteredUrlsEnumerator = filteredUrls.GetEnumerator())
                    {
                        while (filteredUrlsEnumerator.MoveNext())
                        {
                            Link item = filteredUrlsEnumerator.Current;

                            // Returning here drops the rest of this flush, since the buffer was
                            // already cleared.
                            if (_settings.Scan.ResultCount != 0 && _index.Count >= _settings.Scan.ResultCount)
                            {
                                return;
                            }

                            if (!_index.Contains(item.Url))
                            {
                                _index.Add(item.Url);
                                _queue.Enqueue(item, item.Depth);
                            }
                        }
                    }
                }
            }
        }

        public void Enqueue(string[] urls)
        {
            if (urls == null)
            {
                return;
            }

            // Grouping removes duplicate strings while keeping first-seen order; each unique URL
            // enters at level 0.
            var filteredUrls = urls
                .GroupBy(l => l)
                .Select(g => g.Key)
                .ToList();

            using (IEnumerator<string> filteredUrlsEnumerator = filteredUrls.GetEnumerator())
            {
                while (filteredUrlsEnumerator.MoveNext())
                {
                    string url = filteredUrlsEnumerator.Current;

                    Enqueue(url);
                }
            }
        }

        public void Enqueue(string url, int level = 0)
        {
            // Validity is checked before taking the lock, so invalid URLs never reach the index.
            if (!UrlHelper.IsValidUrl(url))
            {
                return;
            }

            lock (QueueLock)
            {
                if (_settings.Scan.ResultCount != 0 && _index.Count >= _settings.Scan.ResultCount)
                {
                    return;
                }

                if (!_index.Contains(url))
                {
                    _index.Add(url);
                    _queue.Enqueue(new Link(url, level), level);
                }
            }
        }

        public void SaveParents(string url, ScanItemModel scanItem)
        {
        }

        public Dictionary<string, ScanItemLinks> GetIndexes()
        {
            return null;
        }
    }
}
