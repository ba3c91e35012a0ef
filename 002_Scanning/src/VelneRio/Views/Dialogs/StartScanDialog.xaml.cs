/*
 * Binds the view model and runs its URL lost-focus command whenever the URL box loses focus.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class StartScanDialog : DialogWindow
    {
        public StartScanDialog(StartScanViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            UrlBox.LostFocus += (sender, e) => viewModel.Scan.URLLostFocusCommand.Execute(null);
        }
    }
}
