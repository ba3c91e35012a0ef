/*
 * Base class for the dialog view models. It adds a notifying DialogResult and two commands that
 * both set it to false; one of them also reports the application status as Ready through
 * StatusNotifier.
 */
#region Using Directives

using System.Windows.Input;
using VelneRio.ViewHelper;

#endregion

namespace Scanning
{
    internal abstract class DialogViewModel : DialogViewModel2
    {
        private bool? _dialogResult;

        public ICommand CloseCommand { get; private set; }
        public ICommand ReadyCloseCommand { get; private set; }

        protected DialogViewModel()
        {
            CloseCommand = new RelayCommand(OnCloseCommand);
            ReadyCloseCommand = new RelayCommand(OnReadyCloseCommand);
        }

        /// <summary>
        /// Starts as null, and the commands in this class only ever assign false.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, "DialogResult", null);
            }
        }

        private void OnCloseCommand(object obj)
        {
            DialogResult = false;
        }

        private void OnReadyCloseCommand(object obj)
        {
            DialogResult = false;
            StatusNotifier.SetStatus(AppStatus.Ready);
        }
    }
}
