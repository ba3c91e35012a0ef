using System;
using System.Windows;

namespace Scanning
{
    internal static class ThreadService
    {
        /// <summary>
        /// Runs the action on the interface thread, waiting for it when called from another thread.
        /// </summary>
        public static void SafeAction(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
