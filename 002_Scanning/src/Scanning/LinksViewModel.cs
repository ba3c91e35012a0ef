/*
 * Builds a dialog that lists the links or images of one scanned row and lets the user filter,
 * export and open their URLs. Initialize must run first: it stores the parameter type and row,
 * derives the set of link parameter types, hands that set to the item and filter services, sets
 * title, icon, direction text and filter editor, then starts a background load. SetDataGrid reuses
 * the same set to build the columns and wire double-clicks. Load_Async fetches items, builds rows,
 * applies a saved filter if one was active, and publishes the rows on the UI thread. Filter state
 * lives in a static dictionary keyed by parameter type, so Save carries it to later dialogs of the
 * same kind.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using FontAwesome.WPF;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.Properties;
 using VelneRio.ViewModels.Types;

namespace Scanning
{
    internal sealed partial class LinksViewModel: DialogViewModel
    {
        private readonly ILinkItemService _itemService;
        private readonly ILinkRowsUpdater _rowService;
        private readonly ILinkColumnInitializer _dataGridService;
        private readonly ILinkFilter _filterService;
        private readonly IGridExporter _exportRowsService;
        /// <summary>
        /// Maps a column's link parameter to the action run when a cell is double-clicked; only URL
        /// and FromURL are registered, and SetColumnKind renders exactly these as link columns, all
        /// others as plain text.
        /// </summary>
        private readonly Dictionary<LinkParameterType, Action<RowData>> _linkDictionary;
        /// <summary>
        /// Static, so every instance shares it; each parameter type holds at most one entry, and
        /// the last Save for that type overwrites the earlier one.
        /// </summary>
        private static Dictionary<ParameterType, FilterStateModel> _filterStateDictionary = new Dictionary<ParameterType, FilterStateModel>();
        private ParameterType _parameterType;
        private HashSet<LinkParameterType> _linkParameterTypes;
        
        private List<ItemModel> _items;
        private BaseDataGrid _dataGrid;
        
        public LinkRecord ScanRow { get; private set; }
        public ICommand ClickRowURLCommand { get; private set; }
        public ICommand CopyRowURLCommand { get; private set; }
        public ICommand FilterCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand ExportCurrentCommand { get; private set; }
        
        public FontAwesomeIcon WindowIcon { get; private set; }
        public string WindowName { get; private set; }
        public string DirectionURL { get; private set; }
        public FilterEditorViewModel Filter { get; private set; }

        public LinksViewModel(ILinkItemService itemService, ILinkRowsUpdater rowService, ILinkColumnInitializer dataGridService, ILinkFilter filterService, IGridExporter exportRowsService)
        {
            _itemService = itemService;
            _rowService = rowService;
            _dataGridService = dataGridService;
            _filterService = filterService;
            _exportRowsService = exportRowsService;
            _linkDictionary = new Dictionary<LinkParameterType, Action<RowData>>();
            _linkDictionary.Add(LinkParameterType.URL, URL);
            _linkDictionary.Add(LinkParameterType.FromURL, FromURL);

            #region Commands
            ClickRowURLCommand = new RelayCommand(ClickRowURL);
            CopyRowURLCommand = new RelayCommand(CopyRowURL);
            FilterCommand = new RelayCommand(Filter_Command);
            ResetCommand = new RelayCommand(Reset_Command);
            ExportCurrentCommand = new RelayCommand(Export_Command);
            #endregion
        }

        public void Initialize(ParameterType parameterType, LinkRecord scanRowModel)
        {
            // Every step below reads _parameterType: the link types, title, icon, direction text
            // and the saved filter lookup.
            _parameterType = parameterType; // must be earlier!
            ScanRow = scanRowModel;
            
            _linkParameterTypes = VelneRio.Services.Files.ParameterInfo.GetLinkParameterTypes(_parameterType);
            _itemService.Initialize(_linkParameterTypes);
            _filterService.Initialize(_linkParameterTypes);
            // The handler copies the service's filtered flag into IsFiltered so bindings see when
            // a filter is active.
            _filterService.IsFilteredChanged += Filter_IsFilteredChanged;
            SetWindowName();
            SetIcon();
            GetDirection();
            SetFilter();
            OnScanStateChanged();
        }

        public void SetDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            _dataGrid.CellDoubleClick += _dataGrid_CellDoubleClicked;
            // Depends on _linkParameterTypes, so Initialize has to run before this; SetColumnKind
            // is passed in to choose each column's kind.
            _dataGridService.InitColumns(_dataGrid, SetColumnKind, _linkParameterTypes);
        }

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        public List<RowData> Rows
        {
            get => _rows;
            set => SetProperty(ref _rows, value);
        }

        public int TotalCount
        {
            get => _totalCount;
            set => SetProperty(ref _totalCount, value);
        }

        private bool _loading;
        private List<RowData> _rows;
        private int _totalCount;

        public bool IsFiltered
        {
            get => _isFiltered;
            set => SetProperty(ref _isFiltered, value);
        }

        private bool _isFiltered;

        public void Save()
        {
            // Stores the editor's current filter model with the IsFiltered flag; a later dialog of
            // the same type reapplies the model in SetFilter and, if the flag was true, filters
            // during Load_Async. Nothing is stored while Filter is null.
            if (Filter != null)
                _filterStateDictionary[_parameterType] = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
        }

        private void OnScanStateChanged()
        {
            // Prevents a second background load while one is running; Loading returns to false
            // only when the UI-thread callback in Load_Async finishes.
            if (_loading) return;
            Loading = true;
            Task.Factory.StartNew(Load_Async);
        }

        private void Filter_Command(object obj)
        {
            // Until Load_Async has assigned _items, the filter command does nothing.
            if (_items == null) return;
            Rows = _filterService.Filter(_items, Filter);
        }

        private void Reset_Command(object obj)
        {
            // Reset only runs while the service reports an active filter.
            if (_filterService.IsFiltered == false) return;
            Rows = _filterService.Reset(_items);
        }

        private void Export_Command(object obj)
        {
            _exportRowsService.Export(_dataGrid, Resources.FilenameForExportCurrentRows, _parameterType.ToString());
        }

        private void _dataGrid_CellDoubleClicked(GridEventArgs args)
        {
            if (!(args.Item is RowData model))
                return;

            // The grid's column parameter is cast to a link parameter type; a key missing from
            // _linkDictionary makes the indexer throw KeyNotFoundException.
            var key = (LinkParameterType)args.Parameter;

            _linkDictionary[key](model);
        }
        
        private ColumnType SetColumnKind(LinkParameterType model)
        {
            if (_linkDictionary.ContainsKey(model) == false)
                return ColumnType.Text;

            return ColumnType.LinkText;
        }

        /// <summary>
        /// The resource key is built from the enum name, so IncomingLinks looks up
        /// "Links_IncomingLinks_TextBlock_Header".
        /// </summary>
        private void SetWindowName() => WindowName = Resources.ResourceManager.GetString($"Links_{_parameterType}_TextBlock_Header");

        private void SetIcon()
        {
            switch (_parameterType)
            {
                case ParameterType.OutgoingLinks:
                    WindowIcon = FontAwesomeIcon.ArrowUp;
                    break;
                case ParameterType.IncomingLinks:
                    WindowIcon = FontAwesomeIcon.ArrowDown;
                    break;
                case ParameterType.InternalLinks:
                    WindowIcon = FontAwesomeIcon.ArrowCircleOutlineUp;
                    break;
                case ParameterType.ExternalLinks:
                    WindowIcon = FontAwesomeIcon.ExternalLink;
                    break;
                case ParameterType.Images:
                    WindowIcon = FontAwesomeIcon.PictureOutline;
                    break;
                // Any other parameter type throws here, which stops Initialize before the filter
                // is set and the load starts.
                default: throw new ArgumentOutOfRangeException("_scanConfigService", _parameterType, null);
            }
        }

        private void SetFilter()
        {
            var viewModel = _filterService.GetFilterViewModel();
            Filter = viewModel;
            var model = GetFilterState();
            // Restores the saved conditions into the editor only; whether they are applied to rows
            // is decided separately in Load_Async.
            if (model != null)
                Filter.ApplyFilterModel(model.Filter, 0);
        }
        
        private FilterStateModel GetFilterState()
        {
            if (_filterStateDictionary.TryGetValue(_parameterType, out var model))
                return model;
            
            return null;
        }

        private void GetDirection()
        {
            // Only incoming links and images have their own text; every other type, internal and
            // external links included, uses the outgoing text.
            if (_parameterType == ParameterType.IncomingLinks)
                DirectionURL = Resources.Links_IncomingLinks_TextBlock_URL;
            else if (_parameterType == ParameterType.Images)
                DirectionURL = Resources.Links_Images_TextBlock_URL;
            else
                DirectionURL = Resources.Links_OutgoingLinks_TextBlock_URL;
        }

        private void URL(RowData model) => SafeGoUrl(model.Parameters.URL.Value);
        private void FromURL(RowData model) => SafeGoUrl(model.Parameters.FromURL.Value);

        private void SafeGoUrl(string url)
        {
            // Double-clicked cells with no URL are skipped, while the row commands below call
            // GoUrl on ScanRow.Url directly.
            if (url.IsEmpty())
                return;
            GoUrl(url);
        }
        
        private void ClickRowURL(object obj) => GoUrl(ScanRow.Url);
        private void CopyRowURL(object obj) => System.Windows.Clipboard.SetText(ScanRow.Url);

        private void Filter_IsFilteredChanged(bool isFiltered) => IsFiltered = isFiltered;

        private void Load_Async()
        {
            // Runs on a thread-pool task, so _items stays null until this assignment and the
            // filter command ignores clicks before then.
            _items = _itemService.GetItems(ScanRow.Id, _parameterType);
            _rowService.RefreshRows(_items, _linkParameterTypes);

            List<RowData> rows;
            // Follows the saved flag, not the live one: a saved state with IsFiltered false loads
            // every item through Reset, even though the editor still shows the saved conditions.
            if (GetFilterState()?.IsFiltered == true)
                rows = _filterService.Filter(_items, Filter);
            else
                rows = _filterService.Reset(_items);

            // Bound properties change on the UI thread; TotalCount is the number of all fetched
            // items, not of the filtered rows.
            RunOnUiThread(() =>
            {
                TotalCount = _items.Count;
                Rows = rows;
                Loading = false;
            });
        }
    }
}
