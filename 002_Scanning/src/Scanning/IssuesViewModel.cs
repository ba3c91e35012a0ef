/*
 * Keeps an issues panel in step with a scan: it turns the chosen parameters' error records into
 * issue items, spreads them over three sorted lists and keeps each item's count current as the
 * scan model reports errors. ApplyParametersState rebuilds the lists, the error-type lookup and
 * the starting counts from the current scan model. The handlers that OnScanModelChanged attaches
 * then raise those counts through that lookup, so counting only works after ApplyParametersState
 * has run. Each item gets ShowIssue as a callback that moves it into Issues, and the copy commands
 * put tab-separated text on the clipboard.
 */
using System.Linq;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewHelper;
using VelneRio.ViewModels.Windows.IssuesPanel;

namespace Scanning
{
    sealed class IssuesViewModel : DialogViewModel2
    {
        /// <summary>
        /// Lock on adding a new Issue
        /// </summary>
        static readonly object CountLock = new object();

        /// <summary>
        /// Lock on swithing Issues List
        /// </summary>
        static readonly object SwitchListLock = new object();

        private readonly IScanModelHolder _scanBridge;
        private readonly IErrorInfoProvider _errorRelations;
        private readonly IFilterService _scanFilter;
        private readonly Dictionary<SeverityType, Style> _severityStyles;

        /// <summary>
        /// Maps error type to its item, for parameter-derived issues only; not-checked items are
        /// absent, so count updates for those types are dropped.
        /// </summary>
        private Dictionary<ErrorType, IssueItem> _issueDictionary;
        private List<IssueItem> _selectedIssues;

        /// <summary>
        /// Items start here and move to Issues via ShowIssue, so each item sits in only one of
        /// these two lists at a time.
        /// </summary>
        private ObservableCollection<IssueItem> _notExistsIssues;
        private ObservableCollection<IssueItem> _issues;
        /// <summary>
        /// Error types that none of the current parameters produce.
        /// </summary>
        private ObservableCollection<IssueItem> _notCheckedIssues;

        private int _itemsWithIssues;

        private bool _hasSelected;

        public ICommand FilterIssuesCommand { get; private set; }
        public ICommand CopyCommand { get; private set; }
        public ICommand CopyPlusCommand { get; private set; }

        public IssuesViewModel(IScanModelHolder scanBridge, IErrorInfoProvider errotRelations, IFilterService scanFilter, ICultureService cultureManager)
            : base()
        {
            _scanBridge = scanBridge;

            _errorRelations = errotRelations;

            _scanFilter = scanFilter;

            FilterIssuesCommand = new RelayCommand(FilterIssues);
            CopyCommand = new RelayCommand(Copy, IsAnySelected);
            CopyPlusCommand = new RelayCommand(CopyPlus, HasIssues);

            // Each culture change re-applies the text of every item in all three lists.
            cultureManager.CultureChanged += ApplyTexts;

            // Severities missing from this map, and Ignoring, give a null style in BuildIssueItem.
            _severityStyles = new Dictionary<SeverityType, Style>
            {
                { SeverityType.Error, (Style) Application.Current.FindResource("TextIssueSeverityErrorStyle") },
                { SeverityType.Warning, (Style) Application.Current.FindResource("TextIssueSeverityWarningStyle") },
                { SeverityType.Notice, (Style) Application.Current.FindResource("TextIssueSeverityNoticeStyle") },
                { SeverityType.Ignoring, null }
            };

            _scanBridge.ScanModelChanged += OnScanModelChanged;
        }

