/*
 * Queue of Link items: entries come from a single URL, a URL array, or a link with its anchors,
 * and leave through Dequeue. ReEnqueue puts one back, and the queue records parents per URL and
 * returns string-keyed ScanItemLinks indexes.
 */
using System.Collections.Generic;
using VelneRio.Models.Scan;

namespace Scanning
{
    interface ICrawlQueue
    {
        int Count { get; }

        void ReEnqueue(Link item);

        Link Dequeue();

        void Enqueue(Link link, AnchorLink[] anchors, bool enqueue);

        void Enqueue(string[] urls);

        /// <summary>
        /// A URL enqueued without a level gets level 0.
        /// </summary>
        void Enqueue(string url, int level = 0);

        void SaveParents(string url, ScanItemModel scanItem);

        Dictionary<string, ScanItemLinks> GetIndexes();
    }
}
