/*
 * Loads issue items for a set of scanned link records on a worker thread, then shows them as
 * filterable rows in a data grid dialog. Initialize stores the inputs and starts the load. Proceed
 * fetches the items, prepares the filter service, restores any saved filter, then publishes the
 * count, rows and flags on the UI thread. The filter and reset commands reuse the loaded items
 * through the filter service, and double-clicking a link cell opens that row's URL. Save stops an
 * unfinished load and keeps the current filter in a static field, so the next instance of this
 * dialog starts with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.Services.Implementations;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    internal sealed class IssueTableViewModel : DialogViewModel
    {
        /// <summary>
        /// Static, so it is shared by every instance. Save writes it and SetFilterState reads it
        /// during a later load.
        /// </summary>
        private static FilterStateModel _filterState;

        private readonly IIssueItemService _itemService;
        private readonly IIssueRowsUpdater _rowService;
        private readonly IIssueColumnInitializer _dataGridService;
        private readonly IIssueFilter _filterService;
        private readonly IGridExporter _exportRowsService;
        private readonly ICultureService _langService;
        /// <summary>
        /// Maps each parameter type shown as a link to its click handler. ColumnTypeFunc and
        /// CellDoubleClick both rely on its keys.
        /// </summary>
        private readonly Dictionary<IssueParameterType, Action<IssueRow>> _linkDictionary;

        private bool _isAllRowSelected;
        private TabType _tabType;
        private HashSet<IssueParameterType> _issueParameterTypes;
        private List<IssueItem2> _items;
        private Thread _loadingThread;
        private BaseDataGrid _dataGrid;
        private string _exportFiltersName;

        private bool _loading;
        private List<IssueRow> _rows;
        private int _totalCount;
        private bool _isFiltered;
        private bool? _hasResult;
        private FilterEditorViewModel _filter;

        public ICommand FilterCommand { get; private set; }

        public ICommand ResetCommand { get; private set; }

        public ICommand ExportCurrentCommand { get; private set; }

        public string TableName { get; private set; }

        public string TypeName { get; private set; }

        public List<LinkRecord> ScanRows { get; private set; }

        public IssueTableViewModel(
            IIssueItemService itemService,
            IIssueRowsUpdater rowService,
            IIssueColumnInitializer dataGridService,
            IIssueFilter filterService,
            IGridExporter exportRowsService,
            ICultureService langService)
        {
            _itemService = itemService;
            _rowService = rowService;
            _dataGridService = dataGridService;
            _filterService = filterService;
            _exportRowsService = exportRowsService;
            _langService = langService;
            FilterCommand = new RelayCommand(ApplyFilter);
            ResetCommand = new RelayCommand(Reset);
            ExportCurrentCommand = new RelayCommand(ExportCurrent);

            // FromURL is the only entry, so it is the only column that ColumnTypeFunc turns into
            // LinkText.
            _linkDictionary = new Dictionary<IssueParameterType, Action<IssueRow>>
            {
                { IssueParameterType.FromURL, FromURL },
            };
        }

        /// <summary>
        /// Builds the parameter set that InitializeGrid passes to the column initializer, so this
        /// method has to run first.
        /// </summary>
        public void Initialize(List<LinkRecord> scanRows, bool isAllRows, TabType tabType, string exportFiltersName)
        {
            ScanRows = scanRows;
            _isAllRowSelected = isAllRows;
            _tabType = tabType;
            _exportFiltersName = exportFiltersName;
            // Every value of IssueParameterType is included, so each parameter type gets a column
            // and a place in the filter.
            _issueParameterTypes = new HashSet<IssueParameterType>(Enum.GetValues(typeof(IssueParameterType)).Cast<IssueParameterType>().ToList());
            _itemService.Initialize(_issueParameterTypes);
            _filterService.IsFilteredChanged += IsFilteredChanged;
            SetTableName();
            SetTypeName();
            // The load starts last, after the inputs and both labels are set, because Proceed
            // reads ScanRows and _issueParameterTypes.
            SetLoadingThread();
        }


        public void InitializeGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            _dataGrid.CellDoubleClick += CellDoubleClick;
            // ColumnTypeFunc is handed over so the column initializer can ask, for each parameter
            // type, whether it is plain text or a link.
            _dataGridService.InitColumns(_dataGrid, ColumnTypeFunc, _issueParameterTypes);
        }

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        public List<IssueRow> Rows
        {
            get => _rows;
            set => SetProperty(ref _rows, value);
        }

        public int TotalCount
        {
            get => _totalCount;
            set => SetProperty(ref _totalCount, value);
        }

        public bool IsFiltered
        {
            get => _isFiltered;
            set => SetProperty(ref _isFiltered, value);
        }

        public bool? HasResult
        {
            get => _hasResult;
            set => SetProperty(ref _hasResult, value);
        }

        public FilterEditorViewModel Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public void Save()
        {
            // Aborting an unfinished load raises ThreadAbortException inside Proceed, which
            // catches it and returns without publishing rows.
            _loadingThread?.Abort();
            // Filter is still null if the load has not reached SetFilterState; the previously
            // saved state is then kept unchanged.
            if (Filter != null)
            {
                _filterState = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
            }
        }

        private void SetLoadingThread()
        {
            // Prevents a second worker thread from starting while one load is still running.
            if (Loading)
            {
                return;
            }
            Loading = true;
            // IsBackground is false, so this thread keeps the process alive until Proceed ends.
            _loadingThread = new Thread(Proceed) { IsBackground = false };
            _langService.SetAppCulture(_loadingThread);
            _loadingThread.Start();
        }

        private void CellDoubleClick(GridEventArgs parameter)
        {
            if (!(parameter.Item is IssueRow model))
            {
                return;
            }

            // Only link cells are expected to reach this point: the dictionary indexer throws
            // KeyNotFoundException for a type that has no entry.
            var type = (IssueParameterType)parameter.Parameter;
            
            _linkDictionary[type](model);
        }

        private ColumnType ColumnTypeFunc(IssueParameterType type)
        {
            // For example, FromURL has an entry and gives LinkText, while every other type gives
            // Text.
            return !_linkDictionary.ContainsKey(type) ? ColumnType.Text : ColumnType.LinkText;
        }

        private void SetTableName()
        {
            // The resource key is "TabType_String_" followed by the enum value's name.
            TableName = string.Format(Resources.CommonDialogs_LabelFormat_CurrentTable, Resources.ResourceManager.GetString($"TabType_String_{_tabType}"));
        }

        private void SetTypeName()
        {
            TypeName = string.Format(
                Resources.CommonDialogs_LabelFormat_SelectionType,
                Resources.ResourceManager.GetString(_isAllRowSelected ? "Tables_MultiSelect_String_All" : "Tables_MultiSelect_String_Selected"));
        }

        private void SetFilterState()
        {
            var filter = _filterService.GetFilterViewModel();
            Filter = filter;

            if (_filterState != null)
            {
                // Reapplies the filter model saved by an earlier dialog's Save onto the new filter
                // view model.
                Filter.ApplyFilterModel(_filterState.Filter, 0);
            }
        }

        private void ApplyFilter(object parameter)
        {
            // Before Proceed has loaded the items, the command does nothing.
            if (_items == null)
            {
                return;
            }

            Rows = _filterService.Filter(_items, Filter);
        }

        private void Reset(object parameter)
        {
            // Resetting is skipped when the filter service reports that nothing is filtered, so
            // the rows stay as they are.
            if (!_filterService.IsFiltered)
            {
                return;
            }

            Rows = _filterService.Reset(_items);
        }

        private void ExportCurrent(object parameter)
        {
            // The name is Issues, then either the "All" resource followed by the tab type or the
            // "Selected" resource, then the export filters name.
            var additionalFileName = $"{ParameterType.Issues}_{(_isAllRowSelected ? $"{Resources.Tables_MultiSelect_String_All}{_tabType}" : Resources.Tables_MultiSelect_String_Selected)}{_exportFiltersName}";
            _exportRowsService.Export(_dataGrid, RowService.IssuesFileNamePartsExport, additionalFileName);
        }

        /// <summary>
        /// Parameters is read dynamically, so a row without a FromURL cell fails only at run time.
        /// </summary>
        private void FromURL(IssueRow model) => SafeGoUrl(model.Parameters.FromURL.Value);

        private void SafeGoUrl(string url)
        {
            // Null, empty or whitespace URLs are ignored, so a row with no address does nothing
            // when double-clicked.
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }
            
            GoUrl(url);
        }


        #region IFilterServiceEventHandlers


        private void IsFilteredChanged(bool isFiltered)
        {
            IsFiltered = isFiltered;
        }

        #endregion

        /// <summary>
        /// Runs on the worker thread. The filter service is initialized with the item service only
        /// after the items are fetched, and SetFilterState needs that service to build its view
        /// model. Bound properties are assigned only inside RunOnUiThread.
        /// </summary>
        private void Proceed()
        {
            try
            {
                _items = _itemService.GetRowsItems(ScanRows);
                _filterService.Initialize(_issueParameterTypes, _itemService);
                SetFilterState();
                _rowService.RefreshRows(_items, _issueParameterTypes);
                var rows = _filterService.Reset(_items);
                RunOnUiThread(() =>
                {
                    TotalCount = _items.Count;
                    Rows = rows;
                    Loading = false;
                    // HasResult stays null during loading, then becomes true or false depending on
                    // whether any item was found.
                    HasResult = _items.Count != 0;
                });
            }
            catch (ThreadAbortException)
            {
            }
            catch (OutOfMemoryException)
            {
                ShowWarning(() => Resources.Warning_CommonDialogs_TextBlock_OutOfMemory, null, false);
            }
            finally
            {
                // Clearing the field means a later Save finds no thread to abort.
                _loadingThread = null;
            }
        }
    }
}