        public void ApplyParametersState(ParameterFilter parametersState)
        {
            RunOnUiThread(() =>
            {
                // Collects every error record of every parameter, skipping parameters with no list
                // and records whose type is ErrorType.None.
                var errors = from p in parametersState.Parameters select GetErrorsByParameter(p) into errorList where errorList != null from error in errorList where error.Error != ErrorType.None select error;
                var issues = errors.Select(BuildIssueItem).ToList();

                // Every known error type not already produced above becomes a not-checked item, so
                // the two sets never overlap.
                var notCheckedIssues = _errorRelations.GetAllErrorTypes().Except(issues.Select(i => i.ErrorInfo.Error)).Select(GetDecodedInfo).Select(BuildIssueItem).ToList();

                // Rebuilt on each call; if two records share an error type, the later item wins
                // the lookup but both stay in NotExistsIssues.
                _issueDictionary = new Dictionary<ErrorType, IssueItem>();

                foreach (var issue in issues)
                    _issueDictionary[issue.ErrorInfo.Error] = issue;

                // Issues starts empty each time; items enter it only through ShowIssue.
                Issues = UpdateIssues(new List<IssueItem>());

                NotExistsIssues = UpdateIssues(issues);
                NotCheckedIssues = UpdateIssues(notCheckedIssues);
                // Reset before the scan-model checks, so a missing or empty model leaves the count
                // at zero; with no items the method returns before counts and selection are
                // touched.
                ItemsWithIssues = 0;

                var scanModel = _scanBridge.GetScanModel();

                if (scanModel != null)
                {
                    if (scanModel.Items == null || scanModel.Items.Count == 0)
                        return;

                    ItemsWithIssues = scanModel.Items.Count(si => si.Errors.Count > 0);

                    // Counts how many items carry each error, e.g. items with {A,B} and {A} give
                    // A:2, B:1.
                    var duplicatedIssues = scanModel.Items.SelectMany(si => si.Errors).GroupBy(e => e).ToDictionary(gr => gr.Key, gr => gr.Count());

                    // For duplicate error types the count is replaced by the size of that type's
                    // list, not added to it. ToArray iterates a copy of the entries.
                    foreach (var duplicateErrors in scanModel.Duplicates.ToArray())
                        duplicatedIssues[duplicateErrors.Key] = duplicateErrors.Value.Count;

                    // Only dictionary items get counts; others keep whatever count they were built
                    // with.
                    foreach (var issue in _issueDictionary)
                    {
                        int count;
                        if (duplicatedIssues.TryGetValue(issue.Key, out count))
                            issue.Value.Count = count;
                    }
                }

                // Clears the selection, which also sets HasSelected to false.
                SetSelectedIssues(null);
            });
        }

        /// <summary>
        /// Sorts through the collection's default view, the one WPF bindings use, by Count
        /// descending then Title ascending, so the list stays ordered as counts change.
        /// </summary>
        private ObservableCollection<IssueItem> UpdateIssues(List<IssueItem> issues)
        {
            var col = new ObservableCollection<IssueItem>(issues);
            var view = (ListCollectionView) CollectionViewSource.GetDefaultView(col);
            view.SortDescriptions.Add(new SortDescription("Count", ListSortDirection.Descending));
            view.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
            return col;
        }

        private void ApplyTexts()
        {
            RunOnUiThread(() =>
            {
                if (NotExistsIssues != null)
                    foreach (var issue in NotExistsIssues)
                        issue.ApplyText();

                if (Issues != null)
                    foreach (var issue in Issues)
                        issue.ApplyText();

                if (NotCheckedIssues != null)
                    foreach (var issue in NotCheckedIssues)
                        issue.ApplyText();
            });
        }

        private void Copy(object obj)
        {
            if (!HasSelected)
                return;

            // Copies only the selection in the flat text-and-count format.
            CopyIssues(_selectedIssues, false);
            AlertService.RaiseAlertShown(Alert.IssuesSelectedCopy);
        }

        private void CopyPlus(object obj)
        {
            // Copies everything currently in Issues in the severity-grouped format; the command
            // can only run while HasIssues is true.
            CopyIssues(Issues.ToList(), true);
            AlertService.RaiseAlertShown(Alert.IssuesCopyPlus);
        }

        private void FilterIssues(object obj)
        {
            // With nothing selected this does nothing.
            if (HasSelected)
                _scanFilter.FilterIssues(_selectedIssues.Select(i => i.ErrorInfo.Error).ToList());
        }

        public void SetSelectedIssues(List<IssueItem> selectedIssues)
        {
            _selectedIssues = selectedIssues;
            HasSelected = _selectedIssues != null && _selectedIssues.Count > 0;

            // Selecting exactly one item filters at once; with several, filtering waits for
            // FilterIssuesCommand.
            if (!HasSelected || _selectedIssues.Count != 1)
                return;

            _scanFilter.FilterIssues(_selectedIssues.Select(i => i.ErrorInfo.Error).ToList());
        }

        public ObservableCollection<IssueItem> NotExistsIssues
        {
            get { return _notExistsIssues; }
            set { SetProperty(ref _notExistsIssues, value, nameof(NotExistsIssues), null); }
        }

        public ObservableCollection<IssueItem> Issues
        {
            get { return _issues; }
            set { SetProperty(ref _issues, value, nameof(Issues), null); }
        }

        public ObservableCollection<IssueItem> NotCheckedIssues
        {
            get { return _notCheckedIssues; }
            set { SetProperty(ref _notCheckedIssues, value, nameof(NotCheckedIssues), null); }
        }

        public int ItemsWithIssues
        {
            get { return _itemsWithIssues; }
            set { SetProperty(ref _itemsWithIssues, value, nameof(ItemsWithIssues), null); }
        }

        public bool HasSelected
        {
            get { return _hasSelected; }
            set { SetProperty(ref _hasSelected, value, nameof(HasSelected), null); }
        }

