/*
 * Binds the view model, passes it the grid once InitializeComponent has created it, and saves when
 * the window closes.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class RedirectsSummaryDialog : DialogWindow
    {
        public RedirectsSummaryDialog(RedirectsViewModel2 viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.BindDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
