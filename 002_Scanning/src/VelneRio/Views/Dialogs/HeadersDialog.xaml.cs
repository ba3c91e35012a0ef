/*
 * Binds the markup to the view model, lets it set up the grid's columns, and saves on close.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class HeadersDialog : DialogWindow
    {
        public HeadersDialog(ParameterViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.InitializeColumns(dataGrid);
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
