/*
 * Wraps one IssueRecord for the issues panel, pairing it with a style and with a localized title
 * and description that are looked up from resources by the record's Error value. Changes to Count
 * are reported back to the owner through the callback given at construction.
 */
using System;
using System.Windows;
using Scanning;
using VelneRio.Properties;

namespace VelneRio.ViewModels.Windows.IssuesPanel
{
    internal sealed class IssueItem : ObservableViewModel
    {
        private readonly Action<IssueItem> _countChangedCallback;
        private int _count;
        private string _text;
        private string _info;

        public IssueRecord ErrorInfo { get; private set; }
        public Style Style { get; private set; }

        public IssueItem(IssueRecord errorInfo, Style style, Action<IssueItem> countChangedCallback)
        {
            ErrorInfo = errorInfo;
            Style = style;
            _countChangedCallback = countChangedCallback;
            ApplyText();
        }

        public void ApplyText()
        {
            // Both keys derive from Error. For an Error that formats as Foo, Text reads
            // SEOIssuesPanel_ErrorFoo and Info reads SEOIssuesPanel_ErrorFoo_Info.
            var resourceName = "SEOIssuesPanel_Error{0}".FormatString(ErrorInfo.Error);
            Text = Resources.ResourceManager.GetStringOrDefault(resourceName);
            Info = Resources.ResourceManager.GetStringOrDefault(resourceName + "_Info");
        }

        public int Count
        {
            get { return _count; }
            // The callback ignores the value that SetProperty passes it and hands over this item,
            // so the owner reads the new Count from the item itself.
            set { SetProperty(ref _count, value, "Count", _ => this._countChangedCallback(this)); }
        }

        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        public string Info
        {
            get { return _info; }
            set { SetProperty(ref _info, value); }
        }

        public bool AddedInIssues { get; set; }
    }
}
