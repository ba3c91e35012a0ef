/*
 * Acts as the main window's view model, holding the sub view models it is given and joining their
 * events to the settings applier. The constructor wires Scan and ScanSettings events so that
 * changed scan settings reach ApplySettings and requested project parameters reach
 * ApplyProjectParameters. It also routes StatusNotifier messages onto the UI thread into Status.
 * Initialize must be called with the data grids, which it hands to ScanDataGrid before applying
 * settings once. The remaining methods open dialogs: the license preloader and errors, close
 * confirmation, the new-version dialog and the absent-launcher dialog.
 */
#pragma warning disable 1587

/// <summary>
///  MainViewModel
/// </summary>

#pragma warning restore 1587

using System;
using System.Collections.Generic;
using VelneRio.Models.Types;
using VelneRio.ViewHelper;
using VelneRio.ViewModels.Windows;

namespace Scanning
{
    internal sealed class MainViewModel : DialogViewModel2, ILicenseDialogService
    {
        /// <summary>
        /// Receives ApplySettings on Initialize, on Scan.WorkTask and on
        /// ScanSettings.CrawlingSettingsAction, and ApplyProjectParameters for each parameter set
        /// raised by Scan or ScanSettings.
        /// </summary>
        private readonly ISettingsApplier _scanManager;

        #region DirectlyCloseAppAction
        /// <summary>
        /// Hides the base event of the same name; it is raised only through DirectlyCloseApp.
        /// </summary>
        public new event Action WorkTask;
        #endregion

        #region Properties
        public ModulesMainViewModel Modules { get; private set; }

        public UiMainViewModel Ui { get; private set; }

        public ScanViewModel Scan { get; private set; }

        public ProjectViewModel Project { get; private set; }

        public MainSettingsMainViewModel MainSettings { get; private set; }

        public ScanSettingsViewModel ScanSettings { get; private set; }

        public SuccessAlertViewModel SuccessAlert { get; private set; }

        public FilterViewModel Filter { get; private set; }

        public ScanDataGridsMainViewModel ScanDataGrid { get; private set; }

        public IssuesViewModel IssuesPanel { get; private set; }
       
        public QuickSettingsMainViewModel QuickSettings { get; private set; }

        public OverviewViewModel Overview { get; private set; }
        #endregion
        
        #region BaseMainViewModel
        public MainViewModel(
            ModulesMainViewModel modules,
            ISettingsApplier scanManager,
            UiMainViewModel uiMainViewModel,
            ScanViewModel scanMainViewModel,
            ProjectViewModel projectMainViewModel,
            MainSettingsMainViewModel mainSettingsMainViewModel,
            ScanSettingsViewModel scanSettingsMainViewModel,
            SuccessAlertViewModel successAlertMainViewModel,
            FilterViewModel filterMainViewModel,
            ScanDataGridsMainViewModel dataGridsMainViewModel,
            IssuesViewModel issuesPanelMainViewModel,
            QuickSettingsMainViewModel quickSettingsMainViewModel,
            OverviewViewModel overviewMainViewModel)
        {
            _scanManager = scanManager;

            Modules = modules;

            Ui = uiMainViewModel;
            Scan = scanMainViewModel;
            Project = projectMainViewModel;
            MainSettings = mainSettingsMainViewModel;
            ScanSettings = scanSettingsMainViewModel;
            SuccessAlert = successAlertMainViewModel;
            Filter = filterMainViewModel;
            ScanDataGrid = dataGridsMainViewModel;
            IssuesPanel = issuesPanelMainViewModel;
            QuickSettings = quickSettingsMainViewModel;
            Overview = overviewMainViewModel;

            // The handler is subscribed before the status is sent, so the initial Ready status
            // already reaches the Status property. Ready is the starting status, which SetStatus
            // would not send again.
            StatusNotifier.StatusMessageChanged += Update;
            StatusNotifier.Refresh();

            // Each handler only forwards to _scanManager, so these events change settings and do
            // not touch any view model state here.
            Scan.WorkTask += ApplyLatestScanSettings;
            Scan.ProjectParametersRequested += OnApplyProjectParametersAction;

            ScanSettings.CrawlingSettingsAction += ApplyTogglePause;
            ScanSettings.ApplyProjectParametersAction += ApplyTogglePause;

            // Scan's stop-state changes go straight to Overview without passing through this
            // class.
            Scan.StopStateChanged += Overview.ShowPercent;
        }
        #endregion
        
