/*
 * Filter state for scan items: it is set or refreshed from FiltersStateModel and ParameterFilter
 * values. Filters are built from editor view models under one FilterLogicType, or from issue
 * types, and are then applied or reset. GetFiltered narrows a ScanItemModel list.
 */
using System.Collections.Generic;
using VelneRio.Models.Filters;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;

namespace Scanning
{
    interface IFilterService
    {
        FiltersStateModel FilterStates { get; }

        bool IsFiltered { get; }

        void Refresh(ParameterFilter parametersState);

        void AddToFilters(ScanItemModel scanItem);

        void Filter(FiltersStateModel filterState);

        /// <summary>
        /// A single FilterLogicType is given for the whole list of editor view models.
        /// </summary>
        void SetFilter(FilterLogicType logicType, List<FilterEditorViewModel> filterList);

        /// <summary>
        /// Filters by a list of ErrorType values instead of editor view models.
        /// </summary>
        void FilterIssues(List<ErrorType> errorTypes);

        void ApplyFilter();

        void ResetFilter();

        void SetFilterStates(FiltersStateModel filterStates);

        List<ScanItemModel> GetFiltered(List<ScanItemModel> items);
    }
}
