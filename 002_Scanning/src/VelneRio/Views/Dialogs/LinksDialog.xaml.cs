/*
 * Binds the markup to the view model, gives it the grid, and saves when the window closes.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class LinksDialog : DialogWindow
    {
        public LinksDialog(LinksViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
