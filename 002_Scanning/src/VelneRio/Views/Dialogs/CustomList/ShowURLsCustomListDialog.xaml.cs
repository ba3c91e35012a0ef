/*
 * Loads the dialog's markup and makes the given view model the source of its bindings.
 */
using Scanning;

namespace VelneRio.Views.Dialogs.CustomList
{
    internal partial class ShowURLsCustomListDialog : DialogWindow
    {
        public ShowURLsCustomListDialog(ShowUrlsDialogModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
