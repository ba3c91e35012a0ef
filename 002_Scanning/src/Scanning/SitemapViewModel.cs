/*
 * Backs a dialog that lists the current scan's sitemap entries in a grid and supports filtering,
 * grouping, export and sending the sitemap address to a set of search engines. The constructor
 * wires the services and commands, then starts LoadData. LoadData works on a background thread: it
 * copies the sitemap items, gives each child its parent's URL, copies status code and content type
 * from matching scanned pages, rebuilds rows and hands them to the UI thread. The view must call
 * InitializeDataGrid, and columns and row commands are rebuilt whenever the parameter set changes.
 * Close and Refresh both call Save, which keeps the filter in a static field and stores the search
 * engine checks in roaming settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.CSharp.RuntimeBinder;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Filters;
using VelneRio.Models.Scan;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewModels.Types;
using VelneRio.Views.Dialogs.XMLSitemap;
using Xceed.Wpf.DataGrid;

namespace Scanning
{
    /// <summary>
    /// Row and cell actions reach their targets through method and member names looked up at run
    /// time, so renaming a member of this class or of the row parameters can break them without any
    /// compile error.
    /// </summary>
    internal sealed class SitemapViewModel : DialogViewModel
    {
        /// <summary>
        /// Static, so it is shared by every instance: Save writes it and RestoreFilter reads it,
        /// which lets a newly opened dialog start with the last filter used.
        /// </summary>
        private static FilterStateModel _filterState;
        private readonly ISitemapRowsUpdater _rowService;
        private readonly ISitemapColumnInitializer _dataGridService;
        private readonly ISitemapFilter _filterService;
        private readonly IGridExporter _exportRowsService;
        private readonly IWebClient _webService;
        private readonly IRobotsTxtService _robotsService;
        /// <summary>
        /// Its keys decide which columns GetColumnType marks as links, and its values are the
        /// handlers OnCellClick runs for a click in that column.
        /// </summary>
        private readonly Dictionary<SitemapParameterType, Action<SitemapRowModel>> _linkDictionary;
        private readonly ScanModel _scanModel;
        private readonly SitemapModeModel _sitemapMode;
        /// <summary>
        /// Set by LoadData and cleared in the thread's finally block; Close aborts it if a load is
        /// still running.
        /// </summary>
        private Thread _loadingThread;
        private BaseDataGrid _dataGrid;
        private List<SitemapItemModel> _items;
        /// <summary>
        /// Starts as every enum value so the first column setup shows all of them; a load with
        /// items narrows it to the keys those items actually carry.
        /// </summary>
        private HashSet<SitemapParameterType> _parameters;
        /// <summary>
        /// Cached by UpdateCanPingSitemap and read by PingSE_CanExecute.
        /// </summary>
        private bool _canPingSitemap;
        private List<SitemapRowModel> _selectedRows;
        private bool _hasSelected;
        private SitemapRowModel _singleRow;
        private FilterEditorViewModel _filter;
        private bool _loading;
        private List<SitemapRowModel> _rows;
        private int _totalCount;
        private bool _isFiltered;
        /// <summary>
        /// Stays null until the first load finishes, then becomes true or false depending on the
        /// item count.
        /// </summary>
        private bool? _hasResult;
        private bool _openXMLWindowWhenAddedAllURLs;
        private bool _needRefresh;
        private bool _isSendingSitemap;
        /// <summary>
        /// Tri-state: null means the engines' check states differ from one another.
        /// </summary>
        private bool? _selectAllSearchEngine;
        private ICommand _openURLInBrowserCommand;
        private ICommand _viewSourcePageCommand;
        private ICommand _viewSourceParentPageCommand;
        private ICommand _schemaValidationCommand;

        public SitemapIssuesViewModel IssuesPanel { get; private set; }
        public List<CrawlCheckState> PingSEModels { get; private set; }
        public ICommand FilterCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        public ICommand ExportCurrentCommand { get; private set; }
        public ICommand PingSECommand { get; private set; }

        public SitemapViewModel(
            IScanModelHolder scanModelHolder,
            ISitemapRowsUpdater rowService,
            ISitemapColumnInitializer dataGridService,
            ISitemapFilter filterService,
            IGridExporter exportService,
            IWebClient webService,
            IRobotsTxtService robotsService,
            SitemapIssuesViewModel issuesPanel)
        {
            _rowService = rowService;
            _dataGridService = dataGridService;
            _filterService = filterService;
            _exportRowsService = exportService;
            _webService = webService;
            _robotsService = robotsService;
            IssuesPanel = issuesPanel;
            // The web client is initialized once here, before PingSE_Executed can send any request
            // through it.
            _webService.Initialize(null);

            _linkDictionary = new Dictionary<SitemapParameterType, Action<SitemapRowModel>>
            {
                { SitemapParameterType.URL, URL },
                { SitemapParameterType.SeedURL, SeedURL },
                { SitemapParameterType.SchemaValidation, SchemaValidation },
                { SitemapParameterType.RedirectFromURL, RedirectFromURL },
                { SitemapParameterType.ParentURL, ParentURL }
            };

            #region Commands
            FilterCommand = new RelayCommand(Filter_Executed);
            ResetCommand = new RelayCommand(Reset_Executed);
            RefreshCommand = new RelayCommand(Refresh_Executed, Refresh_CanExecute);
            ExportCurrentCommand = new RelayCommand(ExportCurrent_Executed);
            PingSECommand = new RelayCommand(PingSE_Executed, PingSE_CanExecute);
            #endregion

            // The setter's callback writes the value back to roaming settings, so this assignment
            // stores the value it has just read.
            OpenXMLWindowWhenAddedAllURLs = RoamingSettings.OpenXMLWindowWhenAddedAllURLs;

            _scanModel = scanModelHolder.GetScanModel();
            _sitemapMode = _scanModel?.SitemapMode;
            _parameters = new HashSet<SitemapParameterType>(Enum.GetValues(typeof(SitemapParameterType)).Cast<SitemapParameterType>().ToList());

            // At this point the filter service gets the full parameter set, and
            // InitializeFilterService re-initializes it after a load narrows that set.
            _filterService.Initialize(_parameters, _sitemapMode);
            _filterService.IsFilteredChanged += OnIsFilterChanged;
            Filter = _filterService.GetFilterViewModel();
            IssuesPanel.Initialize();
            IssuesPanel.FilterChanged += OnIssueFilterSelected;
            // The engines are built before the load starts so that PingSEModels exists before any
            // command or select-all logic reads it.
            InitializeSearchEngines();
            LoadData();
        }

        /// <summary>
        /// Columns are built from whatever _parameters holds at this moment;
        /// InitializeFilterService rebuilds them after a load that found items.
        /// </summary>
        public void InitializeDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            _dataGrid.SelectionChanged += SelectionChanged;
            _dataGrid.LinkClick += OnCellClick;
            _dataGridService.InitColumns(_dataGrid, GetColumnType, _parameters);
            InitializeRowCommands();
        }

        public FilterEditorViewModel Filter
        {
            get => _filter;
            // SetProperty raises a change under a name taken from the string table; its last
            // argument is an optional callback that receives the new value.
            set => SetProperty(ref _filter, value, StringTable.Get(1106), null);
        }

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value, StringTable.Get(1519), null);
        }

        public List<SitemapRowModel> Rows
        {
            get => _rows;
            set => SetProperty(ref _rows, value, StringTable.Get(1527), null);
        }

        public int TotalCount
        {
            get => _totalCount;
            set => SetProperty(ref _totalCount, value, StringTable.Get(1532), null);
        }

        public bool IsFiltered
        {
            get => _isFiltered;
            set => SetProperty(ref _isFiltered, value, StringTable.Get(3630), null);
        }

        public bool? HasResult
        {
            get => _hasResult;
            set => SetProperty(ref _hasResult, value, StringTable.Get(1390), null);
        }

        public bool OpenXMLWindowWhenAddedAllURLs
        {
            get => _openXMLWindowWhenAddedAllURLs;
            set => SetProperty(ref _openXMLWindowWhenAddedAllURLs, value, StringTable.Get(33), OnOpenXMLWindowWhenAddedAllURLs);
        }

        public bool NeedRefresh
        {
            get => _needRefresh;
            set => SetProperty(ref _needRefresh, value, StringTable.Get(7), null);
        }

        public bool IsSendingSitemap
        {
            get => _isSendingSitemap;
            set => SetProperty(ref _isSendingSitemap, value, StringTable.Get(11), null);
        }

        public bool? SelectAllSearchEngine
        {
            get => _selectAllSearchEngine;
            // Goes through OnSelectAllSearchEngineChecked with setSearchEngines true, so a user
            // toggle on the header is pushed down to every engine.
            set => OnSelectAllSearchEngineChecked(value, true);
        }

        /// <summary>
        /// When the value is unchanged, only the ping flag is recomputed. setSearchEngines is false
        /// when the call comes from a single engine's change, so the computed state is not pushed
        /// back down. A null (mixed) state is never pushed to the engines because of the HasValue
        /// check.
        /// </summary>
        private void OnSelectAllSearchEngineChecked(bool? isChecked, bool setSearchEngines)
        {
            if (isChecked == _selectAllSearchEngine)
            {
                UpdateCanPingSitemap();
                return;
            }

            SetProperty(ref _selectAllSearchEngine, isChecked, StringTable.Get(996), null);

            if (setSearchEngines && PingSEModels != null && _selectAllSearchEngine.HasValue)
                PingSEModels.ForEach(UpdatePingModels);

            UpdateCanPingSitemap();
        }

        public ICommand OpenURLInBrowserCommand
        {
            get => _openURLInBrowserCommand;
            private set => SetProperty(ref _openURLInBrowserCommand, value, StringTable.Get(1010), null);
        }

        public ICommand ViewSourcePageCommand
        {
            get => _viewSourcePageCommand;
            set => SetProperty(ref _viewSourcePageCommand, value, StringTable.Get(970), null);
        }

        public ICommand ViewSourceParentPageCommand
        {
            get => _viewSourceParentPageCommand;
            set => SetProperty(ref _viewSourceParentPageCommand, value, StringTable.Get(928), null);
        }

        public ICommand SchemaValidationCommand
        {
            get => _schemaValidationCommand;
            set => SetProperty(ref _schemaValidationCommand, value, StringTable.Get(900), null);
        }

        /// <summary>
        /// Aborts any running load before saving, so a half-finished load cannot set properties
        /// after the dialog has closed.
        /// </summary>
        public void Close()
        {
            _loadingThread?.Abort();
            Save();
        }

        /// <summary>
        /// The _loading guard drops a second call while a load is running. Rows, Loading and grid
        /// grouping are reset on the caller's thread before the worker thread starts.
        /// </summary>
        private void LoadData(bool isRefresh = false)
        {
            if (_loading)
                return;

            Rows = null;
            Loading = true;
            ResetGridView();

            _loadingThread = new Thread(() =>
            {
                try
                {
                    _items = _sitemapMode?.SitemapItems?.ToList() ?? new List<SitemapItemModel>();

                    if (_items.Count > 0)
                    {
                        // Indexes the non-URL items (the sitemaps) by Id. Single requires each
                        // such Id to occur only once, and it throws otherwise.
                        var sitemaps = _items
                            .Where(item => item.Type != SitemapItemType.URL)
                            .GroupBy(item => item.Id)
                            .ToDictionary(group => group.Key, group => group.Single());

                        foreach (var item in _items)
                        {
                            // An item whose ParentId is 0 is treated as having no parent and gets
                            // no ParentURL.
                            if (item.ParentId == 0)
                                continue;

                            SitemapItemModel parent;
                            // When the parent is not among the indexed sitemaps, parent stays null
                            // and the item is left without a ParentURL.
                            sitemaps.TryGetValue(item.ParentId, out parent);

                            object parentUrl;
                            // Example: an item with ParentId 7, where sitemap 7 has URL "a", gets
                            // ParentURL "a".
                            if (parent != null && parent.Params.TryGetValue(SitemapParameterType.URL, out parentUrl))
                                item.Params[SitemapParameterType.ParentURL] = parentUrl;
                        }

                        // Must run before _parameters is recomputed so that the StatusCode and
                        // ContentType keys it adds become columns.
                        ApplyScanStatuses();

                        // Grouping and then taking the keys gives the distinct union of parameter
                        // keys across all items.
                        _parameters = new HashSet<SitemapParameterType>(_items
                            .SelectMany(item => item.Params.Keys)
                            .GroupBy(type => type)
                            .Select(group => group.Key)
                            .ToList());
                        // Filter and column setup touch the grid, so they run on the UI thread.
                        RunOnUiThread(InitializeFilterService);
                    }

                    // When there are no items, _parameters keeps its earlier value and the rows
                    // are refreshed with it.
                    _rowService.RefreshRows(_items, _parameters);
                    var rows = _items.Select(item => item.Row).ToList();

                    IssuesPanel.BuildIssues(_items, _sitemapMode);
                    RunOnUiThread(() =>
                    {
                        // On a refresh with an active filter, the filter is applied again through
                        // the UI-thread FilterRows path instead of showing every row.
                        if (isRefresh && IsFiltered)
                            Filter_Executed(null);
                        else
                            Rows = rows;

                        TotalCount = _items.Count;
                        Loading = false;
                        HasResult = _items.Count != 0;
                        // Asks for a refresh while the scan project is still incomplete, since
                        // more pages may arrive later.
                        NeedRefresh = _scanModel != null && !_scanModel.ProjectModel.IsComplete;
                    });
                }
                catch (ThreadAbortException) { }
                catch (OutOfMemoryException) { ShowWarning(() => Resources.Warning_CommonDialogs_TextBlock_OutOfMemory, null, false); }
                finally
                {
                    // Clearing the field lets Close skip the abort once the thread has ended,
                    // including after an out-of-memory warning.
                    _loadingThread = null;
                }
            }) { IsBackground = false };

            _loadingThread.Start();
        }

        private void Filter_Executed(object obj)
        {
            // Filtering needs loaded items; before the first load, _items is null.
            if (_items == null)
                return;

            ApplyFilter();
        }

        private void Reset_Executed(object obj)
        {
            // Does nothing unless a filter is active; otherwise it clears grouping and shows the
            // rows the service returns unfiltered.
            if (!_filterService.IsFiltered)
                return;

            ResetGridView();
            Rows = _filterService.Reset(_items);
        }

        private void Refresh_Executed(object obj)
        {
            // Saving first stores the current filter in _filterState, so the reload's
            // RestoreFilter applies it again.
            Save();
            LoadData(true);
        }

        private void ExportCurrent_Executed(object obj)
        {
            _exportRowsService.Export(_dataGrid, StringTable.Get(924), StringTable.Get(892));
        }

        /// <summary>
        /// Uses the URL of the first item as the sitemap address. Each checked engine that has not
        /// been sent yet is first checked against robots.txt for its user agent. Only engines whose
        /// InRobots is true get a request, built by appending the full URI to the engine's Url, and
        /// IsSended becomes true only on status 200, so successful engines are skipped on later
        /// pings.
        /// </summary>
        private async void PingSE_Executed(object obj)
        {
            if (_items == null || _items.Count == 0)
                return;

            object urlObj;
            if (!_items[0].Params.TryGetValue(SitemapParameterType.URL, out urlObj))
                return;

            var url = urlObj as string;
            if (string.IsNullOrEmpty(url))
                return;

            // A value that does not parse as a URI ends the ping quietly, without setting
            // IsSendingSitemap.
            var uri = WebHelper.ParseUriOrNull(url);
            if (uri == null)
                return;

            IsSendingSitemap = true;

            await Task.Factory.StartNew(() =>
            {
                var robots = _robotsService.GetRobots(uri);
                var searchEngineModels = PingSEModels.Where(se => se.IsChecked == true && se.IsSended != true).ToList();

                foreach (var se in searchEngineModels)
                    se.InRobots = robots?.IsPathAllowed(se.RobotsUserAgent, uri.PathAndQuery).IsAllowed;

                foreach (var se in searchEngineModels.Where(se => se.InRobots == true).ToList())
                {
                    var resultUrl = string.Concat(se.Url, uri.ToString());
                    var crawlingModel = _webService.GetCrawlingModel(new Link(resultUrl, 0), null, PageType.HTML, false);
                    se.IsSended = crawlingModel.StatusCode == 200;
                }
            });

            // Runs after the await so the ping flag and the sending state are updated on the UI
            // thread.
            RunOnUiThread(OnPingCompleted);
        }

        private void ViewSourcePage_Executed(object obj)
        {
            if (_singleRow == null)
                return;

            // Calls a method of this class chosen by a string table name, passing the row
            // parameter value found through GetParameterValue.
            InvokeOwnMethod(2599, GetParameterValue(_singleRow, 5481));
        }

        private void ViewSourceParentPage(object obj)
        {
            if (_singleRow == null)
                return;

            InvokeOwnMethod(2599, GetParameterValue(_singleRow, 832));
        }

        private void OnIssueFilterSelected(FilterModel filterModel)
        {
            // The list is filtered again only when applying the issue's filter model reports
            // success.
            if (Filter.ApplyFilterModel(filterModel, 0))
                ApplyFilter();
        }

        /// <summary>
        /// _singleRow is set only when exactly one row is selected; the row commands' CanExecute
        /// checks and handlers all depend on it.
        /// </summary>
        private void SelectionChanged(object _, Xceed.Wpf.DataGrid.DataGridSelectionChangedEventArgs obj)
        {
            _selectedRows = _dataGrid.GetSelectedRows<SitemapRowModel>();
            _hasSelected = _selectedRows != null && _selectedRows.Count > 0;
            if (_hasSelected && _selectedRows.Count == 1)
            {
                _singleRow = _selectedRows[0];
            }
            else
            {
                _singleRow = null;
            }
        }

        private void OnCellClick(GridEventArgs eventArgs)
        {
            var row = eventArgs.Item as SitemapRowModel;
            if (row == null)
                return;

            // The grid passes the clicked column's parameter type as an object; the cast and the
            // dictionary lookup expect one of the linked types.
            var parameterType = (SitemapParameterType)eventArgs.Parameter;

            Action<SitemapRowModel> action = _linkDictionary[parameterType];

            action(row);
        }

        private ColumnType GetColumnType(SitemapParameterType type)
        {
            return _linkDictionary.ContainsKey(type) ? ColumnType.LinkText : ColumnType.Text;
        }

        private void RestoreFilter()
        {
            // A new filter view model is fetched because InitializeFilterService has just
            // re-initialized the service with new parameters.
            Filter = _filterService.GetFilterViewModel();
            if (_filterState != null)
                Filter.ApplyFilterModel(_filterState.Filter, 0);
        }

        /// <summary>
        /// Builds a URL to status/content-type map from the scanned pages and copies both values
        /// onto URL-type sitemap items with the same URL. ToDictionary requires each scanned URL to
        /// be unique. Items with no URL, or with a URL that was not scanned, are left as they are,
        /// and values a scanned page lacks are stored as null.
        /// </summary>
        private void ApplyScanStatuses()
        {
            if (_items == null || _items.Count == 0)
                return;

            var statuses = _scanModel.GetItems().ToDictionary(
                scanItem => (string)scanItem.Params[ParameterType.URL],
                scanItem =>
                {
                    object statusCode;
                    object contentType;
                    scanItem.Params.TryGetValue(ParameterType.StatusCode, out statusCode);
                    scanItem.Params.TryGetValue(ParameterType.ContentType, out contentType);
                    return new { StatusCode = statusCode, ContentType = contentType };
                });

            foreach (var item in _items.Where(item => item.Type == SitemapItemType.URL).ToList())
            {
                object urlObj;
                if (!item.Params.TryGetValue(SitemapParameterType.URL, out urlObj))
                    continue;

                var url = urlObj as string;
                if (string.IsNullOrEmpty(url) || !statuses.ContainsKey(url))
                    continue;

                var status = statuses[url];
                item.Params[SitemapParameterType.StatusCode] = status.StatusCode;
                item.Params[SitemapParameterType.ContentType] = status.ContentType;
            }
        }

        private void InitializeSearchEngines()
        {
            // Three engines are listed, each built from string table entries.
            PingSEModels = new List<CrawlCheckState>
            {
                new CrawlCheckState(StringTable.Get(842), StringTable.Get(849), StringTable.Get(778)),
                new CrawlCheckState(StringTable.Get(796), StringTable.Get(793), StringTable.Get(726)),
                new CrawlCheckState(StringTable.Get(734), StringTable.Get(677), StringTable.Get(659))
            };

            foreach (var searchEngine in PingSEModels)
            {
                // The handler is attached before IsChecked is assigned, so each assignment
                // recalculates the select-all state. An engine with no saved setting defaults to
                // checked.
                searchEngine.CheckStateChanged += OnSearchEngineCheckChanged;

                bool? isEnabled;
                if (RoamingSettings.XMLSitemapSearchEngineEnabled.TryGetValue(searchEngine.RobotsUserAgent, out isEnabled))
                    searchEngine.IsChecked = isEnabled;
                else
                    searchEngine.IsChecked = true;
            }
        }

        private void InitializeRowCommands()
        {
            OpenURLInBrowserCommand = new RelayCommand(OpenURLInBrowser_Executed, CanOpenInBrowser);
            ViewSourcePageCommand = new RelayCommand(ViewSourcePage_Executed, CanViewSource);
            // The schema and parent commands exist only when the loaded items carry that
            // parameter; otherwise they are null.
            SchemaValidationCommand = _parameters.Contains(SitemapParameterType.SchemaValidation)
                ? new RelayCommand(SchemaValidation_Executed, CanSchemaValidate)
                : null;
            ViewSourceParentPageCommand = _parameters.Contains(SitemapParameterType.ParentURL)
                ? new RelayCommand(ViewSourceParentPage_Executed, CanParentOpenInBrowser)
                : null;
        }

        /// <summary>
        /// Derives the header state: if every engine has the same value, that value is used;
        /// otherwise null. Example: [true, true, false] stops at the third engine and gives null.
        /// An empty list also gives null.
        /// </summary>
        private void OnSearchEngineCheckChanged()
        {
            bool? selectAll = null;

            for (int i = 0; i < PingSEModels.Count; i++)
            {
                bool? isChecked = PingSEModels[i].IsChecked;
                if (i == 0)
                {
                    selectAll = isChecked;
                    continue;
                }

                if (selectAll != isChecked)
                {
                    selectAll = null;
                    break;
                }
            }

            OnSelectAllSearchEngineChecked(selectAll, false);
        }

        private void UpdateCanPingSitemap()
        {
            if (PingSEModels == null)
                return;

            // True when at least one engine is checked and has not been sent yet.
            _canPingSitemap = PingSEModels.Any(se => se.IsChecked == true && se.IsSended != true);
        }

        private void ApplyFilter()
        {
            // Routed to the UI thread because FilterRows sets Rows and changes grid grouping.
            RunOnUiThread(FilterRows);
        }

        /// <summary>
        /// Clears the grouping left by an earlier filter; before a grid is attached there is
        /// nothing to clear.
        /// </summary>
        private void ResetGridView()
        {
            if (_dataGrid == null)
                return;

            _dataGrid.Items.GroupDescriptions.Clear();
        }

        private void Save()
        {
            // Keeps both the filter model and the filtered flag in the static state for the next
            // dialog or reload.
            if (Filter != null)
                _filterState = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);

            if (PingSEModels != null)
            {
                // Stores each engine's check under its robots user agent, which is the key
                // InitializeSearchEngines reads back.
                foreach (var searchEngine in PingSEModels)
                    RoamingSettings.XMLSitemapSearchEngineEnabled[searchEngine.RobotsUserAgent] = searchEngine.IsChecked;
            }
        }

        /// <summary>
        /// Link handlers below share one pattern: they read a named row parameter and pass its
        /// value to a method chosen by a string table name.
        /// </summary>
        private void URL(SitemapRowModel model)
        {
            InvokeOwnMethod(1452, GetParameterValue(model, 5481));
        }

        private void SeedURL(SitemapRowModel model)
        {
            InvokeOwnMethod(1452, GetParameterValue(model, 613));
        }

        private void RedirectFromURL(SitemapRowModel model)
        {
            InvokeOwnMethod(1452, GetParameterValue(model, 621));
        }

        private void SchemaValidation(SitemapRowModel model)
        {
            // Returns without opening a dialog when the row's value equals 0; the comparison is
            // resolved at run time.
            if ((dynamic)GetParameterValue(model, 637) == 0)
                return;

            // Looks up the source item by row Id to get its schema errors; Single requires exactly
            // one match.
            var item = _items.Single(i => i.Id == model.Id);
            var validationResult = ServiceLocator.Resolve<SitemapValidationResult>();
            validationResult.Initialize(item.XmlSchemaErrors);
            ShowDialog(new SchemaErrorsXMLSitemapDialog(validationResult), false);
        }

        private void ParentURL(SitemapRowModel model)
        {
            InvokeOwnMethod(1452, GetParameterValue(model, 832));
        }

        private void SafeGoUrl(string url)
        {
            // Null or empty URLs are ignored instead of being passed to GoUrl.
            if (string.IsNullOrEmpty(url))
                return;
            GoUrl(url);
        }

        private bool Refresh_CanExecute(object arg)
        {
            return !Loading;
        }

        private bool PingSE_CanExecute(object arg)
        {
            // A null (mixed) select-all state still allows a ping; only an explicit false blocks
            // it.
            return HasResult == true && SelectAllSearchEngine != false && _canPingSitemap;
        }

        private void OnIsFilterChanged(bool isFiltered)
        {
            IsFiltered = isFiltered;
        }

        private void OnOpenXMLWindowWhenAddedAllURLs(bool arg)
        {
            RoamingSettings.OpenXMLWindowWhenAddedAllURLs = arg;
        }

        private void UpdatePingModels(CrawlCheckState model)
        {
            model.SetChecked(_selectAllSearchEngine, false);
        }

        /// <summary>
        /// The order matters: the service gets the new parameters before the filter is restored
        /// from it, and columns and commands are rebuilt for the same set.
        /// </summary>
        private void InitializeFilterService()
        {
            _filterService.Initialize(_parameters, _sitemapMode);
            RestoreFilter();
            _dataGridService.InitColumns(_dataGrid, GetColumnType, _parameters);
            InitializeRowCommands();
        }

        private void OnPingCompleted()
        {
            UpdateCanPingSitemap();
            // Runs the base default action once the requests have finished, before the sending
            // state is cleared.
            base.RunDefaultAction();
            IsSendingSitemap = false;
        }

        private void OpenURLInBrowser_Executed(object obj)
        {
            URL(_singleRow);
        }

        private bool CanOpenInBrowser(object arg)
        {
            return _singleRow != null;
        }

        private bool CanViewSource(object arg)
        {
            return _singleRow != null;
        }

        private void SchemaValidation_Executed(object obj)
        {
            SchemaValidation(_singleRow);
        }

        private bool CanSchemaValidate(object arg)
        {
            // The schema command is enabled only for a single selected row whose value is not 0.
            return _singleRow != null && (dynamic)GetParameterValue(_singleRow, 637) != 0;
        }

        private void ViewSourceParentPage_Executed(object obj)
        {
            ViewSourceParentPage(_singleRow);
        }

        private bool CanParentOpenInBrowser(object arg)
        {
            // Enabled only when a single row is selected and the string method named in the string
            // table, applied to that row's parent value, returns false.
            return _singleRow != null && !(dynamic)InvokeStringMethod(2473, GetParameterValue(_singleRow, 832));
        }

        /// <summary>
        /// Grouping is cleared first; when the filter service returns a non-empty key, the grid is
        /// then grouped by that key.
        /// </summary>
        private void FilterRows()
        {
            ResetGridView();

            string filterKey;
            Rows = _filterService.Filter(_items, Filter, out filterKey);
            if (string.IsNullOrEmpty(filterKey))
                return;

            _dataGrid.Items.GroupDescriptions.Add(new DataGridGroupDescription(filterKey));
        }

        /// <summary>
        /// A two-step run-time member read: first the row's Parameters member named by nameKey,
        /// then a fixed member of that result.
        /// </summary>
        private static object GetParameterValue(SitemapRowModel row, int nameKey)
        {
            var parameter = GetMember((object)row.Parameters, StringTable.Get(nameKey));
            return GetMember(parameter, StringTable.Get(2479));
        }

        private static object GetMember(object target, string name)
        {
            // A new call site is created on every call; binding with SitemapViewModel as context
            // decides which members are accessible.
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(
                CSharpBinderFlags.None,
                name,
                typeof(SitemapViewModel),
                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        private void InvokeOwnMethod(int nameKey, object argument)
        {
            // The receiver is passed with its compile-time type and the context is this class, so
            // the name can bind to this class's private methods; any result is discarded.
            var site = CallSite<Action<CallSite, SitemapViewModel, object>>.Create(Binder.InvokeMember(
                CSharpBinderFlags.InvokeSimpleName | CSharpBinderFlags.ResultDiscarded,
                StringTable.Get(nameKey),
                null,
                typeof(SitemapViewModel),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            site.Target(site, this, argument);
        }

        private static object InvokeStringMethod(int nameKey, object argument)
        {
            // IsStaticType makes the first argument stand for the string type itself, so a static
            // string method named by the table is bound and called.
            var site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(
                CSharpBinderFlags.None,
                StringTable.Get(nameKey),
                null,
                typeof(SitemapViewModel),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            return site.Target(site, typeof(string), argument);
        }
    }
}
