/*
 * Shows a warning dialog whose bindings read from the MessageDialog given as its data context.
 */
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class WarningMessageDialog : DialogWindow
    {
        public WarningMessageDialog(MessageDialog viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
