/*
 * Filters sitemap scan items through a filter editor and tracks whether a filter is applied.
 * Initialize has to run before GetFilterViewModel, because it builds the parameter and error
 * choice lists from the given parameter set and the error provider. Filter hands the items to the
 * inherited FilterRows along with selectors for each item's parameters, errors and row, then marks
 * the result as filtered. Reset clears that mark and returns every row. Each assignment to
 * IsFiltered raises IsFilteredChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Common;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class SitemapFilter : ConditionFilterBase, ISitemapFilter
    {
        private readonly ISitemapParameterInfoProvider _parametersInfo;
        private readonly ISitemapErrorInfoProvider _errorsInfo;

        /// <summary>
        /// Supplied by Initialize; both choice lists are built from this set.
        /// </summary>
        private HashSet<SitemapParameterType> _parameters;
        private SitemapModeModel _sitemapModeModel;

        private List<EnumComboBoxItem> _parametersTypes;
        private List<EnumComboBoxItem> _errorTypes;

        public event Action<bool> IsFilteredChanged;

        private bool _isFiltered;
        public bool IsFiltered
        {
            get { return _isFiltered; }
            // The event is raised before the field is stored, so a handler that reads IsFiltered
            // still sees the previous value. It is raised on every assignment, even when the value
            // has not changed.
            private set
            {
                IsFilteredChanged.Raise(value);
                _isFiltered = value;
            }
        }

        public SitemapFilter(ISitemapParameterInfoProvider parametersInfo, ISitemapErrorInfoProvider errorsInfo)
        {
            _parametersInfo = parametersInfo;
            _errorsInfo = errorsInfo;
        }

        public void Initialize(HashSet<SitemapParameterType> parameters, SitemapModeModel sitemapModeModel)
        {
            _parameters = parameters;
            _sitemapModeModel = sitemapModeModel;
            _parametersTypes = InitParameters();
            _errorTypes = InitErrors();
        }

        /// <summary>
        /// Preselects the first condition and the first parameter. First() throws when either list
        /// is empty or Initialize has not run.
        /// </summary>
        public FilterEditorViewModel GetFilterViewModel()
        {
            return new FilterEditorViewModel(this)
                       {
                           Conditions = Conditions,
                           SelectedCondition = Conditions.First(),
                           Parameters = _parametersTypes,
                           SelectedParameter = _parametersTypes.First(),
                           Value = null
                       };
        }

        /// <summary>
        /// The common items come first, followed by the sitemap parameters sorted by enum value.
        /// </summary>
        private List<EnumComboBoxItem> InitParameters()
        {
            var list = new List<EnumComboBoxItem>();
            list.AddRange(GetCommonFilterItems());

            // Each label is looked up under the key "SitemapWindow_" plus the enum name, so a
            // value named Foo uses "SitemapWindow_Foo". ResourceManager gives null when that key
            // is missing.
            list.AddRange(
                _parameters.OrderBy(sitemapParameterType => sitemapParameterType)
                    .Select(sitemapParameterType =>
                    new EnumComboBoxItem(
                        sitemapParameterType,
                        Resources.ResourceManager.GetString(string.Concat("SitemapWindow_", sitemapParameterType)))));
            return list;
        }

        private List<EnumComboBoxItem> InitErrors()
        {
            // Records whose Error is None are dropped, and so are parameters whose provider
            // returned null. Duplicates are kept, so an error shared by two parameters appears
            // twice.
            return _parameters.Select(GetErrors)
                              .Where(errors => errors != null)
                              .SelectMany(errors => errors)
                              .Where(errorType => errorType.Error != SitemapErrorType.None)
                              .OrderByDescending(errorType => errorType.Severity)
                              .ThenBy(errors => errors.Error)
                              .Select(errors => new EnumComboBoxItem(errors.Error, Resources.ResourceManager.GetString(
                                       string.Concat("SitemapWindow_", errors.Error))))
                              .ToList();
        }

        private List<SitemapIssueRecord> GetErrors(SitemapParameterType data)
        {
            return _errorsInfo.GetErrors(data);
        }

        #region Filter

        /// <summary>
        /// The filtered rows are not grouped, so no group property is given back.
        /// </summary>
        public List<SitemapRowModel> Filter(List<SitemapItemModel> items, FilterEditorViewModel filter, out string groupPropertyName)
        {
            // Filter always sets IsFiltered to true afterward, whatever the filter and even when
            // no rows match.
            groupPropertyName = null;
            var rows = FilterRows(items, filter, x => x.Params, x => x.Errors, x => x.Row);
            IsFiltered = true;
            return rows;
        }

        public override List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
        {
            dataType = FilterDataType.None;
            // The HasError pseudo-parameter is compared against the prepared error list rather
            // than a value type, so dataType stays None.
            if (Equals(parameter, CommonFilterType.HasError))
                return _errorTypes;

            // A parameter that is not a SitemapParameterType passes a null column type, and
            // GetValueCompares decides what that means.
            return GetValueCompares(parameter is SitemapParameterType ? _parametersInfo.GetInfo((SitemapParameterType)parameter).ColumnType : null, out dataType);
        }

        public List<SitemapRowModel> Reset(List<SitemapItemModel> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // Every row comes back in input order, with no condition applied.
            IsFiltered = false;

            return items.Select(filterItem => filterItem.Row).ToList();
        }

        #endregion
    }
}
