using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class ViewPageSourceDialog : DialogWindow
    {
        public ViewPageSourceDialog(PageSourceViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // Stops a load still running when the dialog closes.
            Closed += (sender, e) => viewModel.Save();
        }
    }
}
