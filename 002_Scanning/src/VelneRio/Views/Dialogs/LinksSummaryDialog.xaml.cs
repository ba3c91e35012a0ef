/*
 * Binds the view model, hands it the markup's grid, and calls its Save each time the window
 * closes.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class LinksSummaryDialog : DialogWindow
    {
        public LinksSummaryDialog(RowExportViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
