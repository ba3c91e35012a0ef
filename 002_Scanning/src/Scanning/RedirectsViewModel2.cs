using FontAwesome.WPF;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.Models.Filters;
using VelneRio.ViewModels.Types;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Collections.Generic;
using VelneRio.Properties;

namespace Scanning
{
    /// <summary>
    /// ViewModel экспорта списка редиректов. Подкласс DialogViewModel
    /// </summary>
    sealed class RedirectsViewModel2 : DialogViewModel
    {
        #region Static Fields

        /// <summary>
        /// Static, so the last saved filter outlives this dialog and is restored the next time any
        /// instance initializes. Null until Save has run once with a filter present.
        /// </summary>
        static FilterStateModel _filterState = null;

        #endregion

        #region Inner Fields

        readonly IRedirectItemService _itemService;
        readonly IRedirectRowsUpdater _rowService;
        readonly IRedirectColumnInitializer _dataGridService;
        readonly IRedirectFilter _filterService;
        readonly IGridExporter _exportRowsService;
        readonly Dictionary<RedirectParameterType, Action<RowPayload>> _linkDictionary; // описание: словарь Type с методами, которые принимают только один параметр типа RowPayload             
        bool _isAllRowSelected;
        TabType _tabType;
        HashSet<RedirectParameterType> _redirectParameterTypes; // описание: текущий заголовок Redirects. HashSet - только уникальные значения. Избегает дубликаты

        #endregion

        #region Private Fields

        List<RedirectResultRow> _items;
        Thread _loadingThread; // описание: дополнительно создается поток для загрузки
        BaseDataGrid _dataGrid;
        string _exportFiltersName;
        ICommand _filterCommand; // описание: организовываем комманду для кнопки фильтра, чтобы фильтровать по условиям
        ICommand _resetCommand; // описание: организовываем комманду для кнопки сброса, чтобы очищать все фильтры
        ICommand _exportCurrentCommand; // описание: организовываем комманду для кнопки экспорта, чтобы экспортировать список в отдельный файл
        FontAwesomeIcon _windowIcon;
        string _windowName;
        string _tableName;
        string _typeName;
        FilterEditorViewModel _filter;
        List<LinkRecord> _scanRows;
        bool _loading;
        List<RowPayload> _rows;
        int _totalCount;
        bool _isFiltered;
        bool? _hasResult;

        #endregion

        /// <summary>
        /// Создание ViewModel окна экспорта редиректов
        /// </summary>
        /// <param name="redirectService">Вся логика редиректов в одном классе</param>
        /// <param name="rowService">Сервис обновления строк в exportWindow</param>
        /// <param name="dataGridService">Сервис для работы с DataGrid и его содержимым</param>
        /// <param name="filterService">Сервис фильтров для различных окон</param>
        /// <param name="exportRowsService">Сервис экспорта таблиц</param>
        public RedirectsViewModel2(IRedirectItemService redirectService, IRedirectRowsUpdater rowService, IRedirectColumnInitializer dataGridService,
                                                IRedirectFilter filterService, IGridExporter exportRowsService)
        {
            _itemService = redirectService;
            _rowService = rowService;
            _dataGridService = dataGridService;
            _filterService = filterService;
            _exportRowsService = exportRowsService;

            FilterCommand = new RelayCommand(FilterRows);
            ResetCommand = new RelayCommand(Reset);
            ExportCurrentCommand = new RelayCommand(ExportCurrent);

            _linkDictionary = new Dictionary<RedirectParameterType, Action<RowPayload>>()
            {
                { RedirectParameterType.SourceURL, SourceURL },
                { RedirectParameterType.DestinationURL, DestinationURL },
            };
        }

        /// <summary>
        /// Инициализация окна экспорта
        /// </summary>
        /// <param name="scanRows">Список строк</param>
        /// <param name="isAllRows">Решает выбрано ли все</param>
        /// <param name="tabType">Тип таба</param>
        /// <param name="exportFiltersName">Часть имени файла экспорта</param>
        public void Initialize(List<LinkRecord> scanRows, bool isAllRows, TabType tabType, string exportFiltersName)
        {
            ScanRows = scanRows;
            _isAllRowSelected = isAllRows; // описание: решает брать по выделению или всех строк
            _tabType = tabType; // описание: тип таба
            _exportFiltersName = exportFiltersName;

            // Every value of RedirectParameterType becomes a column; the same set is shared by the
            // item, filter, row and column services so their columns stay aligned.
            _redirectParameterTypes = new HashSet<RedirectParameterType>(Enum.GetValues(typeof(RedirectParameterType)).Cast<RedirectParameterType>().ToList()); // описание: тут будут хранится все имена столбцов Redirects. Инициализация _redirectParameterTypes и получение Type в enum параметры Redirects
            _itemService.Initialize(_redirectParameterTypes);
            _filterService.Initialize(_redirectParameterTypes);
            // IsFiltered follows the filter service's own state through this event rather than
            // being set by FilterRows or Reset.
            _filterService.IsFilteredChanged += RedirectsExportWindowViewModel_IsFilteredChanged;

            ApplyLabelText(); // описание: применяем лейблы в окне экспорта
            ApplySelectedFilter();
            ApplySelectedFilters();

        }

