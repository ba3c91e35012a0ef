/*
 * Base view model that raises PropertyChanged only for values that actually change, runs actions
 * synchronously on the WPF dispatcher, and opens http or https links through Process.Start on a
 * background task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Scanning
{
    internal class ObservableViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null, Action<T> onChanged = null)
        {
            // Equal values raise nothing. For example, setting 5 over 5 returns here, while
            // changing 5 to 6 stores 6, raises the event, then calls onChanged(6).
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;

            field = value;
            OnPropertyChanged(propertyName);
            if (onChanged != null)
                onChanged(value);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
                return;

            handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RunOnUiThread(Action action)
        {
            // With no running application the action is dropped, so callers keep their initial
            // result value.
            if (Application.Current == null)
                return;

            Application.Current.Dispatcher.Invoke(action);
        }

        protected virtual void GoUrl(string url)
        {
            // Throws for relative or malformed strings; schemes other than http and https are
            // ignored.
            Uri parsed = new Uri(url);
            if (parsed.Scheme != Uri.UriSchemeHttp && parsed.Scheme != Uri.UriSchemeHttps)
                return;

            string uri = parsed.AbsoluteUri;
            Task.Factory.StartNew<Process>(() => Process.Start(uri.Replace(StringTable.Get(3413), StringTable.Get(3415))));
        }
    }
}
