using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// One heading of a page: its values by parameter, its errors and, once built, its table row.
    /// </summary>
    internal sealed class ListItem
    {
        public Dictionary<HeaderParameterType, object> Values { get; } = new Dictionary<HeaderParameterType, object>();

        public HashSet<HeaderErrorType> Errors { get; } = new HashSet<HeaderErrorType>();

        public ParameterBag Cells { get; private set; }

        public void SetCells(ParameterBag cells)
        {
            Cells = cells;
        }
    }

    internal sealed class ParameterBag : ModelBase
    {
    }
}
