using System;
using System.Windows.Input;
using System.Windows.Threading;
using VelneRio.ViewHelper;

namespace Scanning
{
    /// <summary>
    /// The short notice a window shows after a user action: it shows each alert of AlertService
    /// for a few seconds, or until closed.
    /// </summary>
    internal sealed class SuccessAlertViewModel : ObservableViewModel
    {
        private DispatcherTimer _timer;
        private string _text;
        private bool _isShown;

        public SuccessAlertViewModel()
        {
            CloseCommand = new RelayCommand(x => AlertService.Close());
            AlertService.AlertShown += Show;
            AlertService.AlertClosed += Hide;
        }

        public ICommand CloseCommand { get; private set; }

        public string Text
        {
            get { return _text; }
            private set { SetProperty(ref _text, value); }
        }

        public bool IsShown
        {
            get { return _isShown; }
            private set { SetProperty(ref _isShown, value); }
        }

        private void Show(Alert alert)
        {
            RunOnUiThread(() =>
            {
                // Each alert has its text under Alert_TextBlock_ and its name in the resources.
                Text = (string)typeof(VelneRio.Properties.Resources).GetProperty("Alert_TextBlock_" + alert).GetValue(null);
                IsShown = true;
                if (_timer == null)
                {
                    _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
                    _timer.Tick += (sender, e) => Hide();
                }
                _timer.Stop();
                _timer.Start();
            });
        }

        private void Hide()
        {
            RunOnUiThread(() =>
            {
                _timer?.Stop();
                IsShown = false;
            });
        }
    }
}
