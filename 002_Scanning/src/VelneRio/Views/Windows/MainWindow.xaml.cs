using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Scanning;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Windows.IssuesPanel;
using VelneRio.ViewModels.Windows.OverviewPanel;
using VelneRio.Views.Dialogs;

namespace VelneRio.Views.Windows
{
    /// <summary>
    /// The main window: the panels of MainViewModel. It hands its result grids to the view model,
    /// asks before closing unless told to close directly, and keeps its placement and the settings
    /// when it closes.
    /// </summary>
    internal partial class MainWindow : Window
    {
        private readonly MainViewModel _viewModel;
        private Action _licenseCheckedAction;
        private bool _closeDirectly;

        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            RestorePlacement(LocalSettings.Get.Window);

            viewModel.WorkTask += CloseDirectly;
            viewModel.Ui.FocusUrlAction += () => UrlBox.Focus();
            // Leaving the address box puts the corrected address back in it, so Start crawls that.
            UrlBox.LostFocus += (sender, e) => viewModel.Scan.URLLostFocusCommand.Execute(null);
            // A quick-settings change gives the scan settings a new hash, against which a picked
            // recent address compares its own.
            viewModel.QuickSettings.PropertyChanged += (sender, e) => viewModel.QuickSettings.RunDefaultAction();
            viewModel.Initialize(new Dictionary<TabType, BaseDataGrid> { { TabType.All, AllGrid }, { TabType.Filters, FiltersGrid } });
        }

        /// <summary>
        /// The licence check runs this once the window is on screen.
        /// </summary>
        public void SetLicenseCheckedAction(Action action)
        {
            _licenseCheckedAction = action;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            _licenseCheckedAction?.Invoke();
            // Shows what is new in this version, once.
            _viewModel.RequestClosePreloader();
            // A project file given on the command line is opened at start; otherwise the start page
            // shows, when the settings ask for it.
            if (!string.IsNullOrEmpty(RuntimeSettings.PathToFile))
                _viewModel.Project.OnPropertyChanged(RuntimeSettings.PathToFile);
            else if (RoamingSettings.Get.LoadStartPageOnStartup)
                new StartScanDialog(ServiceLocator.Resolve<StartScanViewModel>()) { Owner = this }.ShowDialog();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!_closeDirectly && !App.CanClose && !_viewModel.ConfirmClose())
            {
                e.Cancel = true;
                return;
            }

            LocalSettings.Get.Window = new WindowSettings { Width = RestoreBounds.Width, Height = RestoreBounds.Height, X = RestoreBounds.Left, Y = RestoreBounds.Top, WindowState = (int)WindowState };
            LocalSettings.Save();
            RoamingSettings.Save();
        }

        private void RestorePlacement(WindowSettings settings)
        {
            if (settings == null || settings.Width <= 0 || settings.Height <= 0)
                return;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = settings.X;
            Top = settings.Y;
            Width = settings.Width;
            Height = settings.Height;
            WindowState = settings.WindowState == (int)WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
        }

        private void CloseDirectly()
        {
            Dispatcher.Invoke(() =>
            {
                _closeDirectly = true;
                Close();
            });
        }

        private void OnOverviewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.Overview.SelectedItem = e.NewValue as OverviewItem;
        }

        private void OnIssuesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.IssuesPanel.SetSelectedIssues(((ListBox)sender).SelectedItems.Cast<IssueItem>().ToList());
        }
    }
}
