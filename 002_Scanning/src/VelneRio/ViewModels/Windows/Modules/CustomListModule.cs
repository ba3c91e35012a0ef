/*
 * Shows how many URLs the stored custom URL list holds and whether it holds any, and opens the
 * custom list dialog. The count is read from LocalSettings at construction and again after the
 * dialog closes.
 */
using System.Windows;
using System.Windows.Input;
using Scanning;
using VelneRio.Properties;
using VelneRio.Views.Dialogs;

namespace VelneRio.ViewModels.Windows.Modules
{
    internal sealed class CustomListModule : DialogViewModel2
    {
        private int _urlsCount;
        private bool _hasAnyURL;

        public ICommand OpenCommand { get; private set; }

        public CustomListModule()
        {
            OpenCommand = new RelayCommand(OnOpen);
            OnCustomUrlListCountChanged();
        }

        public int URLsCount
        {
            get { return _urlsCount; }
            set { SetProperty(ref _urlsCount, value, "URLsCount", OnURLsCountChanged); }
        }

        public bool HasAnyURL
        {
            get { return _hasAnyURL; }
            set { SetProperty(ref _hasAnyURL, value); }
        }

        private void OnOpen(object obj)
        {
            var options = ServiceLocator.Resolve<UrlListViewModel>();
            var dialog = new CustomListDialog(options);
            ShowDialog(dialog, false);
            // The count is re-read once ShowDialog returns, so the shown count reflects edits made
            // in the dialog.
            OnCustomUrlListCountChanged();
        }

        private void OnURLsCountChanged(int newCount)
        {
            // HasAnyURL follows URLsCount: a count of 0 gives false, and a count of 3 gives true.
            HasAnyURL = newCount > 0;
        }

        private void OnCustomUrlListCountChanged()
        {
            RunOnUiThread(() =>
            {
                URLsCount = LocalSettings.CustomUrlListCount;
            });
        }
    }
}
