/*
 * Builds and applies the filters for link and redirect scan results. Each class fills its
 * parameter list in Initialize, with the common filter items first and then one item per enabled
 * parameter, labelled from resources. That list backs the FilterEditorViewModel it hands out.
 * Filter passes row selectors to the inherited FilterRows and sets IsFiltered. Reset returns every
 * row unfiltered and clears IsFiltered. Initialize must run before GetFilterViewModel or
 * GetCompares, because both read the fields it sets.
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
    internal sealed class LinkFilter2 : ConditionFilterBase, ILinkFilter
    {
        /// <summary>
        /// Supplies the current scan model, whose scan type decides whether the Google search link
        /// type is offered.
        /// </summary>
        private readonly IScanModelHolder _scanBridge;
        private readonly ILinkDefaultValueProvider _defaultsService;

        private HashSet<LinkParameterType> _linkParameters;
        private List<EnumComboBoxItem> _parameters;

        public event Action<bool> IsFilteredChanged;

        private bool _isFiltered;

        public bool IsFiltered
        {
            get { return _isFiltered; }
            private set
            {
                // Handlers run before _isFiltered is assigned, so a handler that reads IsFiltered
                // still sees the old value; the event fires on every set, even when the value is
                // unchanged.
                IsFilteredChanged.Raise(value);
                _isFiltered = value;
            }
        }


        public LinkFilter2(IScanModelHolder scanBridge, ILinkDefaultValueProvider defaultsService)
        {
            _scanBridge = scanBridge;
            _defaultsService = defaultsService;
        }

        public void Initialize(HashSet<LinkParameterType> linkParameters)
        {
            // The set is kept by reference, so later changes to it affect error lists built
            // afterwards, but not _parameters, which is built once here.
            _linkParameters = linkParameters;

            _parameters = GetParameterItems();
        }

        public FilterEditorViewModel GetFilterViewModel()
        {
            // First() throws if Conditions or _parameters is empty, so the editor always opens on
            // the first condition and first parameter with no value.
            return new FilterEditorViewModel(this)
                   {
                       Conditions = Conditions,
                       SelectedCondition = Conditions.First(),
                       Parameters = _parameters,
                       SelectedParameter = _parameters.First(),
                       Value = null
                   };
        }

        public List<RowData> Reset(List<ItemModel> items)
        {
            IsFiltered = false;

            // Returns the Settings of every item in input order, with no condition applied.
            return items.Select(x => x.Settings).ToList();
        }

        public List<RowData> Filter(List<ItemModel> items, FilterEditorViewModel filter)
        {
            // Data supplies the values compared, Errors the error data and Settings the row
            // returned for each match.
            var rows = FilterRows(items, filter, x => x.Data, x => x.Errors, x => x.Settings);
            IsFiltered = true;
            return rows;
        }

        /// <summary>
        /// Errors and link types are chosen from lists; the other parameters compare by the type
        /// of their default value.
        /// </summary>
        public override List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
        {
            dataType = FilterDataType.None;
            if (Equals(parameter, CommonFilterType.HasError))
                return GetErrorItems();
            if (Equals(parameter, LinkParameterType.Type))
                return GetTypeItems();

            // For other parameters, the runtime type of the default value picks the compare set,
            // for example an int default passes typeof(int); a null default or a non-link
            // parameter passes null.
            return GetValueCompares(parameter is LinkParameterType ? _defaultsService.GetDefaultValue((LinkParameterType)parameter)?.GetType() : null, out dataType);
        }

        protected override Func<object, bool> GetFilterFunc(FilterEditorViewModel filter)
        {
            var filterParameterType = filter.SelectedParameter.EnumKey;

            if (filterParameterType is LinkParameterType)
            {
                // Link type cells are matched as strings against the selected compare item's Text,
                // which is the resource label built in GetTypeItems, not the enum name.
                if ((LinkParameterType)filterParameterType == LinkParameterType.Type)
                {
                    var typeText = filter.SelectedCompare.Text;

                    return value => (string)value == typeText;
                }
            }

            return base.GetFilterFunc(filter);
        }

        #region --Helpers--

        private List<EnumComboBoxItem> GetParameterItems()
        {
            var items = new List<EnumComboBoxItem>();

            items.AddRange(GetCommonFilterItems());

            // Follows the set's enumeration order; each label uses a resource key such as
            // "LinkParameterType_Rel".
            items.AddRange(_linkParameters
                               .Select(x => new EnumComboBoxItem(x, Resources.ResourceManager.GetString($"{nameof(LinkParameterType)}_{x}"))));

            return items;
        }

        private List<EnumComboBoxItem> GetErrorItems()
        {
            var errorTypes = Enum.GetValues(typeof(LinkErrorType))
                                 .Cast<LinkErrorType>()
                                 .ToList();

            // RelNotFollow is only offered when the Rel parameter is enabled.
            if (!_linkParameters.Contains(LinkParameterType.Rel))
            {
                errorTypes.Remove(LinkErrorType.RelNotFollow);
            }

            return errorTypes.Select(x => new EnumComboBoxItem(x, Resources.ResourceManager.GetString($"{nameof(LinkErrorType)}_{x}"))).ToList();
        }

        private List<EnumComboBoxItem> GetTypeItems()
        {
            var linkTypes = Enum.GetValues(typeof(LinkType))
                                .Cast<LinkType>()
                                .ToList();

            var model = _scanBridge.GetScanModel();

            var settings = model != null ? model.ScanSettings : null;

            // GoogleSearch is removed only when settings are known and the scan is not a Google
            // scan; with no model or settings, every link type stays.
            if (settings != null && settings.ScanType != ScanType.Google)
            {
                linkTypes.Remove(LinkType.GoogleSearch);
            }

            return linkTypes.Select(x => new EnumComboBoxItem(x, Resources.ResourceManager.GetString($"{nameof(LinkType)}_{x}"))).ToList();
        }

        #endregion
    }

    /// <summary>
    /// Works the same way as the link filter for redirect result rows, but has no scan model
    /// dependency and no special type parameter.
    /// </summary>
    internal sealed class RedirectFilter : ConditionFilterBase, IRedirectFilter
    {
        private readonly IRedirectDefaultValueProvider _defaultsService;

        private HashSet<RedirectParameterType> _redirectParameters;
        private List<EnumComboBoxItem> _parameters;

        public event Action<bool> IsFilteredChanged;

        private bool _isFiltered;

        public bool IsFiltered
        {
            get { return _isFiltered; }
            private set
            {
                IsFilteredChanged.Raise(value);
                _isFiltered = value;
            }
        }


        public RedirectFilter(IRedirectDefaultValueProvider defaultsService)
        {
            _defaultsService = defaultsService;
        }

        public void Initialize(HashSet<RedirectParameterType> redirectParameters)
        {
            _redirectParameters = redirectParameters;

            _parameters = GetParameterItems();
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

        /// <summary>
        /// Returns each row's Data in input order, with no condition applied.
        /// </summary>
        public List<RowPayload> Reset(List<RedirectResultRow> items)
        {
            IsFiltered = false;

            return items.Select(x => x.Data).ToList();
        }

        public List<RowPayload> Filter(List<RedirectResultRow> items, FilterEditorViewModel filter)
        {
            // Parameters supplies the values compared, Errors the error data and Data the payload
            // returned for each match.
            var rows = FilterRows(items, filter, x => x.Parameters, x => x.Errors, x => x.Data);
            IsFiltered = true;
            return rows;
        }

        public override List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
        {
            dataType = FilterDataType.None;
            if (Equals(parameter, CommonFilterType.HasError))
                return GetErrorItems();

            // Only HasError gets a fixed list; every other parameter takes its compare set from
            // the runtime type of its default value, or null when the parameter is not a redirect
            // parameter or has no default.
            return GetValueCompares(parameter is RedirectParameterType ? _defaultsService.GetDefaultValue((RedirectParameterType)parameter)?.GetType() : null, out dataType);
        }

        #region --Helpers--

        private List<EnumComboBoxItem> GetParameterItems()
        {
            var items = new List<EnumComboBoxItem>();

            items.AddRange(GetCommonFilterItems());

            items.AddRange(_redirectParameters
                               .Select(x => new EnumComboBoxItem(x, Resources.ResourceManager.GetString($"{nameof(RedirectParameterType)}_{x}"))));

            return items;
        }

        private List<EnumComboBoxItem> GetErrorItems()
        {
            // Unlike the link filter, every RedirectErrorType value is offered, whatever
            // parameters are enabled.
            var errorTypes = Enum.GetValues(typeof(RedirectErrorType))
                                 .Cast<RedirectErrorType>()
                                 .ToList();

            return errorTypes.Select(x => new EnumComboBoxItem(x, Resources.ResourceManager.GetString($"{nameof(RedirectErrorType)}_{x}"))).ToList();
        }

        #endregion
    }
}
