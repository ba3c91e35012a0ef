/*
 * Binds the markup to the view model, hands it the grid, and makes it save when the window closes.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class CanonicalChainDialog : DialogWindow
    {
        public CanonicalChainDialog(CanonicalChainsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
