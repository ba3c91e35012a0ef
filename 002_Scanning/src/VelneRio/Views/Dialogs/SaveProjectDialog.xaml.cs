/*
 * Loads the markup and makes the given view model the data context of the dialog.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class SaveProjectDialog : DialogWindow
    {
        public SaveProjectDialog(SaveProjectViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
