/*
 * The view model gets the grid created by InitializeComponent, and it saves whenever the window
 * closes, whatever the result.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class CanonicalChainSummaryDialog : DialogWindow
    {
        public CanonicalChainSummaryDialog(CanonicalChainsViewModel2 viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.BindDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
