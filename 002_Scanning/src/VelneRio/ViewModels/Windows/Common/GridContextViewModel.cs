/*
 * Builds the right-click command set for a grid of scan results. Each command opens either a
 * dialog for one row or a summary dialog for several rows. The owning grid view model supplies the
 * full result list, its Tab and its own WorkTask, while this class's WorkTask holds the current
 * selection. Setting that selection runs UpdateSettings, which derives the single-row and group
 * flags that every execute and can-execute method reads. Initialize must run before the commands
 * are bound, because it creates them, and only for the parameters in the given filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VelneRio.Models.Types;
using VelneRio.Models.Utils;
using VelneRio.Views.Dialogs;
using Scanning;

namespace VelneRio.ViewModels.Windows.Common
{
    /// <summary>
    /// Commands come in pairs: the per-row command acts on the current selection, and the summary
    /// command acts on the whole result list held by the grid view model.
    /// </summary>
    internal sealed class GridContextViewModel : DialogViewModel2
    {
        #region Properties, indexers

        /// <summary>
        /// Source of CurrentResults, Tab and WorkTask. It is read on each call rather than cached,
        /// so summaries reflect the grid at the moment a command runs.
        /// </summary>
        private readonly ScanDataGridsMainViewModel _dataGrids;

        /// <summary>
        /// Command properties start null and are only assigned in Initialize. A command whose
        /// parameter is absent from the filter stays null, so a binding to it has nothing to
        /// execute.
        /// </summary>
        public ICommand OpenInBrowserCommand { get; private set; }

        public ICommand ViewSourcePageCommand { get; private set; }

        public ICommand IssuesCommand { get; private set; }

        public ICommand CanonicalChainsCommand { get; private set; }

        public ICommand RedirectsCommand { get; private set; }

        public ICommand IncomingLinksCommand { get; private set; }

        public ICommand OutgoingLinksCommand { get; private set; }

        public ICommand InternalLinksCommand { get; private set; }

        public ICommand ExternalLinksCommand { get; private set; }

        public ICommand ImagesCommand { get; private set; }

        public ICommand H1Command { get; private set; }

        public ICommand H2Command { get; private set; }

        public ICommand H3Command { get; private set; }

        public ICommand H4Command { get; private set; }

        public ICommand H5Command { get; private set; }

        public ICommand H6Command { get; private set; }

        public ICommand IssuesSummaryCommand { get; private set; }

        public ICommand CanonicalChainsSummaryCommand { get; private set; }

        public ICommand RedirectsSummaryCommand { get; private set; }

        public ICommand IncomingLinksSummaryCommand { get; private set; }

        public ICommand OutgoingLinksSummaryCommand { get; private set; }

        public ICommand InternalLinksSummaryCommand { get; private set; }

        public ICommand ExternalLinksSummaryCommand { get; private set; }

        public ICommand ImagesSummaryCommand { get; private set; }

        public ICommand H1SummaryCommand { get; private set; }

        public ICommand H2SummaryCommand { get; private set; }

        public ICommand H3SummaryCommand { get; private set; }

        public ICommand H4SummaryCommand { get; private set; }

        public ICommand H5SummaryCommand { get; private set; }

        public ICommand H6SummaryCommand { get; private set; }

        /// <summary>
        /// Set to true in Initialize when the matching heading level is in the filter, and nothing
        /// in this class sets them back to false. There is no HasH1 flag, so the H1 commands depend
        /// only on whether H1Command is null.
        /// </summary>
        public bool HasH2 { get; private set; }

        public bool HasH3 { get; private set; }

        public bool HasH4 { get; private set; }

        public bool HasH5 { get; private set; }

        public bool HasH6 { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the grid view model; no command exists until Initialize runs.
        /// </summary>
        public GridContextViewModel(ScanDataGridsMainViewModel dataGrids)
        {
            _dataGrids = dataGrids;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The four commands before the first check are created for any filter. Every other pair is
        /// created only when its ParameterType appears in parametersState.Parameters. For example,
        /// a filter holding H1 and Images yields H1Command, H1SummaryCommand, ImagesCommand and
        /// ImagesSummaryCommand, and leaves the other optional commands null.
        /// </summary>
        public void Initialize(ParameterFilter parametersState)
        {
            var parameters = parametersState.Parameters;

            // Each RelayCommand pairs an execute method with a can-execute method defined below,
            // and the can-execute side reads the selection flags kept by UpdateSettings.
            OpenInBrowserCommand = new RelayCommand(OpenInBrowser, CanOpenInBrowser);

            ViewSourcePageCommand = new RelayCommand(ViewSourcePage, CanViewSourcePage);

            IssuesCommand = new RelayCommand(Issues, CanIssues);

            IssuesSummaryCommand = new RelayCommand(IssuesSummary, CanIssuesSummary);

            // Canonical chains and redirects get both of their commands or neither, and the same
            // holds for every pair below.
            if (parameters.Contains(ParameterType.CanonicalChains))
            {
                CanonicalChainsCommand = new RelayCommand(CanonicalChains, CanCanonicalChains);
                CanonicalChainsSummaryCommand = new RelayCommand(CanonicalChainsSummary, CanCanonicalChainsSummary);
            }
            if (parameters.Contains(ParameterType.Redirects))
            {
                RedirectsCommand = new RelayCommand(Redirects, CanShowRedirects);
                RedirectsSummaryCommand = new RelayCommand(RedirectsSummary, CanRedirectsSummary);
            }

            if (parameters.Contains(ParameterType.H1))
            {
                H1Command = new RelayCommand(H1, CanH1);
                H1SummaryCommand = new RelayCommand(H1Summary, CanH1Summary);
            }

            // Only the H2 to H6 levels also raise a Has flag alongside their commands.
            if (parameters.Contains(ParameterType.H2))
            {
                HasH2 = true;
                H2Command = new RelayCommand(H2, CanH2);
                H2SummaryCommand = new RelayCommand(H2Summary, CanH2Summary);
            }

            if (parameters.Contains(ParameterType.H3))
            {
                HasH3 = true;
                H3Command = new RelayCommand(H3, CanH3);
                H3SummaryCommand = new RelayCommand(H3Summary, CanH3Summary);
            }

            if (parameters.Contains(ParameterType.H4))
            {
                HasH4 = true;
                H4Command = new RelayCommand(H4, CanH4);
                H4SummaryCommand = new RelayCommand(H4Summary, CanH4Summary);
            }

            if (parameters.Contains(ParameterType.H5))
            {
                HasH5 = true;
                H5Command = new RelayCommand(H5, CanH5);
                H5SummaryCommand = new RelayCommand(H5Summary, CanH5Summary);
            }

            if (parameters.Contains(ParameterType.H6))
            {
                HasH6 = true;
                H6Command = new RelayCommand(H6, CanH6);
                H6SummaryCommand = new RelayCommand(H6Summary, CanH6Summary);
            }

            if (parameters.Contains(ParameterType.IncomingLinks))
            {
                IncomingLinksCommand = new RelayCommand(IncomingLinks, CanIncomingLinks);
                IncomingLinksSummaryCommand = new RelayCommand(IncomingLinksSummary, CanIncomingLinksSummary);
            }

            if (parameters.Contains(ParameterType.OutgoingLinks))
            {
                OutgoingLinksCommand = new RelayCommand(OutgoingLinks, CanOutgoingLinks);
                OutgoingLinksSummaryCommand = new RelayCommand(OutgoingLinksSummary, CanOutgoingLinksSummary);
            }

            if (parameters.Contains(ParameterType.InternalLinks))
            {
                InternalLinksCommand = new RelayCommand(InternalLinks, CanInternalLinks);
                InternalLinksSummaryCommand = new RelayCommand(InternalLinksSummary, CanInternalLinksSummary);
            }

            if (parameters.Contains(ParameterType.ExternalLinks))
            {
                ExternalLinksCommand = new RelayCommand(ExternalLinks, CanExternalLinks);
                ExternalLinksSummaryCommand = new RelayCommand(ExternalLinksSummary, CanExternalLinksSummary);
            }

            if (parameters.Contains(ParameterType.Images))
            {
                ImagesCommand = new RelayCommand(Images, CanImages);
                ImagesSummaryCommand = new RelayCommand(ImagesSummary, CanImagesSummary);
            }
        }

        /// <summary>
        /// Acts only on a single selected row. With a group or nothing selected the command does
        /// nothing, matching CanOpenInBrowser.
        /// </summary>
        private void OpenInBrowser(object parameter)
        {
            if (_oneSelected)
            {
                GoUrl(_singleRow.Url);
            }
        }

        /// <summary>
        /// Opens the page-source dialog for the one selected row's URL, guarded the same way as
        /// OpenInBrowser.
        /// </summary>
        private void ViewSourcePage(object parameter)
        {
            if (_oneSelected)
                OpenViewPageSourceDialog(_singleRow.Url);
        }

        /// <summary>
        /// Public, so callers can open a links dialog for one record directly. Only the five
        /// link-like types are handled, and any other type falls through the switch without showing
        /// anything; Images uses the same dialog as the four link kinds.
        /// </summary>
        public void ShowLinksDialog(LinkRecord model, ParameterType type)
        {
            switch (type)
            {
                case ParameterType.OutgoingLinks:
                case ParameterType.InternalLinks:
                case ParameterType.ExternalLinks:
                case ParameterType.IncomingLinks:
                case ParameterType.Images:
                    // A new view model is resolved on each call and initialized with the type, so
                    // one dialog class shows whichever link kind was asked for.
                    var linksViewModel = ServiceLocator.Resolve<LinksViewModel>();
                    linksViewModel.Initialize(type, model);
                    ShowDialog(new LinksDialog(linksViewModel), false);
                    break;
            }
        }

        /// <summary>
        /// Handles H1 to H6 with one dialog and view model, with the level passed through type; any
        /// other type is ignored.
        /// </summary>
        public void ShowHeadersDialog(LinkRecord model, ParameterType type)
        {
            switch (type)
            {
                case ParameterType.H1:
                case ParameterType.H2:
                case ParameterType.H3:
                case ParameterType.H4:
                case ParameterType.H5:
                case ParameterType.H6:
                    var headersViewModel = ServiceLocator.Resolve<ParameterViewModel>();
                    headersViewModel.Initialize(type, model);
                    ShowDialog(new HeadersDialog(headersViewModel), false);
                    break;
            }
        }

        /// <summary>
        /// Same shape as the dialog methods above but accepts only Redirects. The type is checked
        /// in the switch yet not passed on to Initialize.
        /// </summary>
        public void ShowRedirects(LinkRecord model, ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Redirects:
                    var redirectsViewModel = ServiceLocator.Resolve<RedirectsViewModel>();
                    redirectsViewModel.Initialize(model);
                    ShowDialog(new RedirectsDialog(redirectsViewModel), false);
                    break;
            }
        }

        /// <summary>
        /// Accepts only Issues; any other type shows nothing.
        /// </summary>
        public void ShowIssuesDialog(LinkRecord model, ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Issues:
                    var viewModel = ServiceLocator.Resolve<ScanResultsViewModel>();
                    viewModel.Initialize(model);
                    ShowDialog(new IssuesDialog(viewModel), false);
                    break;
            }
        }

        public void ShowCanonicalChainDialog(LinkRecord model, ParameterType type)
        {
            switch (type)
            {
                case ParameterType.CanonicalChains:
                    var viewModel = ServiceLocator.Resolve<CanonicalChainsViewModel>();
                    viewModel.Initialize(model);
                    ShowDialog(new CanonicalChainDialog(viewModel), false);
                    break;
            }
        }

        /// <summary>
        /// With one row selected, opens the per-row issues dialog; with several, opens the issues
        /// summary for the selection. With no selection neither flag is set and nothing happens.
        /// </summary>
        private void Issues(object parameter)
        {
            if (_oneSelected)
            {
                ShowIssuesDialog(_singleRow, ParameterType.Issues);
            }
            else if (_groupSelected)
            {
                // allSelected is true when the selection has as many rows as the current results.
                // Only counts are compared, so 40 selected of 40 results gives true and 39 of 40
                // gives false.
                ShowIssuesSummary(WorkTask, WorkTask.Count == CurrentResults().Count);
            }
        }

        /// <summary>
        /// Same dispatch as Issues: one row opens the chain dialog, and a group opens the chain
        /// summary for the selection.
        /// </summary>
        private void CanonicalChains(object parameter)
        {
            if (_oneSelected)
            {
                ShowCanonicalChainDialog(_singleRow, ParameterType.CanonicalChains);
            }
            else if (_groupSelected)
            {
                ShowCanonicalChainSummary(WorkTask, WorkTask.Count == CurrentResults().Count);
            }
        }

        private void Redirects(object parameter)
        {
            if (_oneSelected)
            {
                ShowRedirects(_singleRow, ParameterType.Redirects);
            }
            else if (_groupSelected)
            {
                ShowRedirectsSummary(WorkTask, WorkTask.Count == CurrentResults().Count);
            }
        }

        /// <summary>
        /// The five link-like execute methods differ only in the type they hand to Links.
        /// </summary>
        private void IncomingLinks(object parameter)
        {
            Links(ParameterType.IncomingLinks);
        }

        private void OutgoingLinks(object parameter)
        {
            Links(ParameterType.OutgoingLinks);
        }

        private void InternalLinks(object parameter)
        {
            Links(ParameterType.InternalLinks);
        }

        private void ExternalLinks(object parameter)
        {
            Links(ParameterType.ExternalLinks);
        }

        private void Images(object parameter)
        {
            Links(ParameterType.Images);
        }

        /// <summary>
        /// The six heading execute methods likewise only pass their level to Headers.
        /// </summary>
        private void H1(object parameter)
        {
            Headers(ParameterType.H1);
        }

        private void H2(object parameter)
        {
            Headers(ParameterType.H2);
        }

        private void H3(object parameter)
        {
            Headers(ParameterType.H3);
        }

        private void H4(object parameter)
        {
            Headers(ParameterType.H4);
        }

        private void H5(object parameter)
        {
            Headers(ParameterType.H5);
        }

        private void H6(object parameter)
        {
            Headers(ParameterType.H6);
        }

        /// <summary>
        /// Summary execute methods ignore the selection. They always pass a new copy of all current
        /// results with allSelected set to true.
        /// </summary>
        private void IssuesSummary(object parameter)
        {
            ShowIssuesSummary(CurrentResults(), true);
        }

        private void CanonicalChainsSummary(object parameter)
        {
            ShowCanonicalChainSummary(CurrentResults(), true);
        }

        private void RedirectsSummary(object parameter)
        {
            ShowRedirectsSummary(CurrentResults(), true);
        }

        private void IncomingLinksSummary(object parameter)
        {
            ShowLinksSummary(ParameterType.IncomingLinks, CurrentResults(), true);
        }

        private void OutgoingLinksSummary(object parameter)
        {
            ShowLinksSummary(ParameterType.OutgoingLinks, CurrentResults(), true);
        }

        private void InternalLinksSummary(object parameter)
        {
            ShowLinksSummary(ParameterType.InternalLinks, CurrentResults(), true);
        }

        private void ExternalLinksSummary(object parameter)
        {
            ShowLinksSummary(ParameterType.ExternalLinks, CurrentResults(), true);
        }

        private void ImagesSummary(object parameter)
        {
            ShowLinksSummary(ParameterType.Images, CurrentResults(), true);
        }

        private void H1Summary(object parameter)
        {
            ShowHeadersSummary(ParameterType.H1, CurrentResults(), true);
        }

        private void H2Summary(object parameter)
        {
            ShowHeadersSummary(ParameterType.H2, CurrentResults(), true);
        }

        private void H3Summary(object parameter)
        {
            ShowHeadersSummary(ParameterType.H3, CurrentResults(), true);
        }

        private void H4Summary(object parameter)
        {
            ShowHeadersSummary(ParameterType.H4, CurrentResults(), true);
        }

        private void H5Summary(object parameter)
        {
            ShowHeadersSummary(ParameterType.H5, CurrentResults(), true);
        }

        private void H6Summary(object parameter)
        {
            ShowHeadersSummary(ParameterType.H6, CurrentResults(), true);
        }

        /// <summary>
        /// Shared branch for the link-like types: a single row gets its detail dialog, and a group
        /// gets a summary over the selection.
        /// </summary>
        private void Links(ParameterType type)
        {
            if (_oneSelected)
            {
                ShowLinksDialog(_singleRow, type);
            }
            else if (_groupSelected)
            {
                // With a group selected, WorkTask holds at least two rows, so the empty-list check
                // in ShowLinksSummary does not stop it.
                ShowLinksSummary(type, WorkTask, WorkTask.Count == CurrentResults().Count);
            }
        }

        /// <summary>
        /// Uses two separate checks instead of else-if. Because UpdateSettings never sets both
        /// flags, at most one dialog opens.
        /// </summary>
        private void Headers(ParameterType type)
        {
            if (_oneSelected)
            {
                ShowHeadersDialog(_singleRow, type);
            }
            if (_groupSelected)
            {
                ShowHeadersSummary(type, WorkTask, WorkTask.Count == CurrentResults().Count);
            }
        }

        /// <summary>
        /// ToList builds a new list from the grid's results on each call. Callers get a snapshot
        /// they can count or pass on without sharing the grid's collection.
        /// </summary>
        private List<LinkRecord> CurrentResults()
        {
            return _dataGrids.CurrentResults.ToList();
        }

        #endregion

        #region Group settings

        /// <summary>
        /// Holds the only selected row when exactly one is selected, and null otherwise; the
        /// one-row branches read it only after checking _oneSelected.
        /// </summary>
        private LinkRecord _singleRow;

        /// <summary>
        /// True exactly when the selection has one row.
        /// </summary>
        private bool _oneSelected;

        /// <summary>
        /// True when the selection has two or more rows, and never true together with _oneSelected.
        /// </summary>
        private bool _groupSelected;

        private List<LinkRecord> _selectedRows;

        /// <summary>
        /// The current selection in the grid. Setting it goes through SetProperty with
        /// UpdateSettings as the callback, which keeps the three selection fields in step with the
        /// list.
        /// </summary>
        public List<LinkRecord> WorkTask
        {
            get { return _selectedRows; }
            set { SetProperty(ref _selectedRows, value, "SelectedRows", UpdateSettings); }
        }

        /// <summary>
        /// Clears all three fields first, so each run starts from the no-selection state and no
        /// flag from an earlier selection survives.
        /// </summary>
        private void UpdateSettings(List<LinkRecord> rows)
        {
            _oneSelected = false;
            _groupSelected = false;
            _singleRow = null;

            // A null or empty list leaves everything cleared, which disables every per-row
            // command.
            if ((ReferenceEquals(rows, null)) || (rows.Count == 0))
            {
                return;
            }

            // One row sets _oneSelected and stores that row; two or more set only _groupSelected.
            // For example, a list of 3 rows ends with _groupSelected true and _singleRow null.
            if (rows.Count == 1)
            {
                _oneSelected = true;

                _singleRow = rows[0];
                return;
            }

            _groupSelected = true;
        }

        private bool CanOpenInBrowser(object parameter)
        {
            return _oneSelected;
        }

        private bool CanViewSourcePage(object parameter)
        {
            return _oneSelected;
        }

        /// <summary>
        /// A group may always open issues, but a single row only when its Rank is above zero, so a
        /// row with Rank 0 disables the command. No selection returns false.
        /// </summary>
        private bool CanIssues(object parameter)
        {
            if (_groupSelected) return true;
            if (_oneSelected)
            {
                return _singleRow.Rank > 0;
            }
            return false;
        }

        /// <summary>
        /// Every summary can-execute method shares this rule: enabled when the grid has a non-null
        /// result list with at least one row, regardless of the selection.
        /// </summary>
        private bool CanIssuesSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        /// <summary>
        /// A single row qualifies only when its CanonicalStatus is RedirectChain. A group is always
        /// allowed, even if none of its rows has that status.
        /// </summary>
        private bool CanCanonicalChains(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.CanonicalStatus == CanonicalStatus.RedirectChain;
            }
            return _groupSelected;
        }

        private bool CanCanonicalChainsSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        /// <summary>
        /// A single row qualifies only when its status code group is 3xx, and any group is allowed.
        /// </summary>
        private bool CanShowRedirects(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.StatusCodeGroup == StatusCodeGroup.Redirection_3xx;
            }
            return _groupSelected;
        }

        private bool CanRedirectsSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        /// <summary>
        /// The same pattern covers every heading, link and image check: one row needs a positive
        /// count for that item, a group is always allowed, and no selection gives false.
        /// </summary>
        private bool CanH1(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.H1Count > 0;
            }
            return _groupSelected;
        }

        private bool CanH1Summary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanH2(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.H2Count > 0;
            }
            return _groupSelected;
        }

        private bool CanH2Summary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanH3(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.H3Count > 0;
            }
            return _groupSelected;
        }

        private bool CanH3Summary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanH4(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.H4Count > 0;
            }
            return _groupSelected;
        }

        private bool CanH4Summary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanH5(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.H5Count > 0;
            }
            return _groupSelected;
        }

        private bool CanH5Summary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanH6(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.H6Count > 0;
            }
            return _groupSelected;
        }

        private bool CanH6Summary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanIncomingLinks(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.IncomingLinksCount > 0;
            }
            return _groupSelected;
        }

        private bool CanIncomingLinksSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanOutgoingLinks(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.OutgoingLinksCount > 0;
            }
            return _groupSelected;
        }

        private bool CanOutgoingLinksSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        /// <summary>
        /// The single-row test here reads AllInternalLinksCount.
        /// </summary>
        private bool CanInternalLinks(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.AllInternalLinksCount > 0;
            }
            return _groupSelected;
        }

        private bool CanInternalLinksSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanExternalLinks(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.ExternalLinksCount > 0;
            }
            return _groupSelected;
        }

        private bool CanExternalLinksSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        private bool CanImages(object parameter)
        {
            if (_oneSelected)
            {
                return _singleRow.ImagesCount > 0;
            }
            return _groupSelected;
        }

        private bool CanImagesSummary(object parameter)
        {
            var s = _dataGrids.CurrentResults;
            if (s == null) return false;
            return s.Count > 0;
        }

        #endregion

        #region summary methodshow

        /// <summary>
        /// Each summary method returns early on a null or empty list, so no dialog opens for an
        /// empty grid or selection. Otherwise it resolves a fresh view model and passes the rows,
        /// the allSelected flag, and the grid's Tab and WorkTask.
        /// </summary>
        private void ShowLinksSummary(ParameterType type, List<LinkRecord> models, bool allSelected)
        {
            if ((models == null) || (models.Count == 0)) return;

            var viewModel = ServiceLocator.Resolve<RowExportViewModel>();
            // This WorkTask is the grid view model's property, not this class's selection property
            // of the same name.
            viewModel.Initialize(type, models, allSelected, _dataGrids.Tab, _dataGrids.WorkTask);
            ShowDialog(new LinksSummaryDialog(viewModel), false);
        }

        /// <summary>
        /// Differs from ShowLinksSummary only in the view model and dialog types; the heading level
        /// travels in type.
        /// </summary>
        private void ShowHeadersSummary(ParameterType type, List<LinkRecord> models, bool allSelected)
        {
            if ((models == null) || (models.Count == 0)) return;

            var viewModel = ServiceLocator.Resolve<ExportDialogViewModel>();
            viewModel.Initialize(type, models, allSelected, _dataGrids.Tab, _dataGrids.WorkTask);
            ShowDialog(new HeadersSummaryDialog(viewModel), false);
        }

        /// <summary>
        /// The redirects, issues and canonical chain summaries take no type, since each shows one
        /// fixed kind of data.
        /// </summary>
        private void ShowRedirectsSummary(List<LinkRecord> models, bool allSelected)
        {
            if ((models == null) || (models.Count == 0)) return;

            var viewModel = ServiceLocator.Resolve<RedirectsViewModel2>();
            viewModel.Initialize(models, allSelected, _dataGrids.Tab, _dataGrids.WorkTask);
            ShowDialog(new RedirectsSummaryDialog(viewModel), false);
        }

        private void ShowIssuesSummary(List<LinkRecord> models, bool allSelected)
        {
            if ((models == null) || (models.Count == 0)) return;

            var viewModel = ServiceLocator.Resolve<IssueTableViewModel>();
            viewModel.Initialize(models, allSelected, _dataGrids.Tab, _dataGrids.WorkTask);
            ShowDialog(new IssuesSummaryDialog(viewModel), false);
        }

        private void ShowCanonicalChainSummary(List<LinkRecord> models, bool allSelected)
        {
            if ((models == null) || (models.Count == 0)) return;

            var viewModel = ServiceLocator.Resolve<CanonicalChainsViewModel2>();
            viewModel.Initialize(models, allSelected, _dataGrids.Tab, _dataGrids.WorkTask);
            ShowDialog(new CanonicalChainSummaryDialog(viewModel), false);
        }

        #endregion
    }
}
