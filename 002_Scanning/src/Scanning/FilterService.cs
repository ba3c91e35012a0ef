using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using VelneRio.Models.Filters;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using VelneRio.ViewModels.Windows;

namespace Scanning
{
    /// <summary>
    /// Filters the main results: the matching rows go to the Filters tab, and rows crawled while a
    /// filter is in effect are added there when they match.
    /// </summary>
    internal sealed class FilterService : IFilterService
    {
        private readonly IScanModelHolder _scanModelHolder;
        private readonly ScanDataGridsMainViewModel _dataGrids;
        private Func<ScanItemModel, bool> _predicate;

        public FilterService(IScanModelHolder scanModelHolder, ScanDataGridsMainViewModel dataGrids)
        {
            _scanModelHolder = scanModelHolder;
            _dataGrids = dataGrids;
        }

        public FiltersStateModel FilterStates { get; private set; }

        public bool IsFiltered
        {
            get { return _predicate != null; }
        }

        public void Refresh(ParameterFilter parametersState)
        {
            // The rows were rebuilt for the new parameters, so the filter runs again over them.
            ApplyFilter();
        }

        public void AddToFilters(ScanItemModel scanItem)
        {
            var predicate = _predicate;
            if (predicate != null && predicate(scanItem))
                _dataGrids.AddRowToFilters(scanItem.Row);
        }

        public void Filter(FiltersStateModel filterState)
        {
            FilterStates = filterState;
            var filters = filterState.Filters;
            if (filterState.FilterLogic == FilterLogicType.And)
                _predicate = item => filters.All(filter => Matches(item, filter));
            else
                _predicate = item => filters.Any(filter => Matches(item, filter));
            ApplyFilter();
        }

        public void SetFilter(FilterLogicType logicType, List<FilterEditorViewModel> filterList)
        {
            Filter(new FiltersStateModel(filterList.Select(x => x.CreateFilterModel()).ToList(), logicType));
        }

        public void FilterIssues(List<ErrorType> errorTypes)
        {
            var errors = new HashSet<ErrorType>(errorTypes);
            _predicate = item => item.Errors.Overlaps(errors);
            ApplyFilter();
        }

        public void ApplyFilter()
        {
            var predicate = _predicate;
            var scanModel = _scanModelHolder.GetScanModel();
            if (predicate == null || scanModel == null)
                return;

            _dataGrids.RunWindowAction();
            _dataGrids.ApplyFilter(scanModel.Items.ToList().Where(predicate).Select(x => x.Row).ToList(), null, null);
        }

        public void ResetFilter()
        {
            _predicate = null;
            _dataGrids.RequestClearFilters();
        }

        public void SetFilterStates(FiltersStateModel filterStates)
        {
            FilterStates = filterStates;
        }

        public List<ScanItemModel> GetFiltered(List<ScanItemModel> items)
        {
            var predicate = _predicate;
            return predicate == null ? items : items.Where(predicate).ToList();
        }

        private static bool Matches(ScanItemModel item, FilterModel filter)
        {
            bool result;
            if (filter.Parameter is CommonFilterType common)
                result = common == CommonFilterType.All || (filter.Compare is ErrorType error ? item.Errors.Contains(error) : item.Errors.Count > 0);
            else if (filter.Parameter is ScanParametersFilterType)
                result = item.IsInternal == ((LinkGroupType)filter.Compare == LinkGroupType.Internal);
            else
            {
                object value;
                item.Params.TryGetValue((ParameterType)filter.Parameter, out value);
                result = Compare(value, filter);
            }
            return Equals(filter.Condition, ConditionType.Exclude) ? !result : result;
        }

        private static bool Compare(object value, FilterModel filter)
        {
            var text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            var filterText = Convert.ToString(filter.Value, CultureInfo.InvariantCulture) ?? string.Empty;
            if (filter.Compare is StringCompareType stringCompare)
            {
                switch (stringCompare)
                {
                    case StringCompareType.Contains:
                        return text.IndexOf(filterText, StringComparison.InvariantCultureIgnoreCase) != -1;
                    case StringCompareType.Equal:
                        return string.Equals(text, filterText);
                    case StringCompareType.Regex:
                        try
                        {
                            return filterText.Length != 0 && Regex.IsMatch(text, filterText, RegexOptions.IgnoreCase);
                        }
                        catch (ArgumentException)
                        {
                            return false;
                        }
                    case StringCompareType.Starts:
                        return filterText.Length != 0 && text.StartsWith(filterText, StringComparison.InvariantCultureIgnoreCase);
                    default:
                        return filterText.Length != 0 && text.EndsWith(filterText, StringComparison.InvariantCultureIgnoreCase);
                }
            }
            if (filter.Compare is StringAdditionalCompareType)
                return Compare(text.Length, filter.SecondCompare, filterText);
            if (value == null)
                return false;
            return filter.Compare is ComparableCompareType ? Compare(Convert.ToDouble(value, CultureInfo.InvariantCulture), filter.Compare, filterText) : Equals(value, filter.Compare);
        }

        private static bool Compare(double value, Enum compare, string filterText)
        {
            double number;
            if (!double.TryParse(filterText, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                return false;
            switch ((ComparableCompareType)compare)
            {
                case ComparableCompareType.Equal:
                    return value == number;
                case ComparableCompareType.GreaterOrEqual:
                    return value >= number;
                case ComparableCompareType.Greater:
                    return value > number;
                case ComparableCompareType.LessOrEqual:
                    return value <= number;
                default:
                    return value < number;
            }
        }
    }
}
