using System.Collections.Generic;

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
        /// Stores incoming links for the given queue indexes as one batch.
        /// </summary>
        void SaveIncomingLinks(List<ScanItemLinks> queueIndexes);
    }
}
