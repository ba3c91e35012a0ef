/*
 * Binds the view model, attaches the grid created by InitializeComponent, and calls Save whenever
 * the window closes.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class PageRankDialog : DialogWindow
    {
        public PageRankDialog(PageRankViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.AttachDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
