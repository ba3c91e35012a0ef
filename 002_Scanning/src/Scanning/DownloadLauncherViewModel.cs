/*
 * View model for a dialog with one command, which ignores its parameter and opens the address in
 * Resources.URL_DownloadLauncher through the inherited GoUrl.
 */
#region Using Directives

using System.Windows.Input;
using Resources = VelneRio.Properties.Resources;

#endregion

namespace Scanning
{
    internal sealed class DownloadLauncherViewModel : DialogViewModel
    {
        public ICommand DownloadLauncherUrlCommand { get; private set; }

        public DownloadLauncherViewModel()
        {
            DownloadLauncherUrlCommand = new RelayCommand(OnDownloadLauncherUrlCommandExecuted);
        }

        private void OnDownloadLauncherUrlCommandExecuted(object p)
        {
            GoUrl(Resources.URL_DownloadLauncher);
        }
    }
}
