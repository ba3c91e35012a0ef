/*
 * Loads the dialog's markup and binds its controls to the given view model.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class AboutDialog : DialogWindow
    {
        public AboutDialog(AboutViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
