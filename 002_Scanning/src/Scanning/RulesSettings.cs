/*
 * Holds the editable state of the scan settings rules tab: two flags, a filter logic value and a
 * list of filter editor view models. Saved filters come in through Initialize, which turns each
 * one into an editor using the mapper and the view model provider and drops any that fail. They go
 * out through RequestClosePreloader, which maps each editor back to a save model. The constructor,
 * Clear and Reset all start from a single blank editor marked NotDeletable. Add copies the last
 * editor's filter with its value cleared, then raises WorkTask.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VelneRio.Models.Filters;
using VelneRio.Models.Types.Filters;
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs;

namespace Scanning
{
    sealed class RulesSettings : SettingsTab
    {
        /// <summary>
        /// Raised by the add handler with the new editor, after that editor has been appended to
        /// Rules.
        /// </summary>
        public event Action<FilterEditorViewModel> WorkTask;

        public RulesSettings(IFilterViewModelProvider rulesViewService, IFilterModelMapper convertSaveFilterService)
        {
            _rulesViewService = rulesViewService;
            _convertSaveFilterService = convertSaveFilterService;

            AddCommand = new RelayCommand(AddCommandHandler);
            DeleteCommand = new RelayCommand(DeleteCommandHandler);
            ClearCommand = new RelayCommand(ClearCommandHandler);

            // Seeds Rules with one blank editor, so Rules is not null and Add has a last item to
            // copy.
            ClearCommandHandler(null);
        }

        /// <summary>
        /// A null argument changes nothing. If Filters is null or empty, or no entry converts, only
        /// FilterLogic changes and Rules keeps its current contents.
        /// </summary>
        public void Initialize(FiltersSaveModel filtersSaveModel)
        {
            if (filtersSaveModel == null)
            {
                return;
            }

            FilterLogic = filtersSaveModel.FilterLogic;

            if (filtersSaveModel.Filters != null && filtersSaveModel.Filters.Count > 0)
            {
                // Entries that fail conversion come back as null and are dropped here, so three
                // saved filters with one unmappable entry give two editors.
                var filters = filtersSaveModel.Filters.Select(ConvertFilterSaveModelToRuleViewModel).Where(x => x != null).ToList();

                if (filters.Count != 0)
                {
                    // The first surviving editor takes the non-deletable role that the single
                    // editor from a clear had.
                    filters[0].NotDeletable = true;
                }

                if (filters.Count != 0)
                {
                    Rules = new ObservableCollection<FilterEditorViewModel>(filters);
                }
            }
        }

        public override object TypeKey
        {
            get { return ScanSettingType.Rules; }
        }

        public override bool IsResettable
        {
            get { return true; }
        }

        public override string GetTabName()
        {
            return Resources.ScanSettings_Tab_Button_Rules;
        }

        public override void Reset()
        {
            base.Reset();

            var scanRules = Presets.Scan.Rules;

            UseRules = scanRules.UseRules;
            ScanFiltered = scanRules.ScanFiltered;

            // Clearing first matters because the preset passes no filters: Initialize then keeps
            // this blank editor and only applies the preset filter logic.
            ClearCommandHandler(null);

            var saveFilterModel = new FiltersSaveModel
            {
                FilterLogic = scanRules.FilterLogic,
                Filters = null,
            };

            Initialize(saveFilterModel);
        }

        #region Properties

        public bool UseRules
        {
            get { return _useRules; }
            set { SetProperty(ref _useRules, value); }
        }

        public bool ScanFiltered
        {
            get { return _scanFiltered; }
            set { SetProperty(ref _scanFiltered, value); }
        }

        public ObservableCollection<FilterEditorViewModel> Rules
        {
            get { return _rules; }
            set { SetProperty(ref _rules, value); }
        }

        public FilterLogicType FilterLogic
        {
            get { return _filterLogic; }
            set { SetProperty(ref _filterLogic, value); }
        }

        public ICommand AddCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand ClearCommand { get; private set; }

        #endregion

        public FiltersSaveModel RequestClosePreloader()
        {
            // Every editor in Rules is converted in order, with no null filtering, unlike the
            // inbound path.
            var filtersModels = Rules.Select(RuleViewModelToFilterSaveModel).ToList();
            return new FiltersSaveModel
            {
                FilterLogic = FilterLogic,
                Filters = filtersModels,
            };
        }

        #region Handlers

        void AddCommandHandler(object obj)
        {
            // The new rule starts from the last rule's filter model, keeping its settings but not
            // its entered value.
            var filter = Rules.Last().CreateFilterModel();
            filter.Value = null;

            var filterViewModel = _rulesViewService.GetFilterViewModel();
            filterViewModel.ApplyFilterModel(filter, 0);

            Rules.Add(filterViewModel);

            WorkTask?.Invoke(filterViewModel);
        }

        void DeleteCommandHandler(object obj)
        {
            // The command parameter must be the editor to remove; any other type makes the cast
            // throw.
            Rules.Remove((FilterEditorViewModel) obj);
        }

        void ClearCommandHandler(object obj)
        {
            var filter = _rulesViewService.GetFilterViewModel();

            // Assigning a new collection, rather than clearing the old one, goes through
            // SetProperty and so raises a change for Rules.
            Rules = new ObservableCollection<FilterEditorViewModel> { filter };
            
            filter.NotDeletable = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the mapper yields no filter model or the editor rejects it, which lets
        /// Initialize skip that entry.
        /// </summary>
        FilterEditorViewModel ConvertFilterSaveModelToRuleViewModel(FilterSaveModel filterSaveModel)
        {
            var filter = _convertSaveFilterService.GetFilterModel(filterSaveModel);

            if (filter == null)
            {
                return null;
            }

            var filterViewModel = _rulesViewService.GetFilterViewModel();

            if (!filterViewModel.ApplyFilterModel(filter, 0))
            {
                return null;
            }

            return filterViewModel;
        }

        FilterSaveModel RuleViewModelToFilterSaveModel(FilterEditorViewModel filterViewModel)
        {
            // Goes from editor to filter model to save model.
            return _convertSaveFilterService.GetFilterSaveModel(filterViewModel.CreateFilterModel());
        }

        #endregion

        #region Fields

        readonly IFilterViewModelProvider _rulesViewService;
        readonly IFilterModelMapper _convertSaveFilterService;

        bool _useRules;
        bool _scanFiltered;

        ObservableCollection<FilterEditorViewModel> _rules;
        FilterLogicType _filterLogic;

        #endregion
    }
}
