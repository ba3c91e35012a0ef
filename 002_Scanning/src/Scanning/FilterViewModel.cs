/*
 * Lets the user pick scan filters in a dialog and hands the confirmed choices to the filter
 * service. InitializeParameters stores a parameter state, and OpenDialog uses it to set up each
 * filter list before showing the dialog. Confirmed choices are applied only when the scan already
 * has results; otherwise a warning alert is raised. Reset clears the filter through the same
 * service.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

using VelneRio.ViewHelper;
using VelneRio.Views.Dialogs;

namespace Scanning
{
    internal sealed class FilterViewModel : DialogViewModel2
    {
        private readonly IFilterService _filterService;

        #region Fields

        private ScanViewModel _scan;

        /// <summary>
        /// Seed for each filter list dialog; it stays null until InitializeParameters has run.
        /// </summary>
        private ParameterFilter _parametersState;

        #endregion

        #region ICommands

        private ICommand _openCommand;

        public ICommand OpenCommand
        {
            get { return _openCommand; }
            private set { _openCommand = value; }
        }

        private ICommand _resetCommand;

        public ICommand ResetCommand
        {
            get { return _resetCommand; }
            private set { _resetCommand = value; }
        }

        #endregion

        #region Constructors

        public FilterViewModel(ScanViewModel scan, IFilterService filterService)
        {
            _scan = scan;
            _filterService = filterService;

            OpenCommand = new RelayCommand(OpenDialog);
            ResetCommand = new RelayCommand(ResetFilter);
        }

        #endregion

        #region Methods

        public void InitializeParameters(ParameterFilter parametersState)
        {
            RunOnUiThread(() => _parametersState = parametersState);
        }

        private void OpenDialog(object param)
        {
            var viewModel = ServiceLocator.Resolve<FilterListViewModel>();
            viewModel.Initialize(_parametersState);
            var dialog = new FilterDialog(viewModel);

            // Only an explicit true result applies anything; false or null leaves the filter
            // service untouched.
            if (ShowDialog(dialog, false) == true)
            {
                // Without scan results, the confirmed choices are dropped and only a warning alert
                // is raised.
                if (_scan.HasResults)
                {
                    // ToList hands the service its own list snapshot of the dialog's filters.
                    _filterService.SetFilter(viewModel.FilterLogic, viewModel.Filters.ToList());
                    AlertService.RaiseAlertShown(Alert.FilterApplied);
                }
                else
                {
                    AlertService.RaiseAlertShown(Alert.Warning);
                }
            }
        }

        private void ResetFilter(object param)
        {
            // Only the service is reset; _parametersState is kept, so the next dialog opens with
            // the same seed.
            _filterService.ResetFilter();
        }

        #endregion
    }
}
