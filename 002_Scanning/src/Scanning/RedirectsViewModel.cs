/*
 * Backs the redirects dialog for one scanned link. Initialize wires the item, filter and row
 * services, restores any saved filter, then starts a background load. The load fetches redirect
 * items, filters or resets them into rows, and publishes Rows, TotalCount and Loading back on the
 * UI thread. Link cells and commands open or copy URLs. Save keeps the filter in static state, so
 * a later instance reopens with the same filter and filtered flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FontAwesome.WPF;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    internal sealed class RedirectsViewModel : DialogViewModel
    {
        /// <summary>
        /// Static, so it is shared by every instance. Save writes it, and InitFilter and
        /// CollectRows read it on the next open.
        /// </summary>
        private static FilterStateModel _filterState;

        private readonly IRedirectItemService _itemService;
        private readonly IRedirectRowsUpdater _rowService;
        private readonly IRedirectColumnInitializer _dataGridService;
        private readonly IRedirectFilter _filterService;
        private readonly IGridExporter _exportRowsService;
        /// <summary>
        /// Maps each parameter that renders as a clickable link to the action that opens its URL.
        /// </summary>
        private readonly Dictionary<RedirectParameterType, Action<RowPayload>> _linkDictionary;

        private HashSet<RedirectParameterType> _redirectParameterTypes;

        /// <summary>
        /// Stays null until the first background load finishes, which ApplyFilter checks for.
        /// </summary>
        private List<RedirectResultRow> _items;
        private BaseDataGrid _dataGrid;

        private bool _loading;
        private List<RowPayload> _rows;
        private int _totalCount;
        private bool _isFiltered;

        #region Public Properties

        public LinkRecord ScanRow { get; private set; }

        public ICommand ClickRowURLCommand { get; private set; }
        public ICommand CopyRowURLCommand { get; private set; }

        public ICommand FilterCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }

        public ICommand ExportCurrentCommand { get; private set; }

        public FontAwesomeIcon WindowIcon { get; private set; }
        public string WindowName { get; private set; }

        public FilterEditorViewModel Filter { get; private set; }

        #endregion

        public RedirectsViewModel(
            IRedirectItemService itemService,
            IRedirectRowsUpdater rowService,
            IRedirectColumnInitializer dataGridService,
            IRedirectFilter filterService,
            IGridExporter exportRowsService)
        {
            _itemService = itemService;
            _rowService = rowService;
            _dataGridService = dataGridService;
            _filterService = filterService;
            _exportRowsService = exportRowsService;

            ClickRowURLCommand = new RelayCommand(ClickRowUrl);
            CopyRowURLCommand = new RelayCommand(CopyRowUrl);

            FilterCommand = new RelayCommand(ApplyFilter);
            ResetCommand = new RelayCommand(ResetFilter);

            ExportCurrentCommand = new RelayCommand(ExportCurrent);

            // The keys of this dictionary also decide which columns ConvertLinkParameter turns
            // into link columns.
            Dictionary<RedirectParameterType, Action<RowPayload>> linkDictionary = new Dictionary<RedirectParameterType, Action<RowPayload>>();

            linkDictionary.Add(RedirectParameterType.SourceURL, SourceURL);
            linkDictionary.Add(RedirectParameterType.DestinationURL, DestinationURL);

            _linkDictionary = linkDictionary;
        }

        #region Initialize

        public void Initialize(LinkRecord scanRowModel)
        {
            ScanRow = scanRowModel;

            // Every value of the enum is included, so all redirect parameters get items, filters
            // and columns.
            _redirectParameterTypes = new HashSet<RedirectParameterType>(Enum.GetValues(typeof(RedirectParameterType)).Cast<RedirectParameterType>().ToList());

            _itemService.Initialize(_redirectParameterTypes);

            _filterService.Initialize(_redirectParameterTypes);
            _filterService.IsFilteredChanged += OnIsFilteredChanged;

            AttachBuilder();

            // Runs after _filterService.Initialize, because the filter editor comes from that
            // service.
            InitFilter();

            // Runs last, since CollectRows needs ScanRow, the parameter set and Filter already
            // assigned.
            Refresh();
        }

        public void InitializeDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;

            _dataGrid.CellDoubleClick += OnRowClick;

            // Uses the parameter set built by Initialize, so Initialize must be called before
            // this.
            _dataGridService.InitColumns(_dataGrid, ConvertLinkParameter, _redirectParameterTypes);
        }

        private void Refresh()
        {
            // A load already in progress is not restarted. Loading is cleared only in
            // CompleteRefresh.
            if (Loading)
                return;

            Loading = true;

            // The load runs on a worker thread, and results return to the UI thread through
            // RunOnUiThread.
            Task.Factory.StartNew(CollectRows);
        }

        private void OnRowClick(GridEventArgs args)
        {
            if (!(args.Item is RowPayload row))
                return;

            RedirectParameterType parameterType = (RedirectParameterType)args.Parameter;

            // Only SourceURL and DestinationURL are keys here. The indexer throws
            // KeyNotFoundException for any other parameter.
            _linkDictionary[parameterType](row);
        }

        private ColumnType ConvertLinkParameter(RedirectParameterType parameterType)
        {
            if (!_linkDictionary.ContainsKey(parameterType))
                return ColumnType.Text;

            return ColumnType.LinkText;
        }

        private void AttachBuilder()
        {
            WindowName = Resources.Redirects_Name_TextBlock;
            WindowIcon = FontAwesomeIcon.Exchange;
        }

        private void InitFilter()
        {
            Filter = _filterService.GetFilterViewModel();
            // On a first open there is no saved state, so a null filter model is applied.
            Filter.ApplyFilterModel(_filterState?.Filter, 0);
        }

        #endregion

        #region Main Methods

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        public List<RowPayload> Rows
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

        public void Save()
        {
            if (Filter is null)
                return;

            // Stores the editor's current model together with the filtered flag for the next
            // dialog instance.
            _filterState = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
        }

        private void OnIsFilteredChanged(bool isFiltered)
        {
            IsFiltered = isFiltered;
        }

        private void CollectRows()
        {
            // Runs on the worker thread started by Refresh.
            _items = _itemService.GetItems(ScanRow.Id);

            _rowService.RefreshRows(_items, _redirectParameterTypes);

            List<RowPayload> rows;

            // The saved filter is reapplied only when the last saved state was filtered. Otherwise
            // all items come through Reset.
            if (_filterState != null && _filterState.IsFiltered)
                rows = _filterService.Filter(_items, Filter);
            else
                rows = _filterService.Reset(_items);

            RunOnUiThread(CompleteRefresh);

            // The local function captures rows from the enclosing scope, so the list built on the
            // worker thread is assigned on the UI thread.
            void CompleteRefresh()
            {
                TotalCount = _items.Count;

                Rows = rows;

                Loading = false;
            }
        }

        #endregion

        #region Rows

        private void SourceURL(RowPayload model)
        {
            SafeGoUrl(model.Parameters.SourceURL.Value);
        }

        private void DestinationURL(RowPayload model)
        {
            SafeGoUrl(model.Parameters.DestinationURL.Value);
        }

        private void SafeGoUrl(string url)
        {
            // An empty cell value opens nothing. For example, a row with no destination URL does
            // nothing on double-click.
            if (string.IsNullOrEmpty(url))
                return;

            GoUrl(url);
        }

        private void ClickRowUrl(object parameter)
        {
            GoUrl(ScanRow.Url);
        }

        private void CopyRowUrl(object parameter)
        {
            Clipboard.SetText(ScanRow.Url);
        }

        #endregion

        #region Commands

        private void ApplyFilter(object parameter)
        {
            // Applying a filter before the first load completes does nothing.
            if (_items == null)
                return;

            Rows = _filterService.Filter(_items, Filter);
        }

        private void ResetFilter(object parameter)
        {
            // Asks the filter service rather than the IsFiltered property, though both follow the
            // same service event.
            if (_filterService.IsFiltered == false)
                return;

            Rows = _filterService.Reset(_items);
        }

        private void ExportCurrent(object parameter)
        {
            // Exports from the grid stored by InitializeDataGrid, using the Redirects parameter
            // type's name as the label.
            _exportRowsService.Export(_dataGrid, Resources.ExportData_WriteDialog_Window, ParameterType.Redirects.ToString());
        }

        #endregion
    }
}
