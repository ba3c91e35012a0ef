using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// One redirect: its values by parameter, its errors and, once built, its table row.
    /// </summary>
    internal sealed class RedirectResultRow
    {
        public Dictionary<RedirectParameterType, object> Parameters { get; } = new Dictionary<RedirectParameterType, object>();

        public HashSet<RedirectErrorType> Errors { get; } = new HashSet<RedirectErrorType>();

        public RowPayload Data { get; private set; }

        public void Refresh(RowPayload data)
        {
            Data = data;
        }
    }

    internal sealed class RowPayload : ModelBase
    {
    }
}
