/*
 * Builds the dialog from its markup and sets the view model as its data context.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class NewVersionDialog : DialogWindow
    {
        public NewVersionDialog(NewVersionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
