using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// One canonical chain: its values by parameter, its errors and, once built, its table row.
    /// </summary>
    internal sealed class ScanItem
    {
        public Dictionary<CanonicalChainParameterType, object> Parameters { get; } = new Dictionary<CanonicalChainParameterType, object>();

        public HashSet<CanonicalChainErrorType> Errors { get; } = new HashSet<CanonicalChainErrorType>();

        public ReportRow Data { get; set; }
    }

    internal sealed class ReportRow : ModelBase
    {
    }
}
