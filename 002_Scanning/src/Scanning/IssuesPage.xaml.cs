/*
 * View model for a dialog that lists the issues found for one scanned link record. Initialize
 * stores the record, builds the set of issue parameter types, subscribes to the filter service's
 * filtered-state event and starts a background load. LoadData fetches the items, prepares the
 * filter and row services, has the UI thread build the filter editor, and finally publishes the
 * rows and counts on the UI thread. The filter editor's state is kept in a static field by Save,
 * so it carries over to the next instance and is reapplied by LoadFilter. SetDataGrid depends on
 * the parameter set built in Initialize.
 */
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Core;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Scanning
{
	internal sealed class ScanResultsViewModel : DialogViewModel
	{
		/// <summary>
		/// Static, so the saved filter outlives this instance; Save writes it and LoadFilter reads
		/// it.
		/// </summary>
		private static FilterStateModel _filterState;

		private readonly IIssueItemService _itemService;
		private readonly IIssueRowsUpdater _rowService;
		private readonly IIssueColumnInitializer _dataGridService;
		private readonly IIssueFilter _filterService;
		private readonly IGridExporter _exportRowsService;
		private readonly ICultureService _langService;

		private HashSet<IssueParameterType> _issueParameterTypes;
		private List<IssueItem2> _items;
		private BaseDataGrid _dataGrid;

		private bool _loading;
		private List<IssueRow> _rows;
		private int _totalCount;
		private bool _isFiltered;
		/// <summary>
		/// Stays null until loading finishes; then it is true when at least one item was loaded and
		/// false when none were.
		/// </summary>
		private bool? _hasResult;
		private FilterEditorViewModel _filter;

		public LinkRecord ScanRow { get; private set; }

		public ICommand ClickRowURLCommand { get; private set; }

		public ICommand CopyRowURLCommand { get; private set; }

		public ICommand FilterCommand { get; private set; }

		public ICommand ResetCommand { get; private set; }

		public ICommand ExportCurrentCommand { get; private set; }

		#region Constructors

		public ScanResultsViewModel(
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

			ClickRowURLCommand = new RelayCommand(ClickRowURL);
			CopyRowURLCommand = new RelayCommand(CopyRowURL);

			FilterCommand = new RelayCommand(ApplyFilter);
			ResetCommand = new RelayCommand(Reset);
			ExportCurrentCommand = new RelayCommand(ExportCurrent);
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Call this before SetDataGrid, because column setup uses the parameter set built here.
		/// </summary>
		public void Initialize(LinkRecord scanRowModel)
		{
			ScanRow = scanRowModel;

			// The set holds every IssueParameterType value except FromURL.
			_issueParameterTypes = new HashSet<IssueParameterType>(
				Enum.GetValues(typeof(IssueParameterType)).Cast<IssueParameterType>().Where(p => p != IssueParameterType.FromURL).ToList());

			_itemService.Initialize(_issueParameterTypes);
			_filterService.IsFilteredChanged += _filterService_IsFilteredChanged;

			Load();
		}

		public void SetDataGrid(BaseDataGrid dataGrid)
		{
			_dataGrid = dataGrid;

			_dataGridService.InitColumns(_dataGrid, p => ColumnType.Text, _issueParameterTypes);
		}

		#endregion

		#region Properties

		public bool Loading
		{
			get { return _loading; }
			set { SetProperty(ref _loading, value, nameof(Loading), null); }
		}

		public List<IssueRow> Rows
		{
			get { return _rows; }
			set { SetProperty(ref _rows, value, nameof(Rows), null); }
		}

		public int TotalCount
		{
			get { return _totalCount; }
			set { SetProperty(ref _totalCount, value, nameof(TotalCount), null); }
		}

		public bool IsFiltered
		{
			get { return _isFiltered; }
			set { SetProperty(ref _isFiltered, value, nameof(IsFiltered), null); }
		}

		public bool? HasResult
		{
			get { return _hasResult; }
			set { SetProperty(ref _hasResult, value, nameof(HasResult), null); }
		}

		public FilterEditorViewModel Filter
		{
			get { return _filter; }
			set { SetProperty(ref _filter, value, nameof(Filter), null); }
		}

		#endregion

		/// <summary>
		/// Stores only when a filter editor exists, so saving before LoadFilter has run keeps any
		/// earlier saved state.
		/// </summary>
		public void Save()
		{
			if (Filter != null)
			{
				_filterState = new FilterStateModel(Filter.CreateFilterModel(), IsFiltered);
			}
		}

		#region Private Methods

		private void Load()
		{
			// Stops a second load from starting while one is running; Loading is cleared in the UI
			// callback at the end of LoadData.
			if (Loading)
			{
				return;
			}

			Loading = true;

			Task.Factory.StartNew(LoadData);
		}

		private void LoadItemPage()
		{
			RunOnUiThread(LoadFilter);
		}

		private void ApplyFilter(object obj)
		{
			// The items are null until LoadData has fetched them, so filtering before then does
			// nothing.
			if (_items == null)
			{
				return;
			}

			Rows = _filterService.Filter(_items, Filter);
		}

		private void Reset(object obj)
		{
			// Nothing is reset unless the filter service reports an active filter.
			if (!_filterService.IsFiltered)
			{
				return;
			}

			Rows = _filterService.Reset(_items);
		}

		private void ExportCurrent(object obj)
		{
			_exportRowsService.Export(_dataGrid, "Duplicated", ParameterType.Issues.ToString());
		}

		private void ClickRowURL(object obj)
		{
			GoUrl(ScanRow.Url);
		}

		private void CopyRowURL(object obj)
		{
			Clipboard.SetText(ScanRow.Url);
		}

		/// <summary>
		/// Copies the service's filtered flag into the bindable IsFiltered property.
		/// </summary>
		private void _filterService_IsFilteredChanged(bool isFiltered)
		{
			IsFiltered = isFiltered;
		}

		#endregion

		#region Load

		private void LoadData()
		{
			// Culture is set on this background thread too, so text built during loading follows
			// the app's language.
			_langService.SetAppCulture(System.Threading.Thread.CurrentThread);
			// This runs on the worker thread; the scan record's Id selects which items to fetch.
			_items = _itemService.GetItems(ScanRow.Id);

			_filterService.Initialize(_issueParameterTypes, _itemService);
			// This only queues LoadFilter on the UI thread, and the worker continues with the rows
			// while the editor is built there.
			LoadItemPage();
			_rowService.RefreshRows(_items, _issueParameterTypes);

			var rows = _filterService.Reset(_items);

			// The bindable properties are set on the UI thread, with the count and rows published
			// before Loading is cleared.
			RunOnUiThread(() =>
			{
				TotalCount = _items.Count;
				Rows = rows;
				Loading = false;
				HasResult = _items.Count != 0;
			});
		}

		private void LoadFilter()
		{
			var filterViewModel = _filterService.GetFilterViewModel();

			Filter = filterViewModel;

			if (_filterState != null)
			{
				// Reapplies a filter saved by an earlier instance; the saved IsFiltered flag is
				// not read here.
				Filter.ApplyFilterModel(_filterState.Filter, 0);
			}
		}

		#endregion
	}
}
