using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// One issue of a page: its values by parameter and, once built, its table row.
    /// </summary>
    internal sealed class IssueItem2
    {
        public Dictionary<IssueParameterType, object> Parameters { get; } = new Dictionary<IssueParameterType, object>();

        public IssueRow RowData { get; private set; }

        public void UpdateRow(IssueRow rowData)
        {
            RowData = rowData;
        }
    }

    internal sealed class IssueRow : ModelBase
    {
    }
}
