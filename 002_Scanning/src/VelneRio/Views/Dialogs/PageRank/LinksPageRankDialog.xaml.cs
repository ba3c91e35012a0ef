/*
 * Binds the markup to the view model and hands it the grid. Closing the window calls nothing on
 * the view model.
 */
using Scanning;

namespace VelneRio.Views.Dialogs.PageRank
{
    internal partial class LinksPageRankDialog : DialogWindow
    {
        public LinksPageRankDialog(PageRankDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetDataGrid(dataGrid);
        }
    }
}
