using System;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Models.Utils;

namespace Scanning
{
    /// <summary>
    /// The results-table row of a scanned page: an id, a rank and the page's cells. The counts,
    /// address and groups below are read from the page's current values, so they follow later
    /// changes such as new incoming links.
    /// </summary>
    internal sealed class LinkRecord : ModelBase
    {
        private readonly ScanItemModel _item;

        public int Id { get; private set; }
        public int Rank { get; private set; }

        public LinkRecord(int id, int rank, ScanItemModel item)
        {
            Id = id;
            Rank = rank;
            _item = item;
        }

        public string Url => _item.Params.TryGetValue(ParameterType.URL, out var url) ? url as string : null;

        public int H1Count => GetCount(ParameterType.H1);
        public int H2Count => GetCount(ParameterType.H2);
        public int H3Count => GetCount(ParameterType.H3);
        public int H4Count => GetCount(ParameterType.H4);
        public int H5Count => GetCount(ParameterType.H5);
        public int H6Count => GetCount(ParameterType.H6);
        public int IncomingLinksCount => GetCount(ParameterType.IncomingLinks);
        public int OutgoingLinksCount => GetCount(ParameterType.OutgoingLinks);
        public int AllInternalLinksCount => GetCount(ParameterType.InternalLinks);
        public int ExternalLinksCount => GetCount(ParameterType.ExternalLinks);
        public int ImagesCount => GetCount(ParameterType.Images);

        public CanonicalStatus CanonicalStatus => GetCount(ParameterType.CanonicalChains) > 0 ? CanonicalStatus.RedirectChain : CanonicalStatus.None;

        /// <summary>
        /// The class of the status code, e.g. 301 gives Redirection_3xx; codes outside 1xx to 5xx
        /// give OtherStatusCode.
        /// </summary>
        public StatusCodeGroup StatusCodeGroup
        {
            get
            {
                if (!_item.StatusCode.HasValue)
                    return StatusCodeGroup.MissingOrEmpty;
                var group = _item.StatusCode.Value / 100;
                return group >= 1 && group <= 5 ? (StatusCodeGroup)group : StatusCodeGroup.OtherStatusCode;
            }
        }

        private int GetCount(ParameterType parameter)
        {
            return _item.Params.TryGetValue(parameter, out var value) && value != null ? Convert.ToInt32(value) : 0;
        }
    }
}
