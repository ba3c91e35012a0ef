using System.Collections.Generic;
using VelneRio.Models.Modules.PageRank;
using VelneRio.Models.Scan;

namespace Scanning
{
    /// <summary>
    /// A page in the page-rank calculation and its row in the page-rank table. ScanItem is null
    /// for a link target that was not crawled. PageRankValues holds the rank after each pass.
    /// </summary>
    internal sealed class LinkModel : ModelBase
    {
        public LinkModel(ScanItemModel scanItem)
        {
            ScanItem = scanItem;
        }

        public ScanItemModel ScanItem { get; }

        public Dictionary<int, decimal> PageRankValues { get; } = new Dictionary<int, decimal>();

        public LinkStateType LinkStateType { get; set; }

        public List<LinkModel> OutgoingLinks { get; set; }

        public List<LinkModel> IncomingLinks { get; set; }

        /// <summary>
        /// Where a redirected page leads.
        /// </summary>
        public LinkModel TargetLink { get; set; }

        /// <summary>
        /// The number of outgoing links the page's rank is split over.
        /// </summary>
        public int L { get; set; }

        /// <summary>
        /// The share of the page's rank each of its outgoing links passes on.
        /// </summary>
        public decimal IncomingPR { get; set; }
    }

    /// <summary>
    /// The totals row under the page-rank table.
    /// </summary>
    internal sealed class LinksFooterModel : ModelBase
    {
    }
}
