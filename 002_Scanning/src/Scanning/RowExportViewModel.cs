namespace Scanning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;

    using VelneRio.Components.Controls.DataGrids;
    using VelneRio.Models.Filters;
    using VelneRio.Models.Types;
    using VelneRio.Properties;
    using VelneRio.Services;
    using VelneRio.Services.Files;
    using VelneRio.ViewModels;
    using VelneRio.ViewModels.Types;

    using FontAwesome.WPF;

    internal sealed class RowExportViewModel : DialogViewModel
    {
        #region Static fields

        /// <summary>
        /// Store <see cref="FilterStateModel"/> by <see cref="ParameterType"/>.
        /// </summary>
        private static Dictionary<ParameterType, FilterStateModel> _filterStateDictionary = new Dictionary<ParameterType, FilterStateModel>();

        #endregion

        #region Fields

        /// <summary>
        /// <see cref="ILinkItemService"/>.
        /// </summary>
        private readonly ILinkItemService _itemService;

        /// <summary>
        /// <see cref="ILinkRowsUpdater"/>.
        /// </summary>
        private readonly ILinkRowsUpdater _rowService;

        /// <summary>
        /// <see cref="ILinkColumnInitializer"/>.
        /// </summary>
        private readonly ILinkColumnInitializer _dataGridService;

        /// <summary>
        /// <see cref="ILinkFilter"/>.
        /// </summary>
        private readonly ILinkFilter _filterService;

        /// <summary>
        /// <see cref="IGridExporter"/>.
        /// </summary>
        private readonly IGridExporter _exportRowsService;

        /// <summary>
        /// Action by <see cref="LinkParameterType"/>.
        /// </summary>
        private readonly Dictionary<LinkParameterType, Action<RowData>> _linkDictionary;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RowExportViewModel"/> class.
        /// </summary>
        /// <param name="itemService"><see cref="ILinkItemService"/>.</param>
        /// <param name="rowService"><see cref="ILinkRowsUpdater"/>.</param>
        /// <param name="dataGridService"><see cref="ILinkColumnInitializer"/>.</param>
        /// <param name="filterService"><see cref="ILinkFilter"/>.</param>
        /// <param name="exportRowsService"><see cref="IGridExporter"/>.</param>
        public RowExportViewModel(ILinkItemService itemService, ILinkRowsUpdater rowService, ILinkColumnInitializer dataGridService, ILinkFilter filterService, IGridExporter exportRowsService)
        {
            _itemService = itemService;
            _rowService = rowService;
            _dataGridService = dataGridService;
            _filterService = filterService;
            _exportRowsService = exportRowsService;

            FilterCommand = new RelayCommand(ApplyFilter);
            ResetCommand = new RelayCommand(Reset);
            ExportCurrentCommand = new RelayCommand(Export);

            _linkDictionary = new Dictionary<LinkParameterType, Action<RowData>>
                {
                    { LinkParameterType.URL, URL },
                    { LinkParameterType.FromURL, FromURL }
                };
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets filter <see cref="RelayCommand"/>.
        /// </summary>
        public ICommand FilterCommand { get; private set; }

        /// <summary>
        /// Gets reset <see cref="RelayCommand"/>.
        /// </summary>
        public ICommand ResetCommand { get; private set; }

        /// <summary>
        /// Gets export <see cref="RelayCommand"/>.
        /// </summary>
        public ICommand ExportCurrentCommand { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets window icon.
        /// </summary>
        public FontAwesomeIcon WindowIcon { get; private set; }

        /// <summary>
        /// Gets window name.
        /// </summary>
        public string WindowName { get; private set; }

        /// <summary>
        /// Gets table name.
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Gets type name.
        /// </summary>
        public string TypeName { get; private set; }

        /// <summary>
        /// Gets <see cref="FilterEditorViewModel"/>.
        /// </summary>
        public FilterEditorViewModel Filter { get; private set; }

        /// <summary>
        /// Gets <see cref="LinkRecord"/>.
        /// </summary>
        public List<LinkRecord> ScanRows { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize dialog. Initializes caches.
        /// </summary>
        /// <param name="parameterType"><see cref="ParameterType"/>.</param>
        /// <param name="scanRows"><see cref="LinkRecord"/>.</param>
        /// <param name="isAllRows">Limit data to only selected rows.</param>
        /// <param name="tabType">The source <see cref="TabType"/> of <see cref="LinkRecord"/>.</param>
        /// <param name="exportFiltersName">File name for export.</param>
        public void Initialize(ParameterType parameterType, List<LinkRecord> scanRows, bool isAllRows, TabType tabType, string exportFiltersName)
        {
            _parameterType = parameterType;
            ScanRows = scanRows;
            _isAllRowSelected = isAllRows;
            _tabType = tabType;
            _exportFiltersName = exportFiltersName;

            // The link columns for this parameter come first, since the item service, the filter
            // service and later the grid columns are all set up from this same set.
            _linkParameterTypes = ParameterInfo.GetLinkParameterTypes(_parameterType);
            _itemService.Initialize(_linkParameterTypes);
            _filterService.Initialize(_linkParameterTypes);
            // The handler is attached on each call to Initialize and is never detached here, so
            // calling Initialize twice on one instance raises IsFiltered twice per change.
            _filterService.IsFilteredChanged += OnIsFilteredChanged;

            // LoadType and InitFilter must run before Init, because the loading thread reads
            // Filter when a saved filtered state exists.
            LoadType();
            InitFilter();
            Init();
        }

        /// <summary>
        /// Saves data.
        /// </summary>
        public void Save()
        {
            // Aborting stops a load still running when the dialog closes, so it cannot later post
            // rows to a closed window. LoadTable swallows the resulting ThreadAbortException.
            if (_loadingThread != null)
            {
                _loadingThread.Abort();
            }

            if (Filter != null)
            {
                // The filter is stored per parameter type in a static dictionary, so the next
                // dialog for the same type, in any instance, starts with this filter and its
                // applied flag.
                _filterStateDictionary[_parameterType] = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
            }
        }

        /// <summary>
        /// Initializes DataGrid with specific properties.
        /// </summary>
        /// <param name="dataGrid">DataGrid for initialization.</param>
        public void SetDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;

            _dataGrid.LinkClick += OnSelectedCellsChanged;
            // GetColumnType is passed as a callback, so only the columns listed in _linkDictionary
            // are built as clickable link text.
            _dataGridService.InitColumns(_dataGrid, GetColumnType, _linkParameterTypes);
        }

        #endregion

        #region Properties (for MVVM)

        /// <summary>
        /// Gets or sets value indicating whether table is loading.
        /// </summary>
        public bool Loading
        {
            get
            {
                return _loading;
            }

            set
            {
                this.SetProperty(
                    ref _loading, 
                    value);
            }
        }

        /// <summary>
        /// Gets or sets rows result for bind to DataGrid.
        /// </summary>
        public List<RowData> Rows
        {
            get
            {
                return _rows;
            }

            set
            {
                this.SetProperty(
                    ref _rows,
                    value);
            }
        }

        /// <summary>
        /// Gets or sets result rows count. Display in Information panel.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return _totalCount;
            }

            set
            {
                this.SetProperty(
                    ref _totalCount,
                    value);
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether filter apply. Display in Information panel.
        /// </summary>
        public bool IsFiltered
        {
            get
            {
                return _isFiltered;
            }

            set
            {
                this.SetProperty(
                    ref _isFiltered,
                    value);
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether table has rows.
        /// </summary>
        public bool? HasResult
        {
            get
            {
                return _hasResult;
            }

            set
            {
                this.SetProperty(
                    ref _hasResult,
                    value);
            }
        }
        #endregion

        #region Fields (for MVVM)

        private bool _loading;

        private List<RowData> _rows;

        private int _totalCount;

        private bool _isFiltered;

        private bool? _hasResult;

        #endregion

        #region Fields

        /// <summary>
        /// The <see cref="ParameterType"/> of rows.
        /// </summary>
        private ParameterType _parameterType;
        
        /// <summary>
        /// Limit data to only selected rows.
        /// </summary>
        private bool _isAllRowSelected;
        
        /// <summary>
        /// The source <see cref="TabType"/> of <see cref="LinkRecord"/>.
        /// </summary>
        private TabType _tabType;

        /// <summary>
        /// All <see cref="LinkParameterType"/> in DataGrid.
        /// </summary>
        private HashSet<LinkParameterType> _linkParameterTypes;

        /// <summary>
        /// All <see cref="ItemModel"/> of table.
        /// </summary>
        private List<ItemModel> _items;

        /// <summary>
        /// <see cref="System.Threading.Thread"/> that manages building DataGrid Rows.
        /// </summary>
        private Thread _loadingThread;

        /// <summary>
        /// <see cref="BaseDataGrid"/>.
        /// </summary>
        private BaseDataGrid _dataGrid;

        /// <summary>
        /// File name for export.
        /// </summary>
        private string _exportFiltersName;

        #endregion

        #region methods link
        /// <summary>
        /// Go to URL if it is not empty.
        /// </summary>
        /// <param name="url">URL to go.</param>
        private void SafeGoUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            GoUrl(url);
        }

        /// <summary>
        /// Execute URL function.
        /// </summary>
        /// <param name="model"><see cref="RowData"/>.</param>
        private void URL(RowData model)
        {
            SafeGoUrl(model.Parameters.URL.Value);
        }

        /// <summary>
        /// Execute FromURL function
        /// </summary>
        /// <param name="model"><see cref="RowData"/>.</param>
        private void FromURL(RowData model)
        {
            SafeGoUrl(model.Parameters.FromURL.Value);
        }
        #endregion

        #region methods filter
        /// <summary>
        /// Filter <see cref="FilterEditorViewModel"/>.
        /// </summary>
        /// <param name="sender">Object where function start.</param>
        private void ApplyFilter(object sender)
        {
            // Before the background load has set _items there is nothing to filter, so the command
            // does nothing.
            if (_items == null)
            {
                return;
            }

            Rows = _filterService.Filter(_items, Filter);
        }

        /// <summary>
        /// Reset <see cref="FilterEditorViewModel"/>.
        /// </summary>
        /// <param name="sender">Object where function start.</param>
        private void Reset(object sender)
        {
            // Resetting is skipped when no filter is applied, which avoids rebuilding Rows for no
            // change.
            if (_filterService.IsFiltered == false)
            {
                return;
            }

            Rows = _filterService.Reset(_items);
        }

        /// <summary>
        /// Event handler for IsFilteredChanged event.
        /// </summary>
        /// <param name="isFiltered"><see langword="true"/> if filter applied; otherwise, <see langword="false"/>.</param>
        private void OnIsFilteredChanged(bool isFiltered)
        {
            IsFiltered = isFiltered;
        }
        #endregion

        #region methods export
        /// <summary>
        /// Export selected <see cref="ParameterType"/>.
        /// </summary>
        /// <param name="sender">Object where function start.</param>
        private void Export(object sender)
        {
            // The name is the parameter type, then the source tab between underscores only when
            // isAllRows is true, then the export filter name. For example, Images_Main_name when
            // it is true and Images_name when it is false.
            string exportFileName = string.Format(
                "{0}{1}{2}",
                _parameterType,
                _isAllRowSelected ? string.Format("_{0}_", _tabType) : "_",
                _exportFiltersName);

            _exportRowsService.Export(_dataGrid, FileFilterConstants.CsvExportFileName, exportFileName);
        }
        #endregion

        #region methods grid
        /// <summary>
        /// Handle selected cells changed.
        /// </summary>
        /// <param name="e"><see cref="GridEventArgs"/>.</param>
        private void OnSelectedCellsChanged(GridEventArgs e)
        {
            var urlModel = e.Item as RowData;
            if (urlModel != null)
            {
                // The column value is cast straight to LinkParameterType and used as a dictionary
                // key. A selected RowData cell in a column without an entry in _linkDictionary
                // throws KeyNotFoundException.
                var linkParameterType = (LinkParameterType)e.Parameter;
                _linkDictionary[linkParameterType](urlModel);
            }
        }

        /// <summary>
        /// Get <see cref="ColumnType"/> by <see cref="LinkParameterType"/>.
        /// </summary>
        /// <param name="type">The source <see cref="LinkParameterType"/>.</param>
        /// <returns>Created <see cref="ColumnType"/>.</returns>
        private ColumnType GetColumnType(LinkParameterType type)
        {
            return _linkDictionary.ContainsKey(type) ? ColumnType.LinkText : ColumnType.Text;
        }
        #endregion

        #region methods init
        /// <summary>
        /// Initializes window name.
        /// </summary>
        private void LoadType()
        {
            var resourceManager = Resources.ResourceManager;
            // The resource keys are built from the enum names. A parameter or tab value with no
            // matching key gives a null title or label, not an exception.
            WindowName = resourceManager.GetString(string.Format("Window_Title_{0}", _parameterType));
            TableName = string.Format(Resources.CommonDialogs_LabelFormat_CurrentTable, resourceManager.GetString(string.Format("WindowsLabel_{0}", _tabType)));
            TypeName = string.Format(Resources.CommonDialogs_LabelFormat_SelectionType, resourceManager.GetString((_isAllRowSelected ? "AllRows" : "Selected")));
            WindowIcon = GetWindowIcon();
        }

        /// <summary>
        /// Get <see cref="FontAwesomeIcon"/> from <see cref="ParameterType"/>.
        /// </summary>
        /// <returns><see cref="FontAwesomeIcon"/>.</returns>
        /// <exception cref="InvalidOperationException">Unknown <see cref="ParameterType"/>.</exception>
        private FontAwesomeIcon GetWindowIcon()
        {
            // Only these five parameter types are supported. Any other value makes Initialize
            // throw while it sets up the window.
            switch (_parameterType)
            {
                case ParameterType.OutgoingLinks:
                    return FontAwesomeIcon.ArrowUp;
                case ParameterType.IncomingLinks:
                    return FontAwesomeIcon.ArrowDown;
                case ParameterType.InternalLinks:
                    return FontAwesomeIcon.ArrowCircleOutlineUp;
                case ParameterType.ExternalLinks:
                    return FontAwesomeIcon.ExternalLink;
                case ParameterType.Images:
                    return FontAwesomeIcon.PictureOutline;
                default:
                    throw new InvalidOperationException(string.Format(Resources.Exceptions_UnknownParameterType, _parameterType));
            }
        }

        /// <summary>
        /// Initializes <see cref="FilterEditorViewModel"/>.
        /// </summary>
        private void InitFilter()
        {
            Filter = _filterService.GetFilterViewModel();

            var savedFilter = GetFilter();
            if (savedFilter == null)
            {
                return;
            }

            // Only the filter criteria are restored here. Whether the saved filter was applied is
            // decided later in LoadTable.
            Filter.ApplyFilterModel(savedFilter.Filter, 0);
        }

        /// <summary>
        /// Get <see cref="FilterStateModel"/> for this dialog.
        /// </summary>
        /// <returns><see cref="FilterStateModel"/> for this dialog.</returns>
        private FilterStateModel GetFilter()
        {
            // Returns null when this parameter type has not been saved yet, which callers treat as
            // no filter.
            return _filterStateDictionary.ContainsKey(_parameterType) ? _filterStateDictionary[_parameterType] : null;
        }
        #endregion

        #region methods load

        /// <summary>
        /// Starts loading.
        /// </summary>
        private void Init()
        {
            // This guard blocks a second concurrent load while one is still running, since Loading
            // is cleared only when a load finishes.
            if (_loading == true)
            {
                return;
            }

            Loading = true;

            var threadStart = new ThreadStart(LoadTable);
            // IsBackground is false, so a running load keeps the process alive until it ends or
            // Save aborts it.
            var thread = new Thread(threadStart) { IsBackground = false };
            _loadingThread = thread;
            _loadingThread.Start();
        }

        /// <summary>
        /// Load DataGrid.
        /// </summary>
        private void LoadTable()
        {
            FilterStateModel savedFilter = null;
            try
            {
                _items = _itemService.GetRowsItems(ScanRows, _parameterType);
                _rowService.RefreshRows(_items, _linkParameterTypes);
                savedFilter = GetFilter();

                // With no saved state, or a saved state that was not applied, all items are shown.
                // Otherwise the restored Filter is applied right away so the view matches the last
                // visit.
                var rows = savedFilter == null || !savedFilter.IsFiltered
                               ? _filterService.Reset(_items)
                               : _filterService.Filter(_items, Filter);

                // Bound properties are set on the UI thread because this method runs on the
                // loading thread.
                RunOnUiThread(() => 
                    {
                        TotalCount = _items.Count;
                        Rows = rows;
                        Loading = false;
                        // HasResult is false only for zero items and stays null until the first
                        // load completes, so a view can show three states.
                        HasResult = _items.Count != 0;
                    });
            }
            catch (ThreadAbortException)
            {
                // Skip aborting thread exception.
            }
            catch (OutOfMemoryException)
            {
                // On OutOfMemoryException Loading is never reset, so the dialog stays in its
                // loading state after the warning.
                ShowWarning(() => Resources.Warning_CommonDialogs_TextBlock_OutOfMemory, null, false);
            }
            finally
            {
                // Clearing the reference lets Save skip the abort once loading has finished.
                _loadingThread = null;
            }
        }
        #endregion
    }
}
