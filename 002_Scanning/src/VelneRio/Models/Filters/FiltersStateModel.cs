using System.Collections.Generic;
using VelneRio.Models.Types.Filters;

namespace VelneRio.Models.Filters
{
    /// <summary>
    /// The conditions of the results filter and how they combine.
    /// </summary>
    internal sealed class FiltersStateModel
    {
        public List<FilterModel> Filters { get; }

        public FilterLogicType FilterLogic { get; }

        public FiltersStateModel(List<FilterModel> filters, FilterLogicType filterLogic)
        {
            Filters = filters;
            FilterLogic = filterLogic;
        }
    }
}