        #region DataGrids
        /// <summary>
        /// The grids are handed to ScanDataGrid first, then settings are applied once.
        /// </summary>
        public void Initialize(Dictionary<TabType, VelneRio.Components.Controls.DataGrids.BaseDataGrid> dataGrids)
        {
            ScanDataGrid.SetDataGrids(dataGrids);

            _scanManager.ApplySettings();
        }
        #endregion
        
        #region Status
        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }
        #endregion

        #region ShowUpdate
        /// <summary>
        /// Resolves NewVersionViewModel and returns without showing anything when its WorkTask is
        /// true; otherwise opens NewVersionDialog through the base ShowDialog.
        /// </summary>
        public new void RequestClosePreloader()
        {
            var model = ServiceLocator.Resolve<NewVersionViewModel>();

            if (model.WorkTask) return;

            base.ShowDialog(new VelneRio.Views.Dialogs.NewVersionDialog(model), false);
        }
        #endregion

        #region CloseOverviewDialog
        public new void RunDefaultAction()
        {

        }
        #endregion

        #region OnClosing
        /// <summary>
        /// While a scan is working, the app-is-working text is shown and its result returned.
        /// Otherwise the Exit confirmation is used, which is the same ConfirmDialogType.Exit entry
        /// that the main settings dialog reads and writes.
        /// </summary>
        public bool ConfirmClose()
        {
            if (Scan.IsWorking) return OnPropertyChanged(VelneRio.Properties.Resources.Confirm_TextBlock_AppIsWorkingCloseMainWindow);
            return ConfirmWithOption(VelneRio.Properties.Resources.Confirm_TextBlock_CloseMainWindow, ConfirmDialogType.Exit);
        }
        #endregion

        #region ShowPreloader
        public bool? ShowCheckingLicense(Action loadedCallback = null)
        {
            return base.ShowMessage2(VelneRio.Properties.Resources.Preloader_TextBlock_CheckingLicense, loadedCallback, true);
        }

        /// <summary>
        /// Calls the base RequestClosePreloader on purpose, bypassing this class's new
        /// RequestClosePreloader, which would open the new-version dialog instead of closing the
        /// preloader.
        /// </summary>
        public void HideCheckingLicense()
        {
            base.RequestClosePreloader();
        }

        public void DirectlyCloseApp()
        {
            EventInvoker.Raise(WorkTask);
        }

        public bool? ShowLicenseError(string error, Action loadedCallback = null)
        {
            // The error text is captured in a lambda because ShowWarning takes a text factory
            // rather than a string.
            return base.ShowWarning(() => error, loadedCallback, true);
        }
        #endregion

        #region ShowAbsentLauncherMessage
        public bool? ShowAbsentLauncherMessage()
        {
            // Stays null unless the RunOnUiThread delegate has run by the time the method returns.
            bool? result = default(bool?);

            var model = ServiceLocator.Resolve<DownloadLauncherViewModel>();

            RunOnUiThread(() =>
            {
                var absentLauncherDialog = new VelneRio.Views.Dialogs.AbsentLauncherDialog(model);

                result = ShowDialog(absentLauncherDialog, true);
            });

            return result;
        }
        #endregion


        #region Private
        /// <summary>
        /// Handles StatusMessageChanged and assigns Status through RunOnUiThread, so the bound
        /// property changes on the UI thread whichever thread raised the message.
        /// </summary>
        private void Update(string val)
        {
            RunOnUiThread(() =>
            {
                Status = val;
            });
        }

        private string _status;

        private void ApplyLatestScanSettings()
        {
            _scanManager.ApplySettings();
        }

        private void OnApplyProjectParametersAction(HashSet<ParameterType> eventArgs)
        {
            _scanManager.ApplyProjectParameters(eventArgs);
        }

        /// <summary>
        /// The two ApplyTogglePause overloads are chosen by delegate type in the constructor.
        /// CrawlingSettingsAction gets this parameterless one and ApplyProjectParametersAction gets
        /// the HashSet one.
        /// </summary>
        private void ApplyTogglePause()
        {
            _scanManager.ApplySettings();
        }

        private void ApplyTogglePause(HashSet<ParameterType> eventArgs)
        {
            _scanManager.ApplyProjectParameters(eventArgs);
        }
        #endregion
    }
}
