/*
 * Binds the view model, hands it the grid once the markup has built it, and saves when closed.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class IssuesDialog : DialogWindow
    {
        public IssuesDialog(ScanResultsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
