/*
 * Loads the markup and binds it to the Scanning.ConfirmDialog view model passed in.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class ConfirmDialog : DialogWindow
    {
        public ConfirmDialog(Scanning.ConfirmDialog viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
