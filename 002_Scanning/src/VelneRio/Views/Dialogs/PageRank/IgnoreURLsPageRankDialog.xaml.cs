using Scanning;

namespace VelneRio.Views.Dialogs.PageRank
{
    internal partial class IgnoreURLsPageRankDialog : DialogWindow
    {
        public IgnoreURLsPageRankDialog(RestoreUrlsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.AttachDataGrid(dataGrid);
            // The list left in the dialog is what is written back.
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
