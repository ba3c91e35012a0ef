using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// One link of a page: its values by parameter, its errors and, once built, its table row.
    /// </summary>
    internal sealed class ItemModel
    {
        public Dictionary<LinkParameterType, object> Data { get; } = new Dictionary<LinkParameterType, object>();

        public HashSet<LinkErrorType> Errors { get; } = new HashSet<LinkErrorType>();

        public RowData Settings { get; set; }

        public object this[LinkParameterType parameter]
        {
            get { return Data[parameter]; }
            set { Data[parameter] = value; }
        }
    }

    internal sealed class RowData : ModelBase
    {
    }
}
