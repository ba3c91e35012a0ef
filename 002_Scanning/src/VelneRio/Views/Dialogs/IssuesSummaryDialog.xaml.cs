/*
 * Binds the view model and lets it initialise the grid built by the markup. Closing the window
 * always calls Save.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class IssuesSummaryDialog : DialogWindow
    {
        public IssuesSummaryDialog(IssueTableViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.InitializeGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
