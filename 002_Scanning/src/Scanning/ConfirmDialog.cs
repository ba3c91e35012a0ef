/*
 * View model for a yes/no confirmation: its two commands close the dialog with a true or false
 * DialogResult. Message, DontShow and IsSkipped are change-notifying properties for the view to
 * bind, and nothing in the class itself reads or writes the two flags.
 */
using System.Windows.Input;

namespace Scanning
{
    internal sealed class ConfirmDialog : DialogViewModel
    {
        private ICommand _yesCommand;
        private ICommand _nopeCommand;
        private string _message;
        private bool _dontShow;
        private bool _isSkipped;

        public ICommand YesCommand
        {
            get { return _yesCommand; }
            private set { _yesCommand = value; }
        }

        public ICommand NopeCommand
        {
            get { return _nopeCommand; }
            private set { _nopeCommand = value; }
        }

        /// <summary>
        /// The commands are built once here and their setters are private, so the view always binds
        /// to these same two instances.
        /// </summary>
        public ConfirmDialog()
        {
            YesCommand = new RelayCommand(OnYes);
            NopeCommand = new RelayCommand(OnNope);
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value, StringTable.a(2073), null); }
        }

        public bool DontShow
        {
            get { return _dontShow; }
            set { SetProperty(ref _dontShow, value, StringTable.a(1289), null); }
        }

        public bool IsSkipped
        {
            get { return _isSkipped; }
            set { SetProperty(ref _isSkipped, value, StringTable.a(1298), null); }
        }

        /// <summary>
        /// Yes and Nope differ only in the DialogResult they set, and both ignore the parameter.
        /// </summary>
        private void OnYes(object parameter)
        {
            DialogResult = true;
        }

        private void OnNope(object parameter)
        {
            DialogResult = false;
        }
    }
}
