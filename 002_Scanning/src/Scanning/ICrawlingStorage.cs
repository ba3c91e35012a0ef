using System.Collections.Generic;
using VelneRio.Models.Scan;

namespace Scanning
{
    /// <summary>
    /// Persists crawl results as pages are scanned, and separately stores incoming link indexes.
    /// </summary>
    interface ICrawlingStorage
    {
        /// <summary>
        /// Prepares the storage before the first Save call.
        /// </summary>
        void WarmingUp();

        void Save(PageScanResult crawlingModel);

        /// <summary>
        /// Stores anchors found for an item after it was indexed.
        /// </summary>
        void Save(ScanItemModel scanItem, List<AnchorLink> anchors);

        /// <summary>
        /// Stores incoming links for the given queue indexes as one batch.
        /// </summary>
        void SaveIncomingLinks(List<ScanItemLinks> queueIndexes);
    }
}
