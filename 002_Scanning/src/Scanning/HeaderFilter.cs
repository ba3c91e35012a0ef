/*
 * Does the same job as the canonical chain filter, but for header data. It filters ListItem lists
 * by their Values and Errors and returns each item's ParameterBag of cells.
 * Initialize(headerParameterTypes) must come before GetFilterViewModel. HasError lists the
 * HeaderErrorType values, and every other parameter gets its comparisons from the type of its
 * default value.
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
    internal sealed class HeaderFilter : ConditionFilterBase, IHeaderFilter
    {
        private readonly IHeaderDefaultValueProvider _defaultsService;
        private HashSet<HeaderParameterType> _headerParameterTypes;
        private List<EnumComboBoxItem> _parameters;
        private bool _isFiltered;

        public event Action<bool> IsFilteredChanged;

        public bool IsFiltered
        {
            get { return _isFiltered; }
            // Listeners are notified before _isFiltered changes, so the getter still returns the
            // previous state during the callback. Repeated Reset or Filter calls fire the event
            // again even when the state stays the same.
            private set
            {
                IsFilteredChanged?.Invoke(value);
                _isFiltered = value;
            }
        }

        public HeaderFilter(IHeaderDefaultValueProvider defaultsService)
        {
            _defaultsService = defaultsService;
        }

        public void Initialize(HashSet<HeaderParameterType> headerParameterTypes)
        {
            // Combo entries are built once here: common items first, then the header types in the
            // set's enumeration order.
            _headerParameterTypes = headerParameterTypes;
            _parameters = InitializeParameters();
        }

        public FilterEditorViewModel GetFilterViewModel()
        {
            return new FilterEditorViewModel(this)
            {
                Conditions = Conditions,
                SelectedCondition = Conditions.First(),
                Parameters = _parameters,
                SelectedParameter = _parameters.First(),
                Value = null
            };
        }

        public List<ParameterBag> Reset(List<ListItem> items)
        {
            IsFiltered = false;
            // Reset does not touch the items' data and hands back every item's Cells, in input
            // order.
            return items.Select(s => s.Cells).ToList();
        }

        public List<ParameterBag> Filter(List<ListItem> items, FilterEditorViewModel filter)
        {
            var rows = FilterRows(items, filter, x => x.Values, x => x.Errors, x => x.Cells);
            IsFiltered = true;
            return rows;
        }

        public override List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
        {
            dataType = FilterDataType.None;
            if (Equals(parameter, CommonFilterType.HasError))
                return InitializeErrorTypes();

            // dataType is None for HasError. Otherwise GetValueCompares sets it, receiving null
            // when the parameter is not a HeaderParameterType or has no default value.
            return GetValueCompares(parameter is HeaderParameterType ? _defaultsService.GetDefaultValue((HeaderParameterType)parameter)?.GetType() : null, out dataType);
        }

        private List<EnumComboBoxItem> InitializeParameters()
        {
            var values = new List<EnumComboBoxItem>();
            values.AddRange(GetCommonFilterItems());

            foreach (var item in _headerParameterTypes)
                values.Add(new EnumComboBoxItem(item, Resources.ResourceManager.GetString($"Enum_{item}")));

            return values;
        }

        private List<EnumComboBoxItem> InitializeErrorTypes()
        {
            var values = Enum.GetValues(typeof(HeaderErrorType)).Cast<HeaderErrorType>();
            // Each label is looked up under the key "Enum_" plus the member name.
            return values.Select(item => new EnumComboBoxItem(item, Resources.ResourceManager.GetString($"Enum_{item}"))).ToList();
        }
    }
}