        /// <summary>
        /// Handles one scanned item's errors: the item adds one to ItemsWithIssues and one to each
        /// matching issue count. Example: ItemsWithIssues 3 and errors {A, C} with only A in the
        /// lookup give 4 and A.Count+1.
        /// </summary>
        private void AddNewErrors(HashSet<ErrorType> errors)
        {
            if (_issueDictionary == null)
                return;

            // The lock keeps the read-then-write of ItemsWithIssues and the count increments from
            // interleaving between concurrent calls.
            lock (CountLock)
            {
                var count = ItemsWithIssues + 1;

                ItemsWithIssues = count;

                foreach (var e in errors)
                {
                    IssueItem issue;
                    if (!_issueDictionary.TryGetValue(e, out issue))
                        continue;

                    ++issue.Count;
                }
            }
        }

        /// <summary>
        /// Sets the count outright from the duplicate total instead of adding to it, matching how
        /// ApplyParametersState treats duplicates.
        /// </summary>
        private void AddNewDuplicate(ErrorType errorType, int count)
        {
            IssueItem value;

            if (_issueDictionary == null)
                return;

            if (!_issueDictionary.TryGetValue(errorType, out value))
                return;

            value.Count = count;
        }

        private IssueItem BuildIssueItem(IssueRecord errorInfo)
        {
            Style textStyle;
            _severityStyles.TryGetValue(errorInfo.Severity, out textStyle);
            return new IssueItem(errorInfo, textStyle, ShowIssue);
        }

        private void ShowIssue(IssueItem issueItem)
        {
            // A quick check outside the lock; it is repeated inside because another call may have
            // moved the item in between.
            if (issueItem.AddedInIssues)
                return;

            lock (SwitchListLock)
            {
                // Items with a zero count stay in NotExistsIssues.
                if (issueItem.AddedInIssues || issueItem.Count == 0)
                    return;

                RunOnUiThread(() =>
                {
                    NotExistsIssues.Remove(issueItem);
                    Issues.Add(issueItem);
                });

                // Set inside the lock right after scheduling the move, so later calls return early
                // even before the UI thread has moved the item.
                issueItem.AddedInIssues = true;
            }
        }

        private void CopyIssues(List<IssueItem> issues, bool isPlus = false)
        {
            // An empty or null list leaves the clipboard unchanged.
            if (issues == null || issues.Count == 0)
                return;

            Clipboard.SetText(BuildClipboardText(issues, isPlus));
        }

        private string BuildClipboardText(List<IssueItem> issues, bool isPlus)
        {
            if (issues == null || issues.Count == 0)
                return string.Empty;

            // Higher severity enum values come first, then error types in enum order.
            issues = issues.OrderByDescending(i => i.ErrorInfo.Severity).ThenBy(i => i.ErrorInfo.Error).ToList();

            var builder = new StringBuilder();

            if (isPlus)
            {
                // Each severity becomes a header line followed by tab-indented lines of text and
                // count, with a blank line after each group.
                var issueBlocksBySeverity = issues.GroupBy(i => i.ErrorInfo.Severity).ToDictionary(gr => gr.Key, gr => gr.ToList());

                foreach (var issueBlock in issueBlocksBySeverity)
                {
                    // The severity name is looked up by resource key, e.g. Warning reads
                    // Issue_Severity_Value_Warning, and passed to the header format along with "#"
                    // and a tab.
                    builder.AppendLine(string.Format(Resources.Issues_Parameter_TextBlock_Severity, "#", Resources.ResourceManager.GetString($"Issue_Severity_Value_{issueBlock.Key}"), "\t"));

                    foreach (var issue in issueBlock.Value)
                    {
                        builder.AppendLine("\t" + issue.Text + "\t" + issue.Count);
                    }

                    // create another line after each Severity block
                    builder.AppendLine();
                }
            }
            else
            {
                foreach (var issue in issues)
                {
                    // One line per issue: its text, a tab, then its count.
                    builder.AppendLine(issue.Text + "\t" + issue.Count);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Enables CopyCommand only while something is selected.
        /// </summary>
        private bool IsAnySelected(object obj)
        {
            return HasSelected;
        }

        /// <summary>
        /// Enables CopyPlusCommand only while Issues has items.
        /// </summary>
        private bool HasIssues(object obj)
        {
            return Issues != null && Issues.Count > 0;
        }

        private List<IssueRecord> GetErrorsByParameter(ParameterType parameter)
        {
            return _errorRelations.GetErrors(parameter);
        }

        private IssueRecord GetDecodedInfo(ErrorType error)
        {
            return _errorRelations.GetInfo(error);
        }

        /// <summary>
        /// Attaches the count handlers to each new non-null scan model; a null model is ignored.
        /// </summary>
        private void OnScanModelChanged(ScanModel scanModel)
        {
            if (scanModel == null)
                return;

            scanModel.AddedErrors += AddNewErrors;

            scanModel.AddedDuplicate += AddNewDuplicate;
        }
    }
}
