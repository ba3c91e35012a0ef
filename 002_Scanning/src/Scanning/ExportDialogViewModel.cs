/*
 * Loads header items for a set of scanned link records on a worker thread, filters them, shows
 * them in a data grid and exports that grid. Initialize must be called first. It stores the
 * selection context and gives the item and filter services every HeaderParameterType value. It
 * then builds the window labels, restores any filter saved for the parameter type and starts the
 * load. BindDataGrid creates the columns and hooks link clicks. Save stops a running load and
 * keeps the current filter in a static dictionary, so the next dialog for the same parameter type
 * reopens with it.
 */
namespace Scanning
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;

    using VelneRio.Components.Controls.DataGrids;
    using VelneRio.Models.Filters;
    using VelneRio.Models.Types;
    using VelneRio.Properties;
    using VelneRio.Services.Filters;
    using VelneRio.ViewModels.Types;

    #endregion

    internal sealed class ExportDialogViewModel : DialogViewModel
    {
        #region Fields

        /// <summary>
        /// Static, so filter state outlives a single dialog instance; there is one entry per
        /// ParameterType, and each Save replaces the previous entry for that type.
        /// </summary>
        private static Dictionary<ParameterType, FilterStateModel> _filterStateDictionary =
            new Dictionary<ParameterType, FilterStateModel>();

        private readonly IHeaderItemService _itemService;

        private readonly IHeaderRowsUpdater _rowService;

        private readonly IHeaderColumnInitializer _dataGridService;

        private readonly IHeaderFilter _filterService;

        private readonly IGridExporter _exportRowsService;

        /// <summary>
        /// Header columns whose cells act as links, each mapped to the action run on click;
        /// GetColumnType makes exactly these columns LinkText.
        /// </summary>
        private readonly Dictionary<HeaderParameterType, Action<ParameterBag>> _linkDictionary;

        private ParameterType _parameterType;

        private bool _isAllRowSelected;

        private TabType _tabType;

        private HashSet<HeaderParameterType> _headerParameterTypes;

        /// <summary>
        /// Full unfiltered item list set by the loader; filtering and resetting both start from it,
        /// so ApplyFilter does nothing until a load has set it.
        /// </summary>
        private List<ListItem> _items;

        /// <summary>
        /// Set while LoadWorker runs and cleared in its finally block, so Save only aborts a load
        /// that is still in progress.
        /// </summary>
        private Thread _loadingThread;

        private VelneRio.Components.Controls.DataGrids.BaseDataGrid _dataGrid;

        private string _exportFiltersName;

        private bool _loading;

        private List<ParameterBag> _rows;

        private int _totalCount;

        private bool _isFiltered;

        private bool? _hasResult;

        #endregion

        public ICommand FilterCommand { get; }

        public ICommand ResetCommand { get; }

        public ICommand ExportCurrentCommand { get; }

        public string WindowIconText { get; private set; }

        public string WindowName { get; private set; }

        public string TableName { get; private set; }

        public string TypeName { get; private set; }

        public List<LinkRecord> ScanRows { get; private set; }

        public FilterEditorViewModel Filter { get; private set; }

        public ExportDialogViewModel(
            IHeaderItemService itemService,
            IHeaderRowsUpdater rowService,
            IHeaderColumnInitializer dataGridService,
            IHeaderFilter filterService,
            IGridExporter exportRowsService)
        {
            this._itemService = itemService;
            this._rowService = rowService;
            this._dataGridService = dataGridService;
            this._filterService = filterService;
            this._exportRowsService = exportRowsService;
            this.FilterCommand = new RelayCommand(this.ApplyFilter);
            this.ResetCommand = new RelayCommand(this.Reset);
            this.ExportCurrentCommand = new RelayCommand(this.ExportCurrent);

            // Only FromURL is registered, so it is the only link column; adding an entry changes
            // both the column type and the click behaviour.
            this._linkDictionary = new Dictionary<HeaderParameterType, Action<ParameterBag>>
                                     {
                                         { HeaderParameterType.FromURL, this.FromURL },
                                     };
        }

        public void Initialize(
            ParameterType parameterType,
            List<LinkRecord> scanRows,
            bool isAllRows,
            TabType tabType,
            string exportFiltersName)
        {
            this._parameterType = parameterType;

            this.ScanRows = scanRows;
            this._isAllRowSelected = isAllRows;
            this._tabType = tabType;
            this._exportFiltersName = exportFiltersName;

            // Every enum value is taken, so the services, columns and row refresh all cover the
            // complete set of header parameters.
            this._headerParameterTypes = new HashSet<HeaderParameterType>(
                Enum.GetValues(typeof(HeaderParameterType)).Cast<HeaderParameterType>().ToList());
            this._itemService.Initialize(this._headerParameterTypes);
            this._filterService.Initialize(this._headerParameterTypes);

            // Keeps IsFiltered in step with the filter service; Save reads IsFiltered to record
            // whether the filter was active.
            this._filterService.IsFilteredChanged += this.OnFilteredChanged;
            this.SetWindowParameters();
            // Must run before Load, because the worker applies this.Filter when the saved state
            // was filtered.
            this.SaveFilterData();
            this.Load();
        }

        public void BindDataGrid(VelneRio.Components.Controls.DataGrids.BaseDataGrid dataGrid)
        {
            this._dataGrid = dataGrid;

            // GetColumnType is passed as a callback, so each column's type is decided by the link
            // dictionary.
            this._dataGridService.InitColumns(this._dataGrid, this.GetColumnType, this._headerParameterTypes);

            this._dataGrid.LinkClick += this.OnDataGridMouseLeftCellLeftButtonDown;
        }

        #region Properties

        public bool Loading
        {
            get { return this._loading; }
            set { this.SetProperty(ref this._loading, value, StringTable.Get(1519), null); }
        }

        public List<ParameterBag> Rows
        {
            get { return this._rows; }
            set { this.SetProperty(ref this._rows, value, StringTable.Get(1527), null); }
        }

        public int TotalCount
        {
            get { return this._totalCount; }
            set { this.SetProperty(ref this._totalCount, value, StringTable.Get(1532), null); }
        }

        public bool IsFiltered
        {
            get { return this._isFiltered; }
            set { this.SetProperty(ref this._isFiltered, value, StringTable.Get(3630), null); }
        }

        public bool? HasResult
        {
            get { return this._hasResult; }
            set { this.SetProperty(ref this._hasResult, value, StringTable.Get(1390), null); }
        }

        #endregion

        public void Save()
        {
            // Stops a running worker so it cannot publish rows after the dialog is saved;
            // LoadWorker swallows the resulting ThreadAbortException.
            if (this._loadingThread != null) this._loadingThread.Abort();

            if (this.Filter != null)
                _filterStateDictionary[_parameterType] = new FilterStateModel(this.Filter.CreateFilterModel(), this.IsFiltered);
        }

        #region Methods

        private void Load()
        {
            // Prevents a second concurrent load; Loading is set back to false only in the UI
            // callback after a successful load.
            if (this.Loading) return;

            this.Loading = true;

            // A foreground thread, so it keeps the process alive until the load ends or is
            // aborted.
            this._loadingThread = new Thread(this.LoadWorker) { IsBackground = false };
            this._loadingThread.Start();
        }

        private void OnDataGridMouseLeftCellLeftButtonDown(GridEventArgs e)
        {
            // Clicks on items that are not ParameterBag rows are ignored; the clicked column
            // arrives in e.Parameter and selects the action.
            if (!(e.Item is ParameterBag cell)) return;

            HeaderParameterType type = (HeaderParameterType)e.Parameter;

            this._linkDictionary[type].Invoke(cell);
        }

        private ColumnType GetColumnType(HeaderParameterType headerParameterType)
        {
            if (!this._linkDictionary.ContainsKey(headerParameterType)) return ColumnType.Text;

            return ColumnType.LinkText;
        }

        private void SetWindowParameters()
        {
            // Resource keys are built by joining a prefix with the enum name, for example the
            // parameter type for the title and the tab type for the table label.
            this.WindowName = Resources.ResourceManager.GetString(StringTable.Get(1181) + this._parameterType);
            this.TableName = string.Format(
                VelneRio.Properties.Resources.CommonDialogs_LabelFormat_CurrentTable,
                Resources.ResourceManager.GetString(StringTable.Get(1392) + this._tabType));
            // One of two resource suffixes is chosen depending on whether all rows or only the
            // selected rows were passed in.
            this.TypeName = string.Format(
                VelneRio.Properties.Resources.CommonDialogs_LabelFormat_SelectionType,
                Resources.ResourceManager.GetString(
                    StringTable.Get(1345) + (this._isAllRowSelected ? StringTable.Get(1322) : StringTable.Get(1324))));

            this.WindowIconText = this._parameterType.ToString();
        }

        private void SaveFilterData()
        {
            FilterEditorViewModel filter = this._filterService.GetFilterViewModel();

            FilterStateModel filterState = this.FilterState();

            this.Filter = filter;

            // Reapplies the saved conditions to the new editor so they are visible; whether they
            // filter the rows is decided later in LoadWorker.
            if (filterState != null) this.Filter.ApplyFilterModel(filterState.Filter, 0);
        }

        private void ApplyFilter(object parameter)
        {
            if (this._items == null) return;

            this.Rows = this._filterService.Filter(this._items, this.Filter);
        }

        private void Reset(object parameter)
        {
            // Nothing to undo when no filter is active.
            if (!this._filterService.IsFiltered) return;

            this.Rows = this._filterService.Reset(this._items);
        }

        private void ExportCurrent(object parameter)
        {
            // When all rows are selected, the tab type is joined to the path part, so exports from
            // different tabs get distinct default paths.
            string defaultExportPath = ExportHelper.CreateCurrentExportPath(
                this._parameterType,
                this._isAllRowSelected ? StringTable.Get(1337) + this._tabType : StringTable.Get(1330),
                this._exportFiltersName);

            this._exportRowsService.Export(this._dataGrid, StringTable.Get(1141), defaultExportPath);
        }

        private FilterStateModel FilterState()
        {
            // Null means nothing has been saved yet for this parameter type, and the dialog opens
            // unfiltered.
            if (_filterStateDictionary.TryGetValue(this._parameterType, out var value)) return value;
            return null;
        }

        private void FromURL(ParameterBag model)
        {
            this.SafeGoUrl(model.Parameters.FromURL.Value);
        }

        private void SafeGoUrl(string url)
        {
            // Empty or whitespace link values are ignored rather than opened.
            if (string.IsNullOrWhiteSpace(url)) return;
            this.GoUrl(url);
        }

        #endregion

        #region Workers

        private void LoadWorker()
        {
            List<ParameterBag> rows = null;
            try
            {
                // Building items and refreshing them for all header parameters runs here, off the
                // UI thread, because it can be heavy for large scans.
                this._items = this._itemService.GetRowsItems(this.ScanRows, this._parameterType);

                this._rowService.RefreshRows(this._items, this._headerParameterTypes);

                FilterStateModel filterState = this.FilterState();

                // A saved filter that was active is applied straight away; otherwise Reset returns
                // the unfiltered rows.
                if (filterState != null && filterState.IsFiltered)
                    rows = this._filterService.Filter(this._items, this.Filter);
                else
                    rows = this._filterService.Reset(this._items);

                // Bound properties are changed only on the UI thread; the worker computes rows
                // first and hands over the finished list.
                this.RunOnUiThread(
                    () =>
                        {
                            this.TotalCount = this._items.Count;
                            this.Loading = false;
                            this.Rows = rows;
                            // False for an empty scan and true otherwise; it stays null while
                            // nothing has finished loading.
                            this.HasResult = this._items.Count != 0;
                        });
            }
            catch (ThreadAbortException)
            {
            }
            catch (OutOfMemoryException)
            {
                // Large scans can exhaust memory while items are built; the user sees a warning
                // instead of the dialog failing.
                this.ShowWarning(() => Resources.Warning_CommonDialogs_TextBlock_OutOfMemory, null, false);
            }
            finally
            {
                // Runs on success, abort and failure alike, so a later Save never aborts a thread
                // that has already finished.
                this._loadingThread = null;
            }
        }

        #endregion

        #region Event handling

        private void OnFilteredChanged(bool isFiltered)
        {
            // Raised by the filter service whenever its filtered state changes after a filter or
            // reset.
            this.IsFiltered = isFiltered;
        }

        #endregion
    }
}
