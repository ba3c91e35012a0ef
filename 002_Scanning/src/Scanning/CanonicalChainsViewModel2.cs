/*
 * Builds a dialog that turns scan link records into canonical-chain report rows and shows them in
 * a grid that can be filtered, exported and clicked. Initialize stores its inputs, sets up the
 * item and filter services with every CanonicalChainParameterType value, fills the header text and
 * starts Load on a separate thread. Load builds the items and rows, then moves the results to the
 * UI thread. BindDataGrid must come after Initialize because it reads the parameter-type set. Save
 * stops any running load and writes the filter into a static field, so the next instance of this
 * dialog starts with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using FontAwesome.WPF;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewModels.Types;

namespace Scanning
{
   internal sealed class CanonicalChainsViewModel2 : DialogViewModel
   {
      /// <summary>
      /// Static, so it is shared by every instance and outlives a closed dialog;
      /// InitializeCurrentTab and Load read it to restore the last filter and whether it was
      /// active.
      /// </summary>
      private static FilterStateModel _filterState;
      private readonly ICanonicalChainItemService _itemService;
      private readonly ICanonicalChainRowsUpdater _rowService;
      private readonly IColumnInitializer _dataGridService;
      private readonly ICanonicalChainFilter _filterService;
      private readonly IGridExporter _exportRowsService;

      /// <summary>
      /// Only the parameter types listed here get clickable link columns and a click handler;
      /// GetColumnType and _OnCellClick both rely on this table.
      /// </summary>
      private readonly Dictionary<CanonicalChainParameterType, Action<ReportRow>> _linkDictionary;

      private bool _isAllRowSelected;

      private TabType _tabType;
      private HashSet<CanonicalChainParameterType> _canonicalChainParameterTypes;
      private List<ScanItem> _items;
      private Thread _loadingThread;

      private BaseDataGrid _dataGrid;

      private bool _loading;
      private List<ReportRow> _rows;
      private int _totalCount;
      private bool _isFiltered;
      private bool? _hasResult;
      
      #region Свойства
      
      public ICommand FilterCommand { get; private set; }
      public ICommand ResetCommand { get; private set; }
      public ICommand ExportCurrentCommand { get; private set; }

      public FontAwesomeIcon WindowIcon { get; private set; }
      public string WindowName { get; private set; }
      public string TableName { get; private set; }
      public string TypeName { get; private set; }
      
      public FilterEditorViewModel Filter { get; private set; }
      public List<LinkRecord> ScanRows { get; private set; }

      public bool Loading
      {
         get { return _loading; }
         set { SetProperty(ref _loading, value, "Loading", null); }
      }

      public List<ReportRow> Rows
      {
         get { return _rows; }
         set { SetProperty(ref _rows, value, "Rows", null); }
      }

      public int TotalCount
      {
         get { return _totalCount; }
         set { SetProperty(ref _totalCount, value, "TotalCount", null); }
      }

      public bool IsFiltered
      {
         get { return _isFiltered; }
         set { SetProperty(ref _isFiltered, value, "IsFiltered", null); }
      }

      public bool? HasResult
      {
         get { return _hasResult; }
         set { SetProperty(ref _hasResult, value, "HasResult", null); }
      }

      private string _exportFiltersName;

      #endregion

      public CanonicalChainsViewModel2(ICanonicalChainItemService itemService, ICanonicalChainRowsUpdater rowService, IColumnInitializer dataGridService, 
         ICanonicalChainFilter filterService, IGridExporter exportRowsService)
      {
         _itemService = itemService;
         _rowService = rowService;
         _dataGridService = dataGridService;
         _filterService = filterService;
         _exportRowsService = exportRowsService;

         FilterCommand = new RelayCommand(Filter_OnExecuted);
         ResetCommand = new RelayCommand(Reset_OnExecuted);
         ExportCurrentCommand = new RelayCommand(ExportCurrent_OnExecuted);

        _linkDictionary = new Dictionary<CanonicalChainParameterType, Action<ReportRow>>
        {
          { CanonicalChainParameterType.SourceURL, SourceURL },
          { CanonicalChainParameterType.SourceCanonicalURL, SourceCanonicalURL },
          { CanonicalChainParameterType.TargetCanonicalURL, TargetCanonicalURL }
        };
       }
      
      public void Initialize(List<LinkRecord> scanRows, bool isAllRows, TabType tabType, string exportFiltersName)
      {
         ScanRows = scanRows;
         _isAllRowSelected = isAllRows;
         _tabType = tabType;
         _exportFiltersName = exportFiltersName;
         // Every value of the enum goes into the set, so the services, the columns and the filter
         // all cover the full parameter list.
         _canonicalChainParameterTypes = new HashSet<CanonicalChainParameterType>(Enum.GetValues(typeof(CanonicalChainParameterType)).Cast<CanonicalChainParameterType>().ToList());

         _itemService.Initialize(_canonicalChainParameterTypes);
         _filterService.Initialize(_canonicalChainParameterTypes);

         // Keeps IsFiltered in step with the filter service; Save writes that flag into the stored
         // state.
         _filterService.IsFilteredChanged += FilterService_OnIsFilteredChanged;

         // Initialize Window Header
         InitializeWindowHeader();

         // Initialize Current Tab
         InitializeCurrentTab();
      }

      #region BaseDataGrid

      public void BindDataGrid(BaseDataGrid baseDataGrid)
      {
         _dataGrid = baseDataGrid;

         _dataGrid.LinkClick += _OnCellClick;

         // GetColumnType is passed as a callback, so the column kind for each parameter comes from
         // _linkDictionary.
         _dataGridService.InitColumns(_dataGrid, GetColumnType, _canonicalChainParameterTypes);
      }

      /// <summary>
      /// DataGrid -> Cell -> Click
      /// </summary>
      private void _OnCellClick(GridEventArgs e)
      {
         var rowModel = e.Item as ReportRow;
         if (rowModel == null) return;

         // The parameter is cast straight to the enum, and the dictionary indexer throws
         // KeyNotFoundException for any type that has no handler.
         var canonicalChainParameterType = (CanonicalChainParameterType)e.Parameter;

         _linkDictionary[canonicalChainParameterType](rowModel);
      }

      private ColumnType GetColumnType(CanonicalChainParameterType canonicalChainParameterType)
      {
         // For example, SourceURL gives LinkText, while any type not in the table gives Text.
         return _linkDictionary.ContainsKey(canonicalChainParameterType) ? ColumnType.LinkText : ColumnType.Text;
      }
      
      #endregion

      #region Window

      /// <summary>
      /// Начать сбор информации для отображения в заголовке окна
      /// </summary>
      private void InitializeWindowHeader()
      {
         // Fill the window header
         WindowName = Resources.CanonicalChains_Name_TextBlock;

         // The resource key is built from the enum name, such as "CommonDialogs_TabType_" followed
         // by _tabType, so each TabType value needs a matching resource string.
         var currentTabName = string.Format(Resources.CommonDialogs_LabelFormat_CurrentTable,
                  Resources.ResourceManager.GetString(string.Format("CommonDialogs_TabType_{0}", _tabType)));

         TableName = currentTabName;
         TypeName = string.Format(Resources.CommonDialogs_LabelFormat_SelectionType,
            Resources.ResourceManager.GetString(_isAllRowSelected
               ? "CommonDialogs_SelectionType_All"
               : "CommonDialogs_SelectionType_Selected"));

         WindowIcon = FontAwesomeIcon.Link;
      }

      #endregion

      #region Expand & Collapse

      /// <summary>
      /// Загрузить данные из памяти при расширении таблицы
      /// </summary>
      private void InitializeCurrentTab()
      {
         // Отображение правого элемента управления
         Filter = _filterService.GetFilterViewModel();
         // Установка состояния правого элемента управления
         Filter.ApplyFilterModel(_filterState == null ? null : _filterState.Filter, 0);

         // Stops a second load thread from starting while one is already running.
         if (Loading) return;
         Loading = true;

         // Запуск потока
         _loadingThread = new Thread(Load);
         // As a foreground thread it keeps the process alive until it finishes, or until Save
         // aborts it.
         _loadingThread.IsBackground = false;
         _loadingThread.Start();
      }

      /// <summary>
      /// Сохранить данные в памяти перед закрытием таблицы
      /// </summary>
      public void Save()
      {
         // Прерывание генерации строк при закрытии вкладки
         if (_loadingThread != null)
         {
            // Load catches the resulting ThreadAbortException, so closing during a load stops it
            // quietly.
            _loadingThread.Abort();
         }

         // Рекдактируем и сохраняем фильтр
         if (Filter == null) return;
         // Captures the current editor contents together with whether the filter was applied, so
         // Load can choose Filter or Reset next time.
         _filterState = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
      }

      #endregion

      #region Methods

      #region Long-Running

      /// <summary>
      /// Запуск долгой операции обновления данных и фильтрации
      /// </summary>
      private void Load()
      {
         try
         {
            // Запуск процессов обработки данных
            _items = _itemService.GetRowsItems(ScanRows);
            // This step runs off the UI thread; only the property updates below are moved back to
            // it.
            _rowService.RefreshRows(_items, _canonicalChainParameterTypes);

            // Получение записей после применения фильтра
            var rows = (_filterState != null && _filterState.IsFiltered)
               ? _filterService.Filter(_items, Filter)
               : _filterService.Reset(_items);
            
            // Отображение записей в DataGrid
            RunOnUiThread(() =>
            {
               // TotalCount and HasResult come from all items, not from the filtered rows, so a
               // filter that matches nothing still gives HasResult true.
               TotalCount = _items.Count;
               Rows = rows;
               HasResult = _items.Count > 0;

               Loading = false;
            });
         }
         catch (ThreadAbortException) { }
         catch (OutOfMemoryException) { ShowWarning(() => Resources.Warning_CommonDialogs_TextBlock_OutOfMemory, null, false); }
         finally { _loadingThread = null; }
      }

      /// <summary>
      /// Долгая операция применения фильтра к данным
      /// </summary>
      private void Filter_OnExecuted(object o)
      {
         // The command does nothing until Load has set _items.
         if (_items == null) return;
         Rows = _filterService.Filter(_items, Filter);
      }

      /// <summary>
      /// Долгая операция сброса фильтра к данным
      /// </summary>
      private void Reset_OnExecuted(object o)
      {
         // Reset runs only while the filter service reports an active filter.
         if (!_filterService.IsFiltered) return;
         Rows = _filterService.Reset(_items);
      }

      #region Links

      private void SourceURL(ReportRow model)
      {
          // Parameters is read through dynamic, so the member name is resolved at run time and a
          // row without it throws a RuntimeBinderException.
          SafeGoUrl(((dynamic)model.Parameters).SourceURL.Value);
      }

      private void SourceCanonicalURL(ReportRow model)
      {
          SafeGoUrl(((dynamic)model.Parameters).SourceCanonicalURL.Value);
      }

      private void TargetCanonicalURL(ReportRow model)
      {
          SafeGoUrl(((dynamic)model.Parameters).TargetCanonicalURL.Value);
      }

      private void SafeGoUrl(string url)
      {
         // Empty cells make the link click do nothing rather than open an empty address.
         if (string.IsNullOrEmpty(url)) return;

         GoUrl(url);
      }

      #endregion

      #endregion

      #region Exports

      /// <summary>
      /// Долгая операция экспорта данных таблицы
      /// </summary>
      private void ExportCurrent_OnExecuted(object o)
      {
         // ParameterType.CanonicalChains is turned into its enum name. When all rows are selected,
         // the result is that name, then "CommonDialogs_SelectionType_All" with _tabType added,
         // then _exportFiltersName.
         var selectionName = string.Concat(ParameterType.CanonicalChains,
            _isAllRowSelected ? string.Format("CommonDialogs_SelectionType_All{0}", _tabType) : "CommonDialogs_SelectionType_Selected",
            _exportFiltersName);

         // The export reads from the bound grid, so BindDataGrid must have run first.
         _exportRowsService.Export(_dataGrid, Resources.Services_DataGrids_ExportWorksheetTitle, selectionName);
      }

      #endregion

      #endregion

      #region Events

      /// <summary>
      /// Событие смены состояния фильтра
      /// </summary>
      private void FilterService_OnIsFilteredChanged(bool isFiltered)
      {
         IsFiltered = isFiltered;
      }

      #endregion
   }
}
