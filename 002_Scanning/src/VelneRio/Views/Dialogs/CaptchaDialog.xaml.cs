/*
 * Loads the dialog's markup and binds it to the given view model.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class CaptchaDialog : DialogWindow
    {
        public CaptchaDialog(ImageTextDialog viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
