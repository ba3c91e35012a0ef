/*
 * Builds the two issue lists for a sitemap dialog: issue types found in the current scan and those
 * not found, each item carrying a count and a severity style. Initialize makes one item per error
 * type from the provider and indexes them by type. BuildIssues then recounts errors from the files
 * and duplicate records, updates those same items in place, and swaps both collections on the UI
 * thread. The selection passed to SetSelectedIssues sets HasSelected, which gates filtering and
 * copying. Initialize must run before BuildIssues, because the lookup dictionary is created there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VelneRio.Models;
using VelneRio.Models.Filters;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using VelneRio.Properties;
using VelneRio.ViewHelper;
using VelneRio.ViewModels.Dialogs.XMLSitemap;

namespace Scanning
{
    sealed class SitemapIssuesViewModel : DialogViewModel2
    {
        private readonly ISitemapErrorInfoProvider _errorRelations;

        /// <summary>
        /// Ignoring maps to a null style, so items of that severity are shown without a style.
        /// </summary>
        private readonly Dictionary<SeverityType, Style> _severityStyles;
        /// <summary>
        /// The same item instances are reused across every BuildIssues call, so their counts are
        /// overwritten in place rather than rebuilt.
        /// </summary>
        private Dictionary<SitemapErrorType, SitemapIssueItem> _issueDictionary;
        /// <summary>
        /// Stays null until SetSelectedIssues is called.
        /// </summary>
        private List<SitemapIssueItem> _selectedIssues;
        public event Action<FilterModel> FilterChanged;

        public ICommand FilterIssuesCommand { get; private set; }
        public ICommand CopyCommand { get; private set; }
        public ICommand CopyPlusCommand { get; private set; }

        public SitemapIssuesViewModel(ISitemapErrorInfoProvider errors)
        {
            _errorRelations = errors;

            FilterIssuesCommand = new RelayCommand(FilterIssues);

            CopyPlusCommand = new RelayCommand(CopyPlus, CanCopyPlus);
            CopyCommand = new RelayCommand(Copy, CanCopy);

            var sevStyles = new Dictionary<SeverityType, Style>();
            sevStyles.Add(SeverityType.Error, (Style)Application.Current.FindResource("SmallRedText"));
            sevStyles.Add(SeverityType.Warning, (Style)Application.Current.FindResource("SmallOrangeText"));
            sevStyles.Add(SeverityType.Notice, (Style)Application.Current.FindResource("SmallYellowText"));
            sevStyles.Add(SeverityType.Ignoring, null);
            this._severityStyles = sevStyles;
        }

        public void Initialize()
        {
            // At this point every known error type counts as not existing, with its count left at
            // the item's default.
            var notExistsIssues = _errorRelations.GetAllErrorTypes().Select(this.GetInfo).Select(this.AsDisplayError).ToList();

            NotExistsIssues = ToIssuesCollection(notExistsIssues);
            // Found issues start empty and are filled only by BuildIssues.
            Issues = ToIssuesCollection(new List<SitemapIssueItem>());

            _issueDictionary = new Dictionary<SitemapErrorType, SitemapIssueItem>();
            foreach (var issue in notExistsIssues)
            {
                // The indexer overwrites rather than throws, so if the provider repeats an error
                // type, the last item for it wins.
                _issueDictionary[issue.ErrorInfo.Error] = issue;
            }
        }

        public void BuildIssues(List<SitemapItemModel> files, SitemapModeModel mode)
        {
            // On null or empty input the method returns before resetting counts, so the
            // collections from the previous build stay on screen.
            if (files == null || files.Count == 0)
            {
                return;
            }

            // Tallies each error type across all files; for example, files with errors [A, B] and
            // [A] give {A: 2, B: 1}.
            var errors = files.SelectMany(s => s.Errors).GroupBy(s => s).ToDictionary(s => s.Key, s => s.Count());
            var errorIndex = 0;
            var duplicates = mode.Duplicates.ToArray();
            KeyValuePair<SitemapErrorType, Dictionary<string, int>> duplicatesRecord;
            while (errorIndex < duplicates.Length)
            {
                duplicatesRecord = duplicates[errorIndex];
                // The count is the number of distinct duplicated strings, so {"x": 3, "y": 2} adds
                // 2. Add throws if this error type already came from the file errors.
                errors.Add(duplicatesRecord.Key, duplicatesRecord.Value.Count);
                errorIndex++;
            }

            // The reset is needed because the items are shared: without it, a type found in an
            // earlier build would keep its old count and stay in Issues.
            foreach (var item in _issueDictionary.Values)
                item.Count = 0;

            foreach (var err in errors)
            {
                SitemapIssueItem issue;
                // Error types the provider never listed have no item and are ignored.
                if (!_issueDictionary.TryGetValue(err.Key, out issue))
                    continue;

                issue.Count = err.Value;
            }

            var issues = _issueDictionary.Where(i => i.Value.Count > 0).Select(s => s.Value).ToList();
            var notExistsIssues = _issueDictionary.Where(i => i.Value.Count == 0).Select(s => s.Value).ToList();

            // Both collections are replaced rather than edited, and the new sorted views are
            // created on the UI thread that the bindings use.
            RunOnUiThread(() =>
            {
                NotExistsIssues = ToIssuesCollection(notExistsIssues);
                Issues= ToIssuesCollection(issues);
            });
        }

        #region Properties
        private ObservableCollection<SitemapIssueItem> _notExistsIssues;
		public ObservableCollection<SitemapIssueItem> NotExistsIssues
		{
			get { return _notExistsIssues; }
			set { SetProperty(ref _notExistsIssues, value, nameof(NotExistsIssues), null); }
		}

        private ObservableCollection<SitemapIssueItem> _issues;
        public ObservableCollection<SitemapIssueItem> Issues
        {
            get { return _issues; }
            set { SetProperty(ref _issues, value, nameof(Issues), null);}
        }
        private bool _hasSelected;
        public bool HasSelected
        {
            get { return _hasSelected; }
            set { SetProperty(ref _hasSelected, value, nameof(HasSelected), null); }
        }
        #endregion

        public void SetSelectedIssues(List<SitemapIssueItem> items)
        {
            _selectedIssues = items;
            // This flag also decides whether CopyCommand can execute.
            HasSelected = items != null && _selectedIssues.Count > 0;
            // Re-applies the filter as soon as the selection changes; with no selection, no event
            // is raised.
            this.FilterIssues(null);
        }

        #region Command Impementations

        private void FilterIssues(object p)
        {
            if (HasSelected)
            {
                // Only the first selected issue becomes the filter value, whatever the number of
                // selected items.
                EventInvoker.Raise(this.FilterChanged, new FilterModel
                {
                    Condition = ConditionType.Include,
                    Parameter = CommonFilterType.HasError,
                    Compare = _selectedIssues[0].ErrorInfo.Error
                });
            }
        }

        private void Copy(object p)
        {
            if (!this.HasSelected)
                return;

            this.OnCopyRequested(_selectedIssues, false);
            AlertService.RaiseAlertShown(Alert.SitemapIssuesSelectedCopy);
        }

        private void CopyPlus(object p)
        {
            // Copies every found issue grouped by severity; CanCopyPlus keeps this from running
            // while Issues is empty.
            this.OnCopyRequested(Issues.ToList(), true);
            AlertService.RaiseAlertShown(Alert.SitemapIssuesCopyPlus);
        }

        #endregion

        private SitemapIssueItem AsDisplayError(SitemapIssueRecord error)
        {
            Style severityStyle;
            // A severity missing from the map leaves the style null instead of throwing.
            _severityStyles.TryGetValue(error.Severity, out severityStyle);

            return new SitemapIssueItem(error, severityStyle);
        }

		private ObservableCollection<SitemapIssueItem> ToIssuesCollection(List<SitemapIssueItem> issues)
		{
            var collection = new ObservableCollection<SitemapIssueItem>(issues);
			// The default view is the one controls bound to this collection use, so the sort
			// below, by count descending and then text ascending, is what the lists display.
			var view = (ListCollectionView)CollectionViewSource.GetDefaultView(collection);        

			view.SortDescriptions.Add(new SortDescription("Count", ListSortDirection.Descending));
			view.SortDescriptions.Add(new SortDescription("Text", ListSortDirection.Ascending));

            return collection;
        }

        private void OnCopyRequested(List<SitemapIssueItem> items, bool bySeverity = false)
        {
            if (items == null || items.Count == 0)
                return;

            Clipboard.SetText(this.BuildCopyText(items, bySeverity));   
        }

        private string BuildCopyText(List<SitemapIssueItem> items, bool bySeverity)
        {
            if (items == null || (items.Count) <= 0)
            {
                return string.Empty;
            }

            // The order depends on the numeric values of the severity and error enums: higher
            // severity values come first, then error types in ascending order.
            items = items.OrderByDescending(t => t.ErrorInfo.Severity).ThenBy(t => t.ErrorInfo.Error).ToList();
            var stringBuilder = new StringBuilder();

            if (bySeverity)
            {
                // The groups are built from the already sorted list, and each group keeps the
                // error-type order within it.
                var dictionary = items.GroupBy(t => t.ErrorInfo.Severity).ToDictionary(t => t.Key, t => t.ToList());
                foreach (var current in dictionary)
                {
                    // The header uses a localized severity name found by key, so Warning looks up
                    // "SeverityType_Warning".
                    stringBuilder.AppendLine(string.Concat(Resources.Issues_Parameter_TextBlock_Severity, ": ", Resources.ResourceManager.GetString($"SeverityType_{current.Key}")));
                    using (var enumerator2 = current.Value.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            var current2 = enumerator2.Current;
                            // Within a severity block, each line is a tab-indented issue text, a
                            // tab, and its count.
                            stringBuilder.AppendLine(string.Concat("\t", current2.Text, "\t", current2.Count));
                        }
                    }

                    stringBuilder.AppendLine();
                }
            }
            else
            {
                using (var enumerator = items.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var current = enumerator.Current;
                        // Plain copy writes one "text<TAB>count" line per selected issue, without
                        // severity headers.
                        stringBuilder.AppendLine(string.Concat(current.Text, "\t", current.Count));
                    }
                }
            }

            return stringBuilder.ToString();
        }

        private bool CanCopy(object p)
        {
            return HasSelected;
        }

        private bool CanCopyPlus(object p)
        {
            // When Issues is null, the comparison evaluates to false, so the command stays
            // disabled before Initialize.
            return Issues?.Count() > 0;
        }

        private SitemapIssueRecord GetInfo(SitemapErrorType error)
        {
            return _errorRelations.GetInfo(error);
        }
    }
}
