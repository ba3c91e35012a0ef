/*
 * Loads the dialog's markup and binds it to the given message view model.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class PreloaderDialog : DialogWindow
    {
        public PreloaderDialog(MessageDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
