using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class ScanSettingsDialog : DialogWindow
    {
        public ScanSettingsDialog(ScanSettingsDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // A password box cannot be bound, so the proxy password is copied in and out here.
            password.Password = viewModel.Proxy.Password ?? string.Empty;
            password.PasswordChanged += (sender, e) => viewModel.Proxy.Password = password.Password;
        }
    }
}
