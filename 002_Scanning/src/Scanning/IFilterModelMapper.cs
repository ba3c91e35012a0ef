/*
 * Converts a FilterModel to its FilterSaveModel form and back.
 */
using VelneRio.Models.Filters;

namespace Scanning
{
    interface IFilterModelMapper
    {
        FilterSaveModel GetFilterSaveModel(FilterModel filter);

        FilterModel GetFilterModel(FilterSaveModel saveFilter);
    }
}
