/*
 * Shows the parameter items of one scan row, for one parameter type, in a data grid that can be
 * filtered. Initialize must run first. It builds the header set, sets up the item and filter
 * services, builds the filter editor from any saved state and starts a background load. Filter
 * state lives in a static dictionary keyed by parameter type. Save writes the current filter into
 * it, so a later dialog for the same type restores both the criteria and whether they were
 * applied. InitializeColumns stores the grid that export later reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Components.Extensions;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    internal sealed class ParameterViewModel : DialogViewModel
    {
        readonly IHeaderItemService _itemService;

        readonly IHeaderRowsUpdater _rowService;

        readonly IHeaderColumnInitializer _dataGridService;

        readonly IHeaderFilter _filterService;

        readonly IGridExporter _exportRowsService;

        private ParameterType _parameterType;

        private HashSet<HeaderParameterType> _headerParameterTypes;

        private List<ListItem> _items;

        private BaseDataGrid _dataGrid;

        private bool _loading;

        private List<ParameterBag> _rows;

        private int _totalCount;

        private bool _isFiltered;

        public LinkRecord ScanRow { get; private set; }
        public ICommand ClickRowURLCommand { get; private set; }
        public ICommand CopyRowURLCommand { get; private set; }
        public ICommand FilterCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand ExportCurrentCommand { get; private set; }

        public string WindowIconText { get; private set; }
        public string WindowName { get; private set; }

        public FilterEditorViewModel Filter { get; private set; }

        /// <summary>
        /// Static and shared by every instance, so saved filter state outlives each dialog and is
        /// looked up by ParameterType.
        /// </summary>
        private static Dictionary<ParameterType, FilterStateModel> _filterStateDictionary = FilterStateHolder.GetNewDictionary();

        public ParameterViewModel(IHeaderItemService itemService,
                                  IHeaderRowsUpdater rowService,
                                  IHeaderColumnInitializer dataGridService,
                                  IHeaderFilter filterService,
                                  IGridExporter exportRowsService)
            : base()
        {
            _itemService = itemService;

            _rowService = rowService;

            _dataGridService = dataGridService;

            _filterService = filterService;

            _exportRowsService = exportRowsService;

            FilterCommand = new RelayCommand(FilterRows);

            ResetCommand = new RelayCommand(ResetRows);

            ExportCurrentCommand = new RelayCommand(ExportCurrent);

            ClickRowURLCommand = new RelayCommand(ClickRowURL);

            CopyRowURLCommand = new RelayCommand(CopyRowURL);
        }

        public void Initialize(ParameterType parameterType, LinkRecord scanRowModel)
        {
            _parameterType = parameterType;

            ScanRow = scanRowModel;

            // The header set is every HeaderParameterType value except FromURL, and it drives
            // items, columns and filters alike.
            _headerParameterTypes = Enum.GetValues(typeof(HeaderParameterType)).Cast<HeaderParameterType>().
                                                                                Where(x => (x != HeaderParameterType.FromURL)).
                                                                                ToList().
                                                                                ToHashSet();

            SetHeaders();

            // The filter service must be initialized before SetFilter asks it for a filter view
            // model.
            _filterService.Initialize(_headerParameterTypes);

            // Keeps IsFiltered in step with the service, because Save stores that flag alongside
            // the filter model.
            _filterService.IsFilteredChanged += IsFilteredChanged;

            SetWindows();

            // Must come before RefreshRows, since a saved filtered state makes the background load
            // read Filter.
            SetFilter();

            RefreshRows();
        }

        public void InitializeColumns(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;

            // Every column is created with the text type, whatever its header.
            _dataGridService.InitColumns(_dataGrid, x => ColumnType.Text, _headerParameterTypes);
        }

        public bool Loading
        {
            get { return _loading; }
            set { SetProperty(ref _loading, value); }
        }

        public List<ParameterBag> Rows
        {
            get { return _rows; }
            set { SetProperty(ref _rows, value); }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set { SetProperty(ref _totalCount, value); }
        }

        public bool IsFiltered
        {
            get { return _isFiltered; }
            set { SetProperty(ref _isFiltered, value); }
        }

        public void Save()
        {
            // Filter is null until Initialize has run, so Save does nothing in that case.
            if (Filter != null)
                _filterStateDictionary.AddOrReplace(_parameterType, new FilterStateModel(Filter.CreateFilterModel(), IsFiltered));
        }

        //PRIVATE

        private void RefreshRows()
        {
            // Blocks overlapping loads; Loading is only cleared on the UI thread once a load has
            // finished.
            if (Loading)
                return;

            Loading = true;

            Task.Factory.StartNew(() =>
            {
                // Runs on a worker thread and replaces _items before the UI receives the new rows.
                _items = _itemService.GetItems(ScanRow.Id, _parameterType);

                _rowService.RefreshRows(_items, _headerParameterTypes);

                var state = GetState();

                List<ParameterBag> rows;

                // The saved filter is applied only if state exists and was marked filtered; with
                // no state, or an unfiltered one, the Reset result is shown.
                if (state != null && state.IsFiltered)
                {
                    rows = _filterService.Filter(_items, Filter);
                }
                else
                {
                    rows = _filterService.Reset(_items);
                }

                // TotalCount counts all loaded items, not the filtered rows: with 40 items and a
                // filter that keeps 5, TotalCount is 40 and Rows holds 5 entries.
                RunOnUiThread(() =>
                {
                    TotalCount = _items.Count();

                    Rows = rows;

                    Loading = false;
                });
            });
        }

        private void SetHeaders()
        {
            _itemService.Initialize(_headerParameterTypes);
        }

        private void SetWindows()
        {
            // The resource key is "MainWindow_" plus the enum name; ResourceManager.GetString
            // returns null when no such key exists.
            WindowName = Resources.ResourceManager.GetString("MainWindow_" + _parameterType);

            WindowIconText = _parameterType.ToString();
        }

        private void SetFilter()
        {
            Filter = _filterService.GetFilterViewModel();

            var state = GetState();

            if (state != null)
            {
                // Only loads the saved criteria into the editor; whether they are applied is
                // decided in RefreshRows.
                Filter.ApplyFilterModel(state.Filter, 0);
            }
        }

        private void FilterRows(object obj)
        {
            // _items stays null until the first background load sets it, so filtering before then
            // is ignored.
            if (_items == null)
                return;

            Rows = _filterService.Filter(_items, Filter);
        }

        private void ResetRows(object obj)
        {
            // Reset only acts while the filter service reports an active filter.
            if (!_filterService.IsFiltered)
                return;

            Rows = _filterService.Reset(_items);
        }

        private void ExportCurrent(object obj)
        {
            _exportRowsService.Export(_dataGrid, Resources.Export_ParameterTypes, _parameterType.ToString());
        }

        private FilterStateModel GetState()
        {
            FilterStateModel state;

            // Returns null when nothing has been saved for this parameter type yet, for example
            // the first time a dialog for that type opens.
            if (_filterStateDictionary.TryGetValue(_parameterType, out state))
            {
                return state;
            }

            return null;
        }

        private void ClickRowURL(object obj)
        {
            Process.Start(ScanRow.Url);
        }

        private void CopyRowURL(object obj)
        {
            Clipboard.SetText(ScanRow.Url);
        }

        /// <summary>
        /// Raised by the filter service; mirroring the flag here keeps the saved state accurate.
        /// </summary>
        private void IsFilteredChanged(Boolean isFiltered)
        {
            IsFiltered = isFiltered;
        }
    }
}
