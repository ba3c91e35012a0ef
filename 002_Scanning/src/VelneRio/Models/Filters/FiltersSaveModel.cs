using System.Collections.Generic;
using VelneRio.Models.Types.Filters;

namespace VelneRio.Models.Filters
{
    /// <summary>
    /// The stored crawl rules: their conditions and how the conditions combine.
    /// </summary>
    internal sealed class FiltersSaveModel
    {
        public FilterLogicType FilterLogic { get; set; }

        public List<FilterSaveModel> Filters { get; set; }
    }
}
