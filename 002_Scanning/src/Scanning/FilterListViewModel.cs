/*
 * Backs a dialog that edits a list of filter editors joined by a single logic setting. Initialize
 * prepares the editor provider, resets to one blank editor, then rebuilds editors from the filter
 * service's stored state, dropping any whose model cannot be applied. Save writes the editors'
 * models and the logic back to that service. Initialize must run before the commands, since
 * Filters stays null until Clear assigns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VelneRio.Models.Filters;
using VelneRio.Models.Types.Filters;

namespace Scanning
{
    internal sealed class FilterListViewModel : DialogViewModel
    {
        private readonly IParametersFilterViewModelProvider _filterViewService;
        private readonly IFilterService _filterService;
        private System.Collections.ObjectModel.ObservableCollection<FilterEditorViewModel> _filters;
        private FilterLogicType _filterLogic;
        public event Action<FilterEditorViewModel> WorkTask;

        public ICommand AddFilterCommand { get; private set; }

        public ICommand DeleteFilterCommand { get; private set; }

        public ICommand ClearCommand { get; private set; }

        public ICommand ApplyFilterCommand { get; private set; }

        public FilterListViewModel(IParametersFilterViewModelProvider filterViewService, IFilterService filterService)
        {
            _filterViewService = filterViewService;
            _filterService = filterService;
            AddFilterCommand = new RelayCommand(AddFilter);
            DeleteFilterCommand = new RelayCommand(DeleteFilter);
            ClearCommand = new RelayCommand(Clear);
            ApplyFilterCommand = new RelayCommand(ApplyFilter);
            FilterLogic = FilterLogicType.And;
        }

        public void Initialize(ParameterFilter parametersState)
        {
            _filterViewService.Initialize(parametersState);
            // Resetting first means that if the stored state is empty or every model fails to
            // apply, the dialog still shows one non-deletable editor.
            Clear(null);

            FiltersStateModel stateModel = _filterService.FilterStates;
            if (stateModel?.Filters != null && stateModel.Filters.Count > 0)
            {
                List<FilterEditorViewModel> filters =
                    stateModel.Filters.Select(GenerateFilterViewModel).Where(x => x != null).ToList();
                if (filters.Count > 0)
                {
                    Filters = filters.ToObservableCollection();
                    // The first restored editor is made non-deletable, like the single editor that
                    // Clear creates.
                    filters.First().NotDeletable = true;

                    // The logic is restored only when at least one filter survived; otherwise
                    // FilterLogic keeps its current value.
                    FilterLogic = stateModel.FilterLogic;
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<FilterEditorViewModel> Filters
        {
            get
            {
                return _filters;
            }

            set
            {
                SetProperty(ref _filters, value, "Filters", null);
            }
        }

        public FilterLogicType FilterLogic
        {
            get
            {
                return _filterLogic;
            }

            set
            {
                SetProperty(ref _filterLogic, value, "FilterLogic", null);
            }
        }

        private void AddFilter(object parameter)
        {
            // The new editor starts from the last editor's settings with Value cleared. Last
            // throws on an empty list, and Clear and Initialize both leave at least one editor.
            var lastFilter = Filters.Last().CreateFilterModel();
            lastFilter.Value = null;

            FilterEditorViewModel filter = _filterViewService.GetFilterViewModel();
            filter.ApplyFilterModel(lastFilter, 0);

            Filters.Add(filter);
            // WorkTask is raised only after the new editor is in the list.
            WorkTask.Raise(filter);
        }

        private void DeleteFilter(object parameter)
        {
            // The command parameter must be a FilterEditorViewModel, or the cast throws.
            Filters.Remove((FilterEditorViewModel)parameter);
        }

        private void Clear(object parameter)
        {
            FilterEditorViewModel clearFilter = _filterViewService.GetFilterViewModel();
            clearFilter.NotDeletable = true;

            var newFilters = new System.Collections.ObjectModel.ObservableCollection<FilterEditorViewModel>();
            newFilters.Add(clearFilter);
            // A new collection is assigned through the setter rather than clearing the existing
            // one in place.
            Filters = newFilters;
        }

        public void Save()
        {
            // The editors are snapshotted in list order, together with the current logic.
            _filterService.SetFilterStates(
                new FiltersStateModel(Filters.Select(x => x.CreateFilterModel()).ToList(), FilterLogic));
        }

        private void ApplyFilter(object parameter)
        {
            // Setting the dialog result does not persist anything; Save must be called separately.
            DialogResult = true;
        }

        private FilterEditorViewModel GenerateFilterViewModel(FilterModel filterModel)
        {
            FilterEditorViewModel filter = _filterViewService.GetFilterViewModel();
            // Returns null when the model cannot be applied, and Initialize discards those nulls.
            if (filter.ApplyFilterModel(filterModel, 0))
            {
                return filter;
            }

            return null;
        }
    }
}
