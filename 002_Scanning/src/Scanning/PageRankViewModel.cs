/*
 * Drives a PageRank dialog: it turns user commands into calls on the injected page-rank service
 * and mirrors the service's state into bindable properties, grid columns and alerts. The
 * constructor loads persisted settings and then takes the service's project state and calculation
 * state; AttachDataGrid must follow, because RefreshDataGrid builds columns from State.Parameters.
 * Grid selection is cached in fields, and the row commands and their enable checks read that
 * cache. Double-clicked cells and row commands both end in the per-column link actions, which open
 * a URL, a links dialog or a warning. Finishing, clearing or changing ignored URLs re-reads the
 * project state and can reset the calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;
using VelneRio.Models.Types;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Modules.PageRank;
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs.PageRank;
using VelneRio.ViewModels.Types;
using VelneRio.Views.Dialogs;
using VelneRio.Views.Dialogs.PageRank;
using VelneRio.ViewHelper;

namespace Scanning
{
    internal sealed class PageRankViewModel : DialogViewModel
    {
        private readonly IPageRankDialog _pageRankService;

        private readonly IPageRankColumnInitializer _dataGridService;
        private readonly IGridExporter _exportRowsService;

        /// <summary>
        /// Maps each clickable parameter column to its action. GetColumnType renders exactly these
        /// keys as link text, and the cell double-click handler dispatches through this map.
        /// </summary>
        private readonly Dictionary<PageRankParameterType, Action<LinkModel>> _linkDictionary;

        /// <summary>
        /// Refreshed on every selection change; null or empty means nothing is selected.
        /// </summary>
        private List<LinkModel> _selectedRows;
        private BaseDataGrid _dataGrid;

        private bool _hasSelected;
        /// <summary>
        /// Set only when exactly one row is selected, so single-row commands are off when several
        /// rows are selected.
        /// </summary>
        private LinkModel _singleRow;

        private int _iterations;
        private bool _onlyInternalLinks;
        private bool _onlyForPagesOnTab;
        private PageRankValueType _valueType;
        private List<LocalizedTabType> _tabs;
        private LocalizedTabType _selectedTab;
        private PRViewState _projectState;
        private PRServiceState _state;

        public IgnoreUrlsViewModel IgnoreURLs { get; private set; }

        public SuccessAlertViewModel SuccessAlert { get; private set;  }

        public ICommand StartCommand { get; private set; }
        public ICommand PauseCommand { get; private set; }
        public ICommand ClearResultsCommand { get; private set; }
        public ICommand OutgoingLinksCommand { get; private set; }
        public ICommand IncomingLinksCommand { get; private set; }
        public ICommand TargetLinkCommand { get; private set; }
        public ICommand IgnoreSelectedCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }
        public ICommand OpenURLInBrowserCommand { get; private set; }
        public ICommand ViewSourcePageCommand { get; private set; }
        public ICommand LearnMoreCommand { get; private set; }

        public double DampedDown { get; private set; } = 0.85d;

        public PageRankViewModel(IPageRankDialog pageRankService,
                                IPageRankColumnInitializer dataGridService,
                                IGridExporter exportRowsService,
                                IgnoreUrlsViewModel ignoreURLs,
                                SuccessAlertViewModel successAlert)
        {
            _pageRankService = pageRankService;

            StartCommand = new RelayCommand(Start);
            PauseCommand = new RelayCommand(Pause);
            ClearResultsCommand = new RelayCommand(ClearResults);
            // The two-argument commands are enabled only when their Can method returns true. Those
            // methods read the cached selection and State.
            OutgoingLinksCommand = new RelayCommand(OutgoingLinks, CanOutgoingLinks);
            IncomingLinksCommand = new RelayCommand(IncomingLinks, CanIncomingLinks);
            TargetLinkCommand = new RelayCommand(TargetLink, CanTargetLink);
            IgnoreSelectedCommand = new RelayCommand(IgnoreSelected, CanIgnoreSelected);
            ExportCommand = new RelayCommand(Export, CanExport);
            OpenURLInBrowserCommand = new RelayCommand(OpenURLInBrowser, CanOpenURLInBrowser);
            ViewSourcePageCommand = new RelayCommand(ViewSourcePage, CanViewSourcePage);
            LearnMoreCommand = new RelayCommand(LearnMore);

            _dataGridService = dataGridService;
            _exportRowsService = exportRowsService;

            // The service reports finished calculations and new result columns through these
            // events, and the dialog reacts to both for its whole lifetime.
            _pageRankService.CalculationFinished += PageRankService_CalculationFinished;
            _pageRankService.AddColumn += PageRankService_AddColumn;

            IgnoreURLs = ignoreURLs;
            // Changing the ignore list re-reads the project state, because ignored URLs can change
            // which pages are left to rank.
            IgnoreURLs.IgnoreURLsChanged += UpdateProjectState;

            SuccessAlert = successAlert;

            // Method groups here resolve to the public LinkModel overloads, not the private
            // object-taking command handlers of the same name.
            _linkDictionary = new Dictionary<PageRankParameterType, Action<LinkModel>>
            {
                { PageRankParameterType.Link, Link },
                { PageRankParameterType.OutgoingLinks, OutgoingLinks },
                { PageRankParameterType.IncomingLinks, IncomingLinks },
                { PageRankParameterType.TargetLink, TargetLink },
                { PageRankParameterType.TargetRedirect, TargetRedirect },
                { PageRankParameterType.CanonicalURL, CanonicalURL }
            };

            // Every TabType value is listed in enum order, and All is the default. Single throws
            // if the enum has no All member.
            Tabs = Enum.GetValues(typeof(TabType)).Cast<TabType>()
                                                  .OrderBy(item => item)
                                                  .Select(item => new LocalizedTabType(item))
                                                  .ToList();
            SelectedTab = Tabs.Single(item => item.Item == TabType.All);

            var iterations = RoamingSettings.PageRankIterations;
            // Stored values outside 5..50 fall back to the preset count, so a corrupt or stale
            // setting never reaches the calculation; values at the bounds are kept as they are.
            Iterations = iterations < 5 || iterations > 50 ? Presets.PageRank.PageRankIterations : iterations;
            // The setters below also write each value back to roaming settings. These assignments
            // therefore store the value just read, and the clamped iteration count is saved too.
            OnlyInternalLinks = RoamingSettings.PageRankOnlyInternalLinks;
            OnlyForPagesOnTab = RoamingSettings.PageRankOnlyForPagesOnTab;
            ValueType = RoamingSettings.PageRankValueType;

            // The project state comes first and the calculation state second. Until RefreshState
            // runs, State is null.
            UpdateProjectState();
            RefreshState();
        }

        public int Iterations
        {
            get { return _iterations; }
            set
            {
                // Each setting is written back to the roaming settings as it changes, so the choice persists
                // for the project.
                SetProperty(ref _iterations, value, nameof(Iterations), val =>
                {
                    RoamingSettings.PageRankIterations = val;
                    // Null-conditional because this setter already runs in the constructor, before
                    // RefreshState has assigned State.
                    State?.UpdateCanContinue();
                });
            }
        }
        public bool OnlyInternalLinks
        {
            get { return _onlyInternalLinks; }
            set { SetProperty(ref _onlyInternalLinks, value, nameof(OnlyInternalLinks), val => RoamingSettings.PageRankOnlyInternalLinks = val); }
        }
        public bool OnlyForPagesOnTab
        {
            get { return _onlyForPagesOnTab; }
            set { SetProperty(ref _onlyForPagesOnTab, value, nameof(OnlyForPagesOnTab), val => RoamingSettings.PageRankOnlyForPagesOnTab = val); }
        }
        public PageRankValueType ValueType
        {
            get { return _valueType; }
            set { SetProperty(ref _valueType, value, nameof(ValueType), val => RoamingSettings.PageRankValueType = val); }
        }
        public List<LocalizedTabType> Tabs
        {
            get { return _tabs; }
            set { SetProperty(ref _tabs, value, nameof(Tabs), null); }
        }
        public LocalizedTabType SelectedTab
        {
            get { return _selectedTab; }
            set { SetProperty(ref _selectedTab, value, nameof(SelectedTab), null); }
        }
        public PRViewState ProjectState
        {
            get { return _projectState; }
            set { SetProperty(ref _projectState, value, nameof(ProjectState), null); }
        }
        public PRServiceState State
        {
            get { return _state; }
            set { SetProperty(ref _state, value, nameof(State), null); }
        }
        public void AttachDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            _dataGrid.CellDoubleClick += _dataGrid_GridCellDoubleClickEvent;
            DataGridControl.SetSelectedItemsBindingPathEvent(_dataGrid, DataGrid_SelectionChanged);

            RefreshDataGrid();
        }
        public void Save()
        {
            _pageRankService.Save();
        }

        #region Service Methods
        private void Start(object obj)
        {
            // The target tab is fixed only while there are no results, so starting again with
            // results present keeps the tab those results came from.
            if (!State.HasResults)
                State.SetTargetTab(SelectedTab.Item);

            _pageRankService.Start();
        }
        private void Pause(object obj)
        {
            _pageRankService.Pause();
        }
        private void ClearResults(object obj)
        {
            // The project state is re-read before the reset, so the view shows the current project
            // status next to an empty calculation.
            UpdateProjectState();
            ResetCalculation();
        }

        private void IgnoreSelected(object obj)
        {
            if (_selectedRows == null)
                return;

            // Takes the link value of every selected row, not just a single one, and hands the
            // whole list to the ignore-URL model. That model's change event then triggers
            // UpdateProjectState.
            var urls = _selectedRows.Select(item => (object)item.Parameters.Link.Value)
                                    .Cast<string>()
                                    .ToList();
            IgnoreURLs.SetIgnoreUrls(urls);
        }

        private void Export(object obj)
        {
            if (!State.HasResults)
                return;

            // Exports the rows of the attached grid. The PageRank parameter type name is passed as
            // the third argument.
            _exportRowsService.Export(_dataGrid, Resources.TitleWindow_Export, ParameterType.PageRank.ToString());
        }
        
        private void OpenURLInBrowser(object obj)
        {
            if (_singleRow == null)
                return;

            GoUrl(_singleRow.Parameters.Link.Value);
        }

        private void ViewSourcePage(object obj)
        {
            if (_singleRow == null)
                return;

            OpenViewPageSourceDialog(_singleRow.Parameters.Link.Value);
        }
        #endregion

        #region Events
        private void PageRankService_CalculationFinished()
        {
            // A finished run with no results re-checks why nothing was ranked. RefreshProjectState
            // is marshalled to the UI thread because it sets bound messages and rebuilds the grid.
            if (State.IsFinished)
            {
                if (!State.HasResults)
                    RunOnUiThread(RefreshProjectState);
            }

            // The alert and the footer update run on every finish notification, whether or not
            // there are results.
            AlertService.RaiseAlertShown(Alert.PageRankCalculationFinished);
            State.UpdateLinksFooter();
        }
        private void PageRankService_AddColumn(PageRankParameterType param)
        {
            // GetColumnType is passed along so that new columns get the same text or link
            // rendering as the initial ones.
            _dataGridService.AddColumn(GetColumnType, param);
        }

        #endregion

        private void ResetCalculation()
        {
            // Starts a new calculation in the service first, then takes its new State and rebuilds
            // the columns from that State's parameters.
            _pageRankService.New();
            RefreshState();
            RefreshDataGrid();
        }
        private void UpdateProjectState() { ProjectState = _pageRankService.GetProjectState(); }
        private void RefreshState()
        {
            // Replaces the whole state object, so bindings and the Can checks see the service's
            // current instance.
            State = _pageRankService.State;
        }
        private void RefreshDataGrid()
        {
            // Requires AttachDataGrid to have run, since _dataGrid is used here.
            _dataGridService.InitDataGrid(_dataGrid, GetColumnType, State.Parameters);
        }

        private void DataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            _singleRow = null;
            _selectedRows = _dataGrid.GetSelectedRows<LinkModel>();
            // For example, selecting three rows gives _hasSelected true and _singleRow null, so
            // only Ignore Selected stays available among the row commands.
            _hasSelected = _selectedRows != null && _selectedRows.Any();

            if (_hasSelected)
                if (_selectedRows.Count == 1)
                    _singleRow = _selectedRows[0];
        }
        private void _dataGrid_GridCellDoubleClickEvent(GridEventArgs obj)
        {
            var link = obj.Item as LinkModel;

            if (link == null)
                return;

            // The event's Parameter is cast to the column's parameter type and selects the action
            // from _linkDictionary.
            PageRankParameterType type = (PageRankParameterType)obj.Parameter;
            _linkDictionary[type](link);
        }

        private ColumnType GetColumnType(PageRankParameterType param)
        {
            // Only parameters that have a double-click action are shown as links; all others are
            // plain text.
            if (_linkDictionary.ContainsKey(param))
                return ColumnType.LinkText;

            return ColumnType.Text;
        }

        public void Link(LinkModel link)
        {
            GoUrl(link.Parameters.Link.Value);
        }
        public void OutgoingLinks(LinkModel link)
        {
            // A positive count opens the links dialog for that row. A count of zero or less shows
            // a warning instead of an empty dialog.
            if (link.Parameters.OutgoingLinks.Value > 0)
            {
                Parameters(link, PageRankParameterType.OutgoingLinks);
                return;
            }

            GoToLink(link, PageRankParameterType.OutgoingLinks);
        }
        public void IncomingLinks(LinkModel link)
        {
            if (link.Parameters.IncomingLinks.Value > 0)
            {
                Parameters(link, PageRankParameterType.IncomingLinks);
                return;
            }

            GoToLink(link, PageRankParameterType.IncomingLinks);
        }
        public void TargetLink(LinkModel link)
        {
            // Rows without a target link do nothing, which matches CanTargetLink disabling the
            // command.
            if (link.TargetLink == null)
                return;

            Parameters(link, PageRankParameterType.TargetLink);
        }
        public void TargetRedirect(LinkModel link)
        {
            SafeGoUrl(link.Parameters.TargetRedirect.Value);
        }
        public void CanonicalURL(LinkModel link)
        {
            SafeGoUrl(link.Parameters.CanonicalURL.Value);
        }

        private void SafeGoUrl(string url)
        {
            // Redirect and canonical cells may be empty, and empty or null values are skipped
            // instead of being opened.
            if (string.IsNullOrEmpty(url))
                return;

            GoUrl(url);
        }

        private void Parameters(LinkModel link, PageRankParameterType type)
        {
            // A fresh dialog model is resolved on each call and shares this view model's State and
            // ignore-URL model.
            var dialogModel = ServiceLocator.Resolve<PageRankDialogViewModel>();
            dialogModel.Initialize(link, type, State, IgnoreURLs);
            ShowDialog(new LinksPageRankDialog(dialogModel), false);
        }
        private void GoToLink(LinkModel link, PageRankParameterType type)
        {
            var messageDialog = ServiceLocator.Resolve<MessageDialog>();
            // The message shows the URL percent-decoded, so "a%20b" appears as "a b". The second
            // argument formats the type into a resource name and then looks that name up, which
            // gives a localized label per parameter type.
            messageDialog.Message = string.Format(Resources.Warning_Main_DataGridCell_TextFormat_EmptyData,
                                                  HttpUtility.UrlDecode(link.Parameters.Link.Value),
                                                  Resources.ResourceManager.GetString(string.Format(Resources.Main_DataGridCell_ToolTip_Open, type)));
            ShowDialog(new WarningMessageDialog(messageDialog), false);
        }

        /// <summary>
        /// Command handlers run the LinkModel action on the single selected row. Their Can checks
        /// keep them disabled while _singleRow is null.
        /// </summary>
        private void OutgoingLinks(object obj)
        {
            OutgoingLinks(_singleRow);
        }
        private bool CanOutgoingLinks(object obj)
        {
            return _singleRow != null && _singleRow.Parameters.OutgoingLinks.Value > 0;
        }

        private void IncomingLinks(object obj)
        {
            IncomingLinks(_singleRow);
        }
        private bool CanIncomingLinks(object obj)
        {
            return _singleRow != null && _singleRow.Parameters.IncomingLinks.Value > 0;
        }

        private void TargetLink(object obj)
        {
            TargetLink(_singleRow);
        }
        private bool CanTargetLink(object obj)
        {
            return _singleRow != null && _singleRow.TargetLink != null;
        }

        private bool CanIgnoreSelected(object obj)
        {
            // Ignoring is blocked while a calculation is running, so the ignore list does not
            // change under it.
            return _hasSelected && !State.IsWorking;
        }
        private bool CanExport(object obj)
        {
            // Export needs a stopped calculation that has results.
            return !State.IsWorking && State.HasResults;
        }
        private bool CanOpenURLInBrowser(object obj)
        {
            return _singleRow != null;
        }

        private bool CanViewSourcePage(object obj)
        {
            return _singleRow != null;
        }

        private void LearnMore(object obj)
        {
            GoUrl(Resources.URL_PageRank_LearnMore);
        }

        private void RefreshProjectState()
        {
            // The checks run in a fixed order and the first match sets the message, so "all items
            // filtered" wins over the other reasons. Only when none applies is the project state
            // re-read from the service.
            if (State.AllItemsAreFiltered)
                ProjectState.SetMessage(() => Resources.PageRank_ProjectState_TextBlock_AllItemsAreFiltered, true, false);
            else if (State.ItemsIsNotIsFiltered)
                ProjectState.SetMessage(() => Resources.PageRank_ProjectState_TextBlock_ItemsIsNotIsFiltered, true, false);
            else if (State.AllLinksAreIgnored)
                ProjectState.SetMessage(() => Resources.PageRank_ProjectState_TextBlock_AllLinksAreIgnored, true, false);
            else
                UpdateProjectState();

            // The reset runs in every branch, clearing the empty result so the next Start begins
            // fresh.
            ResetCalculation();
        }
    }
}
