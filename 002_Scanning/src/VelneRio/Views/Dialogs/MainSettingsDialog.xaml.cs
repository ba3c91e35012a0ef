/*
 * Loads the dialog's markup and binds its controls to the given view model.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class MainSettingsDialog : DialogWindow
    {
        public MainSettingsDialog(MainSettingsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
