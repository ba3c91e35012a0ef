using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Common;
using VelneRio.Models.Types;
using VelneRio.Properties;

namespace Scanning
{
    /// <summary>
    /// Builds the parameter list a user can filter canonical-chain results on, and tracks whether a
    /// filter is active.
    /// </summary>
    internal sealed class CanonicalChainFilter : ConditionFilterBase, ICanonicalChainFilter
    {
        private readonly ICanonicalChainDefaultValueProvider _defaultsService;
        private HashSet<CanonicalChainParameterType> _canonicalChainParameters;
        private List<EnumComboBoxItem> _parameters;
        private bool _isFiltered;

        public event Action<bool> IsFilteredChanged;

        public bool IsFiltered
        {
            get { return _isFiltered; }
            // Handlers run before the field is stored, so reading IsFiltered inside a handler
            // still returns the old value.
            private set
            {
                IsFilteredChanged?.Invoke(value);
                _isFiltered = value;
            }
        }

        public CanonicalChainFilter(ICanonicalChainDefaultValueProvider defaultsService)
        {
            _defaultsService = defaultsService;
        }

        /// <summary>
        /// Must run before GetFilterViewModel, which reads _parameters.
        /// </summary>
        public void Initialize(HashSet<CanonicalChainParameterType> canonicalChainParameters)
        {
            _canonicalChainParameters = canonicalChainParameters;
            _parameters = InitializeParameters();
        }

        /// <summary>
        /// First() throws if Conditions or _parameters is empty; _parameters always holds at least
        /// the common items once Initialize has run.
        /// </summary>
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

        /// <summary>
        /// Clears the filter flag and returns the value of every record, unfiltered and in the
        /// input order.
        /// </summary>
        public List<CanonicalChainValue> Reset(List<CanonicalChainRecord> items)
        {
            IsFiltered = false;
            return items.Select(s => s.Value).ToList();
        }

        /// <summary>
        /// Common items come first, followed by one entry per parameter in the set's enumeration
        /// order. A missing "Enum_" resource gives a null label.
        /// </summary>
        private List<EnumComboBoxItem> InitializeParameters()
        {
            var values = new List<EnumComboBoxItem>();
            values.AddRange(GetCommonFilterItems());

            foreach (var item in _canonicalChainParameters)
                values.Add(new EnumComboBoxItem(item, Resources.ResourceManager.GetString($"Enum_{item}")));

            return values;
        }

        private List<EnumComboBoxItem> InitializeErrorTypes()
        {
            var values = Enum.GetValues(typeof(CanonicalChainErrorType)).Cast<CanonicalChainErrorType>();
            return values.Select(item => new EnumComboBoxItem(item, Resources.ResourceManager.GetString($"Enum_{item}"))).ToList();
        }
    }
}
