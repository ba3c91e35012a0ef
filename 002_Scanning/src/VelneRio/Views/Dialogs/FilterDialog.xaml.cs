using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class FilterDialog : DialogWindow
    {
        public FilterDialog(FilterListViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // The rows are kept for the next opening however the dialog closes.
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
