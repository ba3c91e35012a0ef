/*
 * Builds the choice lists behind an issue filter editor and applies or clears that filter on issue
 * items. Initialize must run first, because it stores the allowed parameters and the item service
 * and caches the parameter, issue and severity lists that GetFilterViewModel and GetCompares
 * return. Filter and Reset both turn items into their row data, and each sets IsFiltered so
 * listeners know whether the rows are filtered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Common;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class IssueFilter : ConditionFilterBase, IIssueFilter
    {
        private HashSet<IssueParameterType> _issueParameters;
        private IIssueItemService _itemService;

        private List<EnumComboBoxItem> _parameters;
        private List<EnumComboBoxItem> _parametersTypes;
        private List<EnumComboBoxItem> _issuesTypes;
        private List<EnumComboBoxItem> _severitiesTypes;

        private bool _isFiltered;

        public bool IsFiltered
        {
            get { return _isFiltered; }
            // The change event is raised with the new value before the field is stored, and on
            // every set, even when the value does not change.
            private set
            {
                EventInvoker.Raise(IsFilteredChanged, value);
                _isFiltered = value;
            }
        }

        public event Action<bool> IsFilteredChanged;

        public void Initialize(HashSet<IssueParameterType> issueParameters, IIssueItemService itemService)
        {
            _issueParameters = issueParameters;
            _itemService = itemService;
            _parameters = GetParameters();
            // Parameter and issue choices are sorted by ascending key and severities by descending
            // key, so the highest severity key is listed first.
            _parametersTypes = _itemService.Parameters.OrderBy(kvp => kvp.Key).Select(kvp => new EnumComboBoxItem(kvp.Key, kvp.Value)).ToList();
            _issuesTypes = _itemService.Issues.OrderBy(kvp => kvp.Key).Select(kvp => new EnumComboBoxItem(kvp.Key, kvp.Value)).ToList();
            _severitiesTypes = _itemService.Severities.OrderByDescending(kvp => kvp.Key).Select(kvp => new EnumComboBoxItem(kvp.Key, kvp.Value)).ToList();
        }

        public FilterEditorViewModel GetFilterViewModel()
        {
            // First() throws if Conditions or _parameters is empty; the editor opens on the first
            // entry of each, with no value.
            return new FilterEditorViewModel(this)
            {
                Conditions = Conditions,
                SelectedCondition = Conditions.First(),
                Parameters = _parameters,
                SelectedParameter = _parameters.First(),
                Value = null
            };
        }

        private List<EnumComboBoxItem> GetParameters()
        {
            List<EnumComboBoxItem> result = new List<EnumComboBoxItem>();
            // Only the All entry is kept from the common items, so it comes before the issue
            // parameters, which follow in the set's enumeration order.
            IEnumerable<EnumComboBoxItem> parameters = GetCommonFilterItems()
                .Where(param => Equals(param.EnumKey, CommonFilterType.All));
            result.AddRange(parameters);
            foreach (IssueParameterType parameter in _issueParameters)
            {
                // The label is the resource string keyed by the enum member's name, and a missing
                // resource gives a null label.
                result.Add(new EnumComboBoxItem(parameter, Resources.ResourceManager.GetString($"{parameter}")));
            }
            return result;
        }

        public List<IssueRow> Reset(List<IssueItem2> items)
        {
            IsFiltered = false;
            return items.Select(item => item.RowData).ToList();
        }

        public List<IssueRow> Filter(List<IssueItem2> items, FilterEditorViewModel filter)
        {
            var rows = FilterRows(items, filter, x => x.Parameters, null, x => x.RowData);
            IsFiltered = true;
            return rows;
        }

        /// <summary>
        /// Parameter, issue and severity are chosen from the names the item service gave; the
        /// position compares as a number and the rest as text.
        /// </summary>
        public override List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
        {
            // The data type stays None only for the three list-backed parameters; any other
            // parameter takes its data type from GetValueCompares.
            dataType = FilterDataType.None;
            if (Equals(parameter, IssueParameterType.Parameter))
                return _parametersTypes;
            if (Equals(parameter, IssueParameterType.Issue))
                return _issuesTypes;
            if (Equals(parameter, IssueParameterType.Severity))
                return _severitiesTypes;

            return GetValueCompares(Equals(parameter, IssueParameterType.Position) ? typeof(int) : null, out dataType);
        }
    }
}
