/*
 * Binds the markup to the view model, passes it the grid made by InitializeComponent, and saves on
 * every close.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class HeadersSummaryDialog : DialogWindow
    {
        public HeadersSummaryDialog(ExportDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.BindDataGrid(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
