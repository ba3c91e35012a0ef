/*
 * Backs the main window. It builds commands that open the about and page-source dialogs, open the
 * logo and feedback links, and start a new project, and it keeps the filter panel's selected tab
 * in step with local settings. A new project starts only after the scan view model agrees to close
 * its preloader; then the URL is cleared and FocusUrlAction is raised.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Scanning;
using VelneRio.Properties;
using VelneRio.Views;
using VelneRio.Views.Dialogs;

namespace VelneRio.ViewModels.Windows
{
    internal sealed class UiMainViewModel : DialogViewModel2 
	{
		private readonly ScanViewModel _scan;
		private readonly ISettingsProvider _settings;

		public event Action FocusUrlAction;

        public ICommand ClickAbout { get; private set; }
        public ICommand FeedbackUrlCommand { get; private set; }
        public ICommand ClickVelneRio { get; private set; }
        public ICommand NewProjectMenuCommand { get; private set; }
        public ICommand ViewSouceCodeCommand { get; private set; }


	    public UiMainViewModel(ScanViewModel scan, ISettingsProvider settings)
	    {
	        _scan = scan;

            ViewSouceCodeCommand = new RelayCommand(OnViewSouceCode);
            NewProjectMenuCommand = new RelayCommand(OnNewProjectMenu);
            _settings = settings;
            // _settings must be set before this assignment, because the change callback writes the
            // index back through _settings.Local.
            FilterPanelTabIndex = _settings.Local.FilterPanelTabIndex;
            ClickVelneRio = new RelayCommand(OnClickVelneRio);
            FeedbackUrlCommand = new RelayCommand(OnFeedbackUrlCommand);
            ClickAbout = new RelayCommand(OnClickAbout);
	    }

	    private int _filterPanelTabIndex;
        public int FilterPanelTabIndex
        {
            get { return _filterPanelTabIndex; }
            set { SetProperty(ref _filterPanelTabIndex, value, "FilterPanelTabIndex", OnFilterPanelTabIndexChanged); }
        }

	    private void OnClickAbout(object obj)
	    {
	        var dialog = new AboutDialog(ServiceLocator.Resolve<AboutViewModel>());
            ShowDialog(dialog, false);
	    }

	    private void OnViewSouceCode(object obj)
	    {
	        var result = ServiceLocator.Resolve<PageSourceViewModel>();
	        result.IsStartingViewPageSource = true;
            ShowDialog(new ViewPageSourceDialog(result), false);
	    }

        private void OnClickVelneRio(object obj)
        {
            GoUrl(Resources.URL_Logo_AppPage);
        }

        private void OnFeedbackUrlCommand(object obj)
        {
            GoUrl(Resources.URL_Feedback);
        }

	    private void OnNewProjectMenu(object obj)
	    {
            // If RequestClosePreloader returns false, nothing changes: the URL is kept and no
            // focus request is raised.
            if (_scan.RequestClosePreloader())
	        {
	            _scan.Url = string.Empty;
	            EventInvoker.Raise(FocusUrlAction);
	        }
	    }
        

        private void OnFilterPanelTabIndexChanged(int newSelectedIndex)
        {
            // Every tab change is persisted, so the constructor restores the same tab on the next
            // start.
            _settings.Local.FilterPanelTabIndex = newSelectedIndex;
        }
	}
}
