/*
 * Tracks the crawl frontier and which pages link to which. URLs wait in a priority queue keyed by
 * depth, and a hash set keeps any URL from being accepted twice. Anchors found on a page are added
 * to their target's index entry once SaveParents has registered that target. Until then they wait
 * in a buffer, which SaveParents drains for its URL.
 */
using VelneRio.Models.Scan;
using Priority_Queue;
using System.Collections.Generic;
using System.Linq;

namespace Scanning {
    internal sealed class LinkQueue : ICrawlQueue {
        private readonly ISettingsProvider _settings;
        private readonly ICrawlingStorage _saveLinkService;
        private readonly LinkedList<AnchorLink> _anchorsBuffer = new LinkedList<AnchorLink>();
        private readonly Dictionary<string, ScanItemLinks> _index = new Dictionary<string, ScanItemLinks>();
        private readonly HashSet<string> _hash = new HashSet<string>();
        private readonly SimplePriorityQueue<Link> _queue = new SimplePriorityQueue<Link>();
        /// <summary>
        /// The locks are static, so every instance shares them while the collections stay per
        /// instance; wherever two are held, IndexLock is taken first.
        /// </summary>
        private static readonly object QueueLock = new object();
        private static readonly object IndexLock = new object();
        private static readonly object AnchorsBufferLock = new object();
        public LinkQueue(ISettingsProvider settings, ICrawlingStorage saveLinkService) {
            _settings = settings;
            _saveLinkService = saveLinkService;
        }

        public int Count => _queue.Count;

        public void Enqueue(Link link, AnchorLink[] anchors, bool enqueue) {
            if (link == null || anchors == null) {
                return;
            }
            var nextLevel = link.Depth + 1;
            // A ScanDeep of 0 means no limit. With ScanDeep 2, a link at depth 1 gives nextLevel 2
            // and goes on, but a link at depth 2 gives 3, so all its anchors are dropped without
            // being indexed or buffered.
            if (_settings.Scan.ScanDeep != 0 && nextLevel > _settings.Scan.ScanDeep) {
                return;
            }
            // Anchors on this page that point to the same target are grouped together, and image
            // targets are dropped before any counting or queuing.
            var anchorsDict = anchors
                .GroupBy(_ => _.URL)
                .Where(_ => !PageUtils.IsImage(_.Key))
                .ToDictionary(_ => _.Key, _ => _.ToList());
            lock (IndexLock) {
                foreach (var pair in anchorsDict) {
                    if (_index.TryGetValue(pair.Key, out var parent)) {
                        // The target's own list gathers the new anchors too, so its count and the
                        // incoming links saved at the end hold them all.
                        parent.AnchorLinks.AddRange(pair.Value);
                        parent.Item.SetIncomingLinks(parent.AnchorLinks.Count);
                        _saveLinkService.Save(parent.Item, pair.Value);
                    }
                    if (enqueue) {
                        Enqueue(pair.Key, nextLevel);
                    }
                    // Only a target not yet indexed has its anchors buffered, until SaveParents for
                    // that exact URL takes them.
                    if (parent != null) {
                        continue;
                    }
                    lock (AnchorsBufferLock) {
                        foreach (var anchor in pair.Value) {
                            _anchorsBuffer.AddLast(anchor);
                        }
                    }
                }
            }
        }

        public void Enqueue(string[] urls) {
            if (urls == null) {
                return;
            }
            var distinctUrls = urls
                .GroupBy(_ => _)
                .Select(_ => _.Key)
                .ToList();
            foreach (var url in distinctUrls) {
                Enqueue(url);
            }
        }

        public void Enqueue(string url, int level = 0) {
            if (!UrlHelper.IsValidUrl(url)) {
                return;
            }
            lock (QueueLock) {
                // The limit counts every distinct URL ever accepted, because _hash never shrinks.
                // With ResultCount 100, a 101st new URL is ignored even if the queue is empty.
                if (_settings.Scan.ResultCount != 0 &&
                    _hash.Count >= _settings.Scan.ResultCount) {
                    return;
                }
                // Add returns false for a URL already seen. The level doubles as the priority, and
                // lower values are dequeued first.
                if (_hash.Add(url)) {
                    _queue.Enqueue(new Link(url, level), level);
                }
            }
        }

        public void SaveParents(string url, ScanItemModel scanItem) {

            lock (IndexLock) {
                var anchors = new List<AnchorLink>();
                lock (AnchorsBufferLock) {
                    // string.Equals here is an exact, case-sensitive match, so an anchor is only
                    // taken if its URL string is identical.
                    anchors = _anchorsBuffer
                        .Where(_ => string.Equals(_.URL, url))
                        .ToList();
                    foreach (var anchor in anchors) {
                        _anchorsBuffer.Remove(anchor);
                    }
                }
                // This replaces any earlier entry for url.
                _index[url] = new ScanItemLinks(scanItem, anchors);
                scanItem.SetIncomingLinks(anchors.Count);
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<string, ScanItemLinks> GetIndexes() {
            return _index;
        }

        public Link Dequeue() {
            lock (QueueLock) {
                return _queue.Dequeue();
            }
        }

        /// <summary>
        /// Skips the hash and ResultCount checks, so a dequeued link can go back in at its own
        /// depth.
        /// </summary>
        public void ReEnqueue(Link item) {
            if (item == null) {
                return;
            }
            lock (QueueLock) {
                _queue.Enqueue(item, item.Depth);
            }
        }
    }
}
