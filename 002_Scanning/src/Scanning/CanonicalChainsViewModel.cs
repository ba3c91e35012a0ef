/*
 * Loads the canonical-chain scan items for one scanned link, turns them into grid rows, and lets
 * the user filter, reset, export and open the URLs in link cells. The constructor wires the
 * commands and maps three parameter types to URL-opening handlers. Initialize must run before
 * SetDataGrid, because the column set it builds is what SetDataGrid uses for the columns.
 * Initialize also restores the last filter and starts a background Update, which fetches the
 * items, builds the rows, and publishes them on the UI thread. Save writes the filter into a
 * static field that every instance shares, so the next dialog opened starts with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FontAwesome.WPF;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    #region CanonicalChainsViewModel

    internal sealed class CanonicalChainsViewModel : DialogViewModel
    {
        #region Constants and Variables

        // If filter state == null that means filter wasn't applied
        static FilterStateModel _filterState;

        readonly ICanonicalChainItemService _itemService;
        readonly ICanonicalChainRowsUpdater _rowService;
        readonly IColumnInitializer _dataGridService;
        readonly ICanonicalChainFilter _filterService;
        readonly IGridExporter _exportRowsService;

        /// <summary>
        /// Maps each parameter type shown as a clickable link to the handler that opens that row's
        /// URL; only three types have handlers.
        /// </summary>
        readonly Dictionary<CanonicalChainParameterType, Action<ReportRow>> _linkDictionary;
        HashSet<CanonicalChainParameterType> _canonicalChainParameterTypes;

        // Stores current rows
        List<ScanItem> _items;
        BaseDataGrid _dataGrid;

        #endregion


        #region Commands

        public ICommand ClickRowURLCommand { get; private set; }

        public ICommand CopyRowURLCommand { get; private set; }

        public ICommand FilterCommand { get; private set; }

        public ICommand ResetCommand { get; private set; }

        public ICommand ExportCurrentCommand { get; private set; }

        #endregion


        #region Bindable Properties

        public FontAwesomeIcon WindowIcon { get; private set; }

        public string WindowName { get; private set; }

        public FilterEditorViewModel Filter { get; private set; }

        #endregion


        #region View Model Initialization

        public CanonicalChainsViewModel(ICanonicalChainItemService itemService,
                                        ICanonicalChainRowsUpdater rowService,
                                        IColumnInitializer dataGridService,
                                        ICanonicalChainFilter filterService,
                                        IGridExporter exportRowsService)
        {
            _itemService = itemService;
            _rowService = rowService;
            _filterService = filterService;
            _dataGridService = dataGridService;
            _exportRowsService = exportRowsService;
            ClickRowURLCommand = new RelayCommand(ClickRowURL);
            CopyRowURLCommand = new RelayCommand(CopyRowURL);
            FilterCommand = new RelayCommand(ApplyFilter);
            ResetCommand = new RelayCommand(ResetFilter);
            ExportCurrentCommand = new RelayCommand(ExportCurrent);
            _linkDictionary = new Dictionary<CanonicalChainParameterType, Action<ReportRow>>();
            _linkDictionary.Add(CanonicalChainParameterType.SourceURL, SourceURL);
            _linkDictionary.Add(CanonicalChainParameterType.SourceCanonicalURL, SourceCanonicalURL);
            _linkDictionary.Add(CanonicalChainParameterType.TargetCanonicalURL, TargetCanonicalURL);
        }

        #endregion


        #region Initialize

        /// <summary>
        /// Call order matters here: the filter is restored in InitFilter before BeforeUpdate starts
        /// loading, so Update can reapply it.
        /// </summary>
        public void Initialize(LinkRecord scanRowModel)
        {
            ScanRow = scanRowModel;
            // Takes every value of the enum, so every parameter type becomes both a grid column
            // and a filter field.
            _canonicalChainParameterTypes = new HashSet<CanonicalChainParameterType>(Enum.GetValues(typeof(CanonicalChainParameterType)).Cast<CanonicalChainParameterType>().ToList());
            _itemService.Initialize(_canonicalChainParameterTypes);
            _filterService.Initialize(_canonicalChainParameterTypes);
            // Keeps IsFiltered in step with the filter service; Save records this value.
            _filterService.IsFilteredChanged += IsFilteredChanged;
            InitView();
            InitFilter();
            BeforeUpdate();
        }

        #endregion


        #region Init Methods

        public void SetDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            _dataGrid.LinkClick += LinkRaised;
            // Each column's kind comes from ColumnTypeFactory, and the column set is the one built
            // in Initialize.
            _dataGridService.InitColumns(_dataGrid, ColumnTypeFactory, _canonicalChainParameterTypes);
        }

        #endregion


        #region Bindable Properties

        bool _loading;
        public bool Loading
        {
            get { return _loading; }
            set { SetProperty(ref _loading, value, nameof(Loading), null); }
        }

        List<ReportRow> _rows;
        public List<ReportRow> Rows
        {
            get { return _rows; }
            set { SetProperty(ref _rows, value, nameof(Rows), null); }
        }

        int _totalCount;
        public int TotalCount
        {
            get { return _totalCount; }
            set { SetProperty(ref _totalCount, value, nameof(TotalCount), null); }
        }

        bool _isFiltered;
        public bool IsFiltered
        {
            get { return _isFiltered; }
            set { SetProperty(ref _isFiltered, value, nameof(IsFiltered), null); }
        }

        public LinkRecord ScanRow { get; private set; }

        #endregion


        #region State Switchers

        /// <summary>
        /// Does nothing if Initialize never ran, since Filter is only set there.
        /// </summary>
        public void Save()
        {
            if (Filter == null) return;
            _filterState = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
        }

        #endregion


        #region Before Update

        void BeforeUpdate()
        {
            // Guards against starting a second load while one is running; Loading is cleared only
            // at the end of Update.
            if (Loading) return;
            Loading = true;
            Task.Factory.StartNew(Update);
        }

        #endregion


        #region Actions

        void LinkRaised(GridEventArgs args)
        {
            var model = args.Item as ReportRow;
            if (model == null) return;
            var type = (CanonicalChainParameterType) args.Parameter;
            // Only types that are dictionary keys get link columns through ColumnTypeFactory, so a
            // clicked link's type is expected to have a handler here.
            _linkDictionary[type](model);
        }

        ColumnType ColumnTypeFactory(CanonicalChainParameterType type)
        {
            // For example, SourceURL is a key and gives LinkText, while any parameter type without
            // a handler gives plain Text.
            return !_linkDictionary.ContainsKey(type) ? ColumnType.Text : ColumnType.LinkText;
        }

        void InitView()
        {
            WindowName = Resources.CanonicalChains_Name_TextBlock;
            WindowIcon = FontAwesomeIcon.Link;
        }

        void InitFilter()
        {
            Filter = _filterService.GetFilterViewModel();
            // When nothing has been saved yet, _filterState is null and a null filter model is
            // passed.
            Filter.ApplyFilterModel(_filterState?.Filter, 0);
        }

        void ApplyFilter(object param)
        {
            // Until the first Update has stored the items, applying the filter is ignored.
            if (_items == null) return;
            Rows = _filterService.Filter(_items, Filter);
        }

        void ResetFilter(object obj)
        {
            // Reset is a no-op when the filter service reports no active filter.
            if (_filterService.IsFiltered == false) return;
            Rows = _filterService.Reset(_items);
        }

        void ExportCurrent(object obj)
        {
            _exportRowsService.Export(_dataGrid, Resources.MenuItem_Export_ExportCurrent_Name_MenuItem,
                ParameterType.CanonicalChains.ToString());
        }

        void SourceURL(ReportRow model)
        {
            SafeGoUrl(model.Parameters.SourceURL.Value);
        }

        void SourceCanonicalURL(ReportRow model)
        {
            SafeGoUrl(model.Parameters.SourceCanonicalURL.Value);
        }

        void TargetCanonicalURL(ReportRow model)
        {
            SafeGoUrl(model.Parameters.TargetCanonicalURL.Value);
        }

        #endregion


        #region Safe Start Methods

        void SafeGoUrl(string url)
        {
            // Link-cell URLs open only when they pass the validity check, while ClickRowURL calls
            // GoUrl directly.
            if (!UrlHelper.IsValidUrl(url)) return;
            GoUrl(url);
        }

        #endregion


        #region Click and context menu actions

        void ClickRowURL(object obj)
        {
            GoUrl(ScanRow.Url);
        }

        void CopyRowURL(object obj)
        {
            Clipboard.SetText(ScanRow.Url);
        }

        #endregion


        #region Action Methods

        void IsFilteredChanged(bool newValue)
        {
            IsFiltered = newValue;
        }

        #endregion


        #region Update

        /// <summary>
        /// Runs on a background task started by BeforeUpdate, so UI-bound properties are set only
        /// inside the RunOnUiThread callback.
        /// </summary>
        void Update()
        {
            _items = _itemService.GetItems(ScanRow.Id);
            // Rows are refreshed from the fetched items for every parameter type before any
            // filtering picks from them.
            _rowService.RefreshRows(_items, _canonicalChainParameterTypes);
            // The saved filter is reapplied only when the saved state says it was active;
            // otherwise Reset returns the unfiltered rows.
            var rows = _filterState != null && _filterState.IsFiltered
                ? _filterService.Filter(_items, Filter)
                : _filterService.Reset(_items);

            RunOnUiThread(() =>
            {
                // TotalCount counts all fetched items, while Rows may be a filtered subset, so the
                // two can differ.
                TotalCount = _items.Count();
                Rows = rows;
                // Clearing Loading last lets BeforeUpdate start another load only after the rows
                // are published.
                Loading = false;
            });
        }

        #endregion
    }

    #endregion
}
