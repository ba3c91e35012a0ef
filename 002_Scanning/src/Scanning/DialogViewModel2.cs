/*
 * Shows modal dialogs for view models from any thread. Each entry point moves its work onto the
 * application dispatcher with RunOnUiThread, builds a dialog around a model resolved from
 * ServiceLocator, and returns the dialog's result once it closes. ShowDialog is the shared step:
 * it sets the owner and taskbar flag and turns exceptions into false. The preloader dialog is kept
 * in a field so that RequestClosePreloader can end it later, for example from a background
 * callback.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VelneRio.ViewModels.Windows;
using VelneRio.Views.Dialogs;

namespace Scanning
{
    internal class DialogViewModel2 : ObservableViewModel
    {
        /// <summary>
        /// Static, so the owner window set through SetMainWindow is shared by every instance and
        /// subclass.
        /// </summary>
        private static Window mainWindow;
        /// <summary>
        /// Holds the open preloader between ShowMessage2 and ClosePreloader, and is null when no
        /// preloader is tracked.
        /// </summary>
        private DialogWindow _preloader;

        public static Window MainWindow
        {
            get { return mainWindow; }
            private set { mainWindow = value; }
        }

        public static void SetMainWindow(Window window)
        {
            MainWindow = window;
        }

        protected VelneRio.Models.Settings.RoamingSettings RoamingSettings
        {
            get { return VelneRio.Models.Settings.RoamingSettings.Get; }
        }

        protected VelneRio.Models.Settings.LocalSettings LocalSettings
        {
            get { return VelneRio.Models.Settings.LocalSettings.Get; }
        }

        /// <summary>
        /// Returns null when there is no Application.Current, because RunOnUiThread then skips the
        /// action; otherwise it blocks until the modal dialog closes.
        /// </summary>
        protected bool? ShowDialog(DialogWindow dialog, bool showInTaskbar = false)
        {
            bool? result = null;
            RunOnUiThread(() =>
            {
                // Without an owner window, the dialog is centered on the screen instead.
                if (MainWindow != null)
                    dialog.Owner = MainWindow;
                else
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                dialog.ShowInTaskbar = showInTaskbar;
                // An exception thrown while showing the dialog becomes a false result instead of
                // propagating.
                try
                {
                    result = dialog.ShowDialog();
                }
                catch (Exception)
                {
                    result = false;
                }
            });
            return result;
        }

        public bool? ShowMessage2(string message, Action loadedCallback = null, bool showInTaskbar = false)
        {
            MessageDialogViewModel model = ServiceLocator.Resolve<MessageDialogViewModel>();
            model.Message = message;
            bool? result = null;
            RunOnUiThread(() =>
            {
                // Storing the dialog lets RequestClosePreloader find and close it while this call
                // is still blocked inside ShowDialog.
                _preloader = new PreloaderDialog(model);
                // The callback runs on the thread pool after the dialog loads, so long work does
                // not freeze the dialog; it can end the dialog through RequestClosePreloader.
                if (loadedCallback != null)
                    _preloader.Loaded += (sender, e) => Task.Run(loadedCallback);

                result = ShowDialog(_preloader, showInTaskbar);
            });
            return result;
        }

        public void RequestClosePreloader()
        {
            RunOnUiThread(ClosePreloader);
        }

        public bool? ShowWarning(Func<string> message, Action loadedCallback = null, bool showInTaskbar = false)
        {
            MessageDialog model = ServiceLocator.Resolve<MessageDialog>();
            bool? result = null;
            RunOnUiThread(() =>
            {
                // The message delegate is evaluated on the UI thread, just before the dialog is
                // built.
                model.Message = message();
                WarningMessageDialog dialog = new WarningMessageDialog(model);
                if (loadedCallback != null)
                    dialog.Loaded += (sender, e) => Task.Run(loadedCallback);

                // Once loaded, the warning brings the application windows to the front through
                // RunWindowAction.
                dialog.Loaded += OnDialogLoaded;
                result = ShowDialog(dialog, showInTaskbar);
            });
            return result;
        }

        /// <summary>
        /// Shows a confirmation dialog; a cancelled, failed or unshown dialog yields false through
        /// GetValueOrDefault.
        /// </summary>
        public new bool OnPropertyChanged(string message)
        {
            ConfirmDialog model = ServiceLocator.Resolve<ConfirmDialog>();
            model.Message = message;
            bool? result = null;
            RunOnUiThread(() =>
            {
                result = ShowDialog(new VelneRio.Views.Dialogs.ConfirmDialog(model), false);
            });
            return result.GetValueOrDefault();
        }

        protected void RunDefaultAction()
        {
            RunOnUiThread(() => CommandManager.InvalidateRequerySuggested());
        }

        protected bool ConfirmWithOption(string message, ConfirmDialogType type)
        {
            // If the user earlier opted out of this confirmation type, it counts as confirmed and
            // no dialog is shown.
            if (RoamingSettings.DontShowConfirmDialog(type))
                return true;

            ConfirmDialog model = ServiceLocator.Resolve<ConfirmDialog>();
            model.Message = message;
            model.IsSkipped = true;
            bool? result = null;
            RunOnUiThread(() =>
            {
                result = ShowDialog(new VelneRio.Views.Dialogs.ConfirmDialog(model), false);
                // The "don't show" choice is stored only when the user answers yes.
                if (result == true)
                    RoamingSettings.SetConfirmDialogVisibility(type, model.DontShow);
            });
            return result.GetValueOrDefault();
        }

        protected void RunWindowAction()
        {
            RunOnUiThread(() =>
            {
                // Activates the application's main window first, then the owner window from
                // SetMainWindow when one is set.
                Application.Current.MainWindow.Activate();
                if (MainWindow != null)
                    MainWindow.Activate();
            });
        }

        protected override void GoUrl(string url)
        {
            RunOnUiThread(() =>
            {
                // Holding either Shift key opens the page source dialog instead of following the
                // link.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    OpenViewPageSourceDialog(url);
                else
                    base.GoUrl(url);
            });
        }

        protected void OpenViewPageSourceDialog(string url)
        {
            PageSourceViewModel viewModel = ServiceLocator.Resolve<PageSourceViewModel>();
            // The page starts loading in the view model before the dialog appears; ShowDialog
            // returns only after the dialog closes.
            viewModel.Start(url);
            ShowDialog(new ViewPageSourceDialog(viewModel), false);
        }

        private void ClosePreloader()
        {
            if (_preloader == null)
                return;

            // Setting DialogResult on a modally shown WPF window closes it; a result that is
            // already set is left unchanged.
            if (!_preloader.DialogResult.HasValue)
                _preloader.DialogResult = true;

            // Cleared so that a second close request does nothing.
            _preloader = null;
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            RunWindowAction();
        }
    }
}
