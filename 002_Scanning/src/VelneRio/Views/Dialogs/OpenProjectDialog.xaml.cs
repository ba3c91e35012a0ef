/*
 * Loads the markup and uses the given view model as the dialog's data context.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class OpenProjectDialog : DialogWindow
    {
        public OpenProjectDialog(OpenProjectViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
