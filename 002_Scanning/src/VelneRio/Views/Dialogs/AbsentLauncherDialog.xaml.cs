/*
 * Loads the dialog's markup and makes the given view model the source of its bindings.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class AbsentLauncherDialog : DialogWindow
    {
        public AbsentLauncherDialog(DownloadLauncherViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