        /// <summary>
        /// Принимает класс с DataGrid, чтобы с ним работать
        /// </summary>
        /// <param name="dataGrid">Входной DataGrid</param>
        public void BindDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            // Link clicks are routed through _linkDictionary by the column's parameter type.
            _dataGrid.LinkClick += DataGridOnLinkClick; // описание: нажатие на ссылку в таблице        
            // GetColumnType makes only the types present in _linkDictionary into link columns, so
            // adding an entry there both makes the column clickable and gives it a handler.
            _dataGridService.InitColumns(_dataGrid, GetColumnType, _redirectParameterTypes);      
        }

        #region Bindable Properties

        /// <summary>
        /// Происходит ли загрузка
        /// </summary>
        public bool Loading { get => _loading; set { SetProperty(ref _loading, value, StringTable.a(1519), null); } }

        /// <summary>
        /// Список строк со всеми данными
        /// </summary>
        public List<RowPayload> Rows { get => _rows; set { SetProperty(ref _rows, value, StringTable.a(1527), null); } }

        /// <summary>
        /// Общее количество строк
        /// </summary>
        public int TotalCount { get => _totalCount; set { SetProperty(ref _totalCount, value, StringTable.a(1532), null); } }

        /// <summary>
        /// Фильтруется ли список и если да, то найдено ли что-нибудь
        /// </summary>
        public bool IsFiltered { get => _isFiltered; set { SetProperty(ref _isFiltered, value, StringTable.a(3630), null); } }

        /// <summary>
        /// найдено ли что-нибудь
        /// </summary>
        public bool? HasResult { get => _hasResult; set { SetProperty(ref _hasResult, value, StringTable.a(1390), null); } }
        /// <summary>
        /// Нужна для кнопки фильтра, чтобы фильтровать по условиям
        /// </summary>
        public ICommand FilterCommand { get => _filterCommand; private set => _filterCommand = value; }

        /// <summary>
        /// Нужна для кнопки сброса, чтобы очищать все фильтры
        /// </summary>
        public ICommand ResetCommand { get => _resetCommand; private set => _resetCommand = value; }

        /// <summary>
        /// Нужна для кнопки экспорта, чтобы экспортировать список в отдельный файл
        /// </summary>
        public ICommand ExportCurrentCommand { get => _exportCurrentCommand; private set => _exportCurrentCommand = value; }

        /// <summary>
        /// Иконка окна
        /// </summary>
        public FontAwesomeIcon WindowIcon { get => _windowIcon; private set => _windowIcon = value; }

        /// <summary>
        /// Само имя окна
        /// </summary>
        public string WindowName { get => _windowName; private set => _windowName = value; }

        /// <summary>
        /// Имя таблицы в окне
        /// </summary>
        public string TableName { get => _tableName; private set => _tableName = value; }

        /// <summary>
        /// Тип таблицы
        /// </summary>
        public string TypeName { get => _typeName; private set => _typeName = value; }

        /// <summary>
        /// Может создать и изменить фильтр
        /// </summary>
        public FilterEditorViewModel Filter { get => _filter; private set => _filter = value; }

        /// <summary>
        /// Список сканированных строк
        /// </summary>
        public List<LinkRecord> ScanRows { get => _scanRows; private set => _scanRows = value; }
        #endregion

        #region Methods

        // описание: этот метод отвечает за сохранение фильтр состояний
        /// <summary>
        /// Останавливает загрузку и сохраняет состояние фильтра
        /// </summary>
        public void Save()
        {
            // The loader is stopped first so it cannot publish rows after the filter state is
            // captured.
            if (_loadingThread != null)
                _loadingThread.Abort();

            // The filter editor's model is stored with the current IsFiltered flag; LoadRows
            // reapplies it next time only when that flag is true.
            if (Filter != null)
                _filterState = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
        }

        #endregion


        #region Private Methods
        // описание: запуск загрузки строк в отдельном потоке
        void ApplySelectedFilters()
        {
            // Loading guards against starting a second loader while one is still running.
            if (_loading)
                return;
            else
                Loading = true;

            // This runs on a separate thread so the window stays responsive while rows are built.
            _loadingThread = new Thread(LoadRows) { IsBackground = false };
            _loadingThread.Start();
        }

