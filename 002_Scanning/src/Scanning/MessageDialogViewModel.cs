/*
 * Backs a simple message dialog: it holds a message string for display, and its Cancel command
 * closes the dialog with a false result by setting the base class's DialogResult.
 */
using System.Windows;
using System.Windows.Input;

namespace Scanning
{
    internal sealed class MessageDialogViewModel : DialogViewModel
    {
        public ICommand Cancel { get; }

        private string _message;

        public MessageDialogViewModel()
        {
            Cancel = new RelayCommand(OnCancel);
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        private void OnCancel(object parameter)
        {
            DialogResult = false;
        }
    }
}
