/*
 * Binds the markup to the view model, lets it initialise the grid, and has it save on close.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class RedirectsDialog : DialogWindow
    {
        public RedirectsDialog(RedirectsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.InitializeDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
