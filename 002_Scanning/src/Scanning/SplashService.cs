using System.Windows;
using VelneRio;

namespace Scanning
{
    internal static class SplashService
    {
        /// <summary>
        /// Hands the licensed app its main window: dialogs are owned by it from now on, and the
        /// app runs with it until it shuts down (App.Main never calls Run itself); the launcher is
        /// then told that the app closed.
        /// </summary>
        public static void Show(App app, Window window)
        {
            DialogViewModel2.SetMainWindow(window);
            app.Run(window);
            LicenseManager.ReportClosed();
        }
    }
}