        // описание: загрузка строк, применение сохраненного фильтра и вывод результата в UI
        void LoadRows()
        {
            try
            {
                _items = _itemService.GetRowsItems(ScanRows);
                _rowService.RefreshRows(_items, _redirectParameterTypes);

                List<RowPayload> rows;
                // A saved filter is applied only if it was saved as active; otherwise the full
                // list is used. Filtering goes through Filter, which ApplySelectedFilter already
                // restored from the same saved state, so Initialize must call ApplySelectedFilter
                // before ApplySelectedFilters starts this thread.
                if (_filterState != null && _filterState.IsFiltered)
                    rows = _filterService.Filter(_items, Filter);
                else
                    rows = _filterService.Reset(_items);

                // Bound properties are set on the UI thread; TotalCount always counts every loaded
                // item, while Rows may be the filtered subset, so a filter that matches nothing
                // still gives HasResult true when items exist.
                RunOnUiThread(() =>
                {
                    TotalCount = _items.Count;
                    Rows = rows;
                    Loading = false;
                    HasResult = _items.Count != 0;
                });
            }
            catch (ThreadAbortException)
            {
            }
            catch (OutOfMemoryException)
            {
                // Loading is not reset on this path, so the window stays in its loading state
                // after the warning.
                ShowWarning(() => Resources.Warning_CommonDialogs_TextBlock_OutOfMemory, null, false);
            }
            finally
            {
                // Cleared on every exit path so Save does not abort a thread that has already
                // finished.
                _loadingThread = null;
            }
        }

        void DataGridOnLinkClick(GridEventArgs args)
        {
            if (args.Item is RowPayload)
            {
                RowPayload model = (RowPayload)args.Item;

                // The click parameter is expected to be a RedirectParameterType; the indexer
                // throws KeyNotFoundException for a type with no entry, so only link columns
                // should raise this event.
                RedirectParameterType type = (RedirectParameterType)args.Parameter;

                _linkDictionary[type]?.Invoke(model); // описание: возвращет action по типу. Прим: Нажали на source_url -> перешли на SourceURL, куда передалась строка
            }
        }

        // описание: это метод нужен для определения типа
        ColumnType GetColumnType(RedirectParameterType type)
        {
            if (_linkDictionary.ContainsKey(type))
                return ColumnType.LinkText; // описание: вернем тип Link
            else
                return ColumnType.Text; // описание: вернем тип Text
        }

        /// <summary>
        /// применениие лейбов на окно экспорта
        /// </summary>
        void ApplyLabelText()
        {
            WindowIcon = FontAwesomeIcon.Exchange;
            WindowName = Resources.Redirects_Name_TextBlock;
            TableName = string.Format(Resources.CommonDialogs_LabelFormat_CurrentTable, Resources.ResourceManager.GetString(string.Format(StringTable.a(1392), _tabType))); // описание: объявление текущей таблице + значение хэдера
            TypeName = string.Format(Resources.CommonDialogs_LabelFormat_SelectionType, Resources.ResourceManager.GetString(string.Format(StringTable.a(1345), _isAllRowSelected ? StringTable.a(1322) : StringTable.a(1324)))); // описание: объявление типа: все строки или выделение
        }

        /// <summary>
        /// наложение фильтра
        /// </summary>
        void ApplySelectedFilter()
        {
            Filter = _filterService.GetFilterViewModel(); // описание: создаем фильтр и применяем к нему сохраненное состояние

            // Null when nothing was saved yet; the editor then starts from its default state.
            Filter.ApplyFilterModel(_filterState?.Filter, 0);
        }

        void FilterRows(object obj)
        {
            // Filtering before the background load has produced items does nothing.
            if (_items == null)
                return;

            Rows = _filterService.Filter(_items, Filter);
        }

        void Reset(object obj)
        {
            // Reset is skipped when no filter is active, so the list is not rebuilt needlessly.
            if (!_filterService.IsFiltered)
                return;

            Rows = _filterService.Reset(_items);
        }

        void ExportCurrent(object obj)
        {
            // The file name is the Redirects prefix, then a tab-specific part for all rows or a
            // fixed part for a selection, then the caller's filter name.
            string fileName = string.Concat(ParameterType.Redirects, _isAllRowSelected ? string.Format(StringTable.a(1337), _tabType) : StringTable.a(1330), _exportFiltersName);         
                            
            _exportRowsService.Export(_dataGrid, StringTable.a(1701), fileName);
        }

        void SourceURL(RowPayload model)
        {
            SafeGoUrl(model.Parameters.SourceURL.Value);
        }

        void DestinationURL(RowPayload model)
        {
            SafeGoUrl(model.Parameters.DestinationURL.Value);
        }

        /// <summary>
        /// Empty or null addresses are ignored so clicking a blank cell opens nothing.
        /// </summary>
        void SafeGoUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            else
                GoUrl(url);
        }

        #endregion

        #region Events
        // описание: было/стало (фильтр или нет)
        private void RedirectsExportWindowViewModel_IsFilteredChanged(bool isFiltered)
        {
            IsFiltered = isFiltered;
        }
        #endregion

    }
}
