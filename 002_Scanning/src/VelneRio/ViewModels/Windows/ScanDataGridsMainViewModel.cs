/*
 * Backs a window with two scan-result grids, the All tab and the Filters tab. It keeps the full
 * result set and the filtered set, and CurrentResults points at whichever one matches Tab; it is
 * reassigned through UpdateCurrentResults whenever the tab or the collection instance changes.
 * SetDataGrids must run once before column setup, filtering, tab commands or RunDefaultAction,
 * because those index or iterate the grid dictionary directly. Clicks on link-style cells go
 * through a dictionary from parameter type to handler. A handler either passes a URL to GoUrl,
 * opens a detail dialog through the grid context, or shows an empty-data warning when the count is
 * zero. Several public methods wrap their work in RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewModels.Types;
using VelneRio.ViewModels.Windows.Common;
using VelneRio.Views.Dialogs;
using Scanning;
using Xceed.Wpf.DataGrid;

namespace VelneRio.ViewModels.Windows
{
	internal sealed class ScanDataGridsMainViewModel : DialogViewModel2
	{
		private readonly IScanColumnInitializer _dataGridService;
		private readonly IGridExporter _exportRowsService;
		/// <summary>
		/// Maps each clickable parameter to its click handler. GetColumnType also reads it, so
		/// adding a key both renders that column as link text and makes its cells clickable.
		/// </summary>
		private readonly Dictionary<ParameterType, Action<LinkRecord, ParameterType>> _linkDictionary;

		public System.Windows.Input.ICommand AllTabCommand { get; private set; }
		public System.Windows.Input.ICommand FiltersTabCommand { get; private set; }
		public System.Windows.Input.ICommand ExportCurrentCommand { get; private set; }

		/// <summary>
		/// Stays null until SetDataGrids and is never reassigned after that. CultureChanged checks
		/// for null; the other members assume it is set.
		/// </summary>
		private Dictionary<TabType, BaseDataGrid> _dataGrids;
		private string _exportFiltersName;

		/// <summary>
		/// Reads the filter export name only while the Filters tab is active and null otherwise.
		/// With Tab = Filters and a name of "Broken", Export builds "FiltersBroken"; on the All tab
		/// it builds just "All".
		/// </summary>
		public string WorkTask
		{
			get { return Tab == TabType.Filters ? _exportFiltersName : null; }
			set { _exportFiltersName = value; }
		}

		private GridContextViewModel _gridContext;

		public GridContextViewModel GridContext
		{
			get { return _gridContext; }
			set { SetProperty(ref _gridContext, value, nameof(GridContext), null); }
		}

		private TabType _tab;

		public TabType Tab
		{
			get { return _tab; }
			set { SetProperty(ref _tab, value, nameof(Tab), null); }
		}

		private ObservableCollection<LinkRecord> _currentResults;

		public ObservableCollection<LinkRecord> CurrentResults
		{
			get { return _currentResults; }
			set { SetProperty(ref _currentResults, value, nameof(CurrentResults), null); }
		}

		private ObservableCollection<LinkRecord> _allResults;

		public ObservableCollection<LinkRecord> AllResults
		{
			get { return _allResults; }
			private set { SetProperty(ref _allResults, value, nameof(AllResults), null); }
		}

		private ObservableCollection<LinkRecord> _filterResults;

		public ObservableCollection<LinkRecord> FilterResults
		{
			get { return _filterResults; }
			set { SetProperty(ref _filterResults, value, nameof(FilterResults), null); }
		}

		private bool _isFiltering;

		public bool IsFiltering
		{
			get { return _isFiltering; }
			set { SetProperty(ref _isFiltering, value, nameof(IsFiltering), null); }
		}

		private bool _isFiltered;

		public bool IsFiltered
		{
			get { return _isFiltered; }
			set { SetProperty(ref _isFiltered, value, nameof(IsFiltered), null); }
		}

		/// <summary>
		/// The order of the command and event setup does not matter. The link dictionary is built
		/// last and is never changed afterwards.
		/// </summary>
		public ScanDataGridsMainViewModel(IScanColumnInitializer dataGridService, 
			IGridExporter exportRowsService, ICultureService localizationService)
		{
			_dataGridService = dataGridService;
			_exportRowsService = exportRowsService;

			ExportCurrentCommand = new RelayCommand(Export);
			// The command parameter reaches BindGridEvent, which casts it to TabType. SelectAllTab
			// disables the command while the All tab is already active.
			AllTabCommand = new RelayCommand(BindGridEvent, SelectAllTab);
			// This handler can fire before any grids exist, which is why CultureChanged returns
			// early when _dataGrids is null.
			localizationService.CultureChanged += CultureChanged;
			FiltersTabCommand = new RelayCommand(BindGridEvent, SelectFiltersTab);

			var dictionary = new Dictionary<ParameterType, Action<LinkRecord, ParameterType>>();

			dictionary.Add(ParameterType.URL, URL);

			dictionary.Add(ParameterType.LinkNext, LinkNext);
			dictionary.Add(ParameterType.LinkPrev, LinkPrev);

			dictionary.Add(ParameterType.CanonicalURL, CanonicalURL);
			dictionary.Add(ParameterType.CanonicalChains, CanonicalChains);
			dictionary.Add(ParameterType.TargetRedirect, TargetRedirect);
			dictionary.Add(ParameterType.Redirects, Redirects);

			dictionary.Add(ParameterType.H1, H1);
			dictionary.Add(ParameterType.H2, H2);
			dictionary.Add(ParameterType.H3, H3);
			dictionary.Add(ParameterType.H4, H4);
			dictionary.Add(ParameterType.H5, H5);
			dictionary.Add(ParameterType.H6, H6);

			dictionary.Add(ParameterType.OutgoingLinks, OutgoingLinks);
			dictionary.Add(ParameterType.IncomingLinks, IncomingLinks);
			dictionary.Add(ParameterType.InternalLinks, InternalLinks);
			dictionary.Add(ParameterType.ExternalLinks, ExternalLinks);

			dictionary.Add(ParameterType.Images, Images);
			dictionary.Add(ParameterType.Issues, Issues);

			_linkDictionary = dictionary;
		}

		/// <summary>
		/// Replaces AllResults with an empty collection rather than null and repoints
		/// CurrentResults, so the All tab shows an empty list. It runs on the calling thread.
		/// </summary>
		public void RequestClosePreloader()
		{
			AllResults = new ObservableCollection<LinkRecord>();
			UpdateCurrentResults();
		}

		/// <summary>
		/// Drops all three collections and every grid's grouping. CurrentResults is nulled directly
		/// instead of going through UpdateCurrentResults.
		/// </summary>
		public void RunDefaultAction()
		{
			AllResults = null;
			CurrentResults = null;
			FilterResults = null;

			foreach (var dataGrid in _dataGrids.Values)
			{
				dataGrid.Items.GroupDescriptions.Clear();
			}
		}

		/// <summary>
		/// Resolves a new GridContextViewModel on each call and publishes it before the columns are
		/// built. Every grid gets its columns, with GetColumnType deciding link or plain text per
		/// parameter.
		/// </summary>
		public void InitializeScanColumns(ParameterFilter parametersState)
		{
			RunOnUiThread(() =>
			{
				if (_dataGrids == null) { throw new Exception("Check DataGrids injection"); }

				var gridContext = ServiceLocator.Resolve<GridContextViewModel>();

				gridContext.Initialize(parametersState);

				GridContext = gridContext;

				_dataGridService.InitScanColumns(parametersState, _dataGrids.Values.ToList(), GetColumnType);
			});
		}

		/// <summary>
		/// Copies rows into a new collection. CurrentResults is not reassigned here, so it keeps
		/// the old instance until the next UpdateCurrentResults.
		/// </summary>
		public void SetAllResults(List<LinkRecord> rows)
		{
			RunOnUiThread(() => { AllResults = new ObservableCollection<LinkRecord>(rows); });
		}

		/// <summary>
		/// Accepts the grids only once and throws on a second call, so the event handlers are never
		/// subscribed twice.
		/// </summary>
		public void SetDataGrids(Dictionary<TabType, BaseDataGrid> dataGrids)
		{
			if (_dataGrids != null) { throw new Exception("_dataGrids should be null."); }

			_dataGrids = dataGrids;

			foreach (var pair in _dataGrids)
			{
				pair.Value.SelectionChanged += processGridSelectionChanged;
				pair.Value.LinkClick += processLinkColumnMouseDown;
			}
		}

		/// <summary>
		/// Marks filtering as in progress and drops the previous filter rows. CurrentResults then
		/// reads null while the Filters tab is active.
		/// </summary>
		public void RunWindowAction()
		{
			RunOnUiThread(() =>
			{
				IsFiltering = true;

				FilterResults = null;

				UpdateCurrentResults();
			});
		}

		public void ApplyFilter(List<LinkRecord> rows, string groupPropertyName, string exportFilterName)
		{
			RunOnUiThread(() =>
			{
				// Grouping is cleared before the rows are replaced so an earlier group description
				// never applies to the new result set.
				_dataGrids[TabType.Filters].Items.GroupDescriptions.Clear();

				FilterResults = new ObservableCollection<LinkRecord>(rows);

				// Grouping is optional; a null or empty property name leaves the rows ungrouped.
				if (!string.IsNullOrEmpty(groupPropertyName))
				{
					var groups = _dataGrids[TabType.Filters].Items.GroupDescriptions;

					groups.Add(new DataGridGroupDescription(groupPropertyName));
				}

				WorkTask = exportFilterName;

				IsFiltering = false;
				IsFiltered = true;

				// Switches to the Filters tab. This also pushes that grid's selection to the grid
				// context and repoints CurrentResults at the new FilterResults.
				BindGridEvent(TabType.Filters);
			});
		}

		/// <summary>
		/// Undoes the state that ApplyFilter set but keeps the current tab. If Filters is active,
		/// CurrentResults becomes null.
		/// </summary>
		public void RequestClearFilters()
		{
			RunOnUiThread(() =>
			{
				_dataGrids[TabType.Filters].Items.GroupDescriptions.Clear();

				WorkTask = null;

				IsFiltering = false;
				IsFiltered = false;

				FilterResults = null;

				UpdateCurrentResults();
			});
		}

		public void AddRowToFilters(LinkRecord row)
		{
			RunOnUiThread(() =>
			{
				// CurrentResults only has to be reassigned when a new collection instance is
				// created. Later rows added to the same ObservableCollection reach the view
				// through collection-change notifications.
				if (FilterResults == null)
				{
					FilterResults = new ObservableCollection<LinkRecord>();

					UpdateCurrentResults();
				}

				FilterResults.Add(row);
			});
		}

		private void processGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
		{
			ProcessGridSelectionChanged((BaseDataGrid)sender);
		}

		/// <summary>
		/// Items that are not LinkRecord are ignored. e.Parameter must be a ParameterType key in
		/// _linkDictionary, or the lookup throws KeyNotFoundException.
		/// </summary>
		private void processLinkColumnMouseDown(GridEventArgs e)
		{
			var model = e.Item as LinkRecord;

			if (model == null) { return; }

			var link = (ParameterType) e.Parameter;
			_linkDictionary[link](model, link);
		}

		private ColumnType GetColumnType(ParameterType parameterType)
		{
			return _linkDictionary.ContainsKey(parameterType) ? ColumnType.LinkText : ColumnType.Text;
		}

		/// <summary>
		/// Refreshes the grid context's selected rows from the target grid before changing Tab,
		/// then repoints CurrentResults. A tab with no grid throws.
		/// </summary>
		private void BindGridEvent(object parameter)
		{
			BaseDataGrid dataGrid;
			var tab = (TabType) parameter;

			if (_dataGrids.TryGetValue(tab, out dataGrid)) { ProcessGridSelectionChanged(dataGrid); } 
			else { throw new KeyNotFoundException("TabType " + tab); }

			Tab = tab;

			UpdateCurrentResults();
		}

		private void Export(object parameter)
		{
			_exportRowsService.Export(_dataGrids[Tab], StringTable.Get(2545), Tab + WorkTask);
		}

		private void UpdateCurrentResults()
		{
			CurrentResults = GetCurrentResults();
		}

		/// <summary>
		/// Only the All and Filters tabs are supported; any other value throws.
		/// </summary>
		private ObservableCollection<LinkRecord> GetCurrentResults()
		{
			switch (Tab)
			{
				case TabType.All:
					return AllResults;
				case TabType.Filters:
					return FilterResults;
				default:
					throw new ArgumentOutOfRangeException("TabType " + Tab);
			}
		}

		/// <summary>
		/// Relies on _gridContext having been set by InitializeScanColumns.
		/// </summary>
		private void ProcessGridSelectionChanged(BaseDataGrid dataGrid)
		{
			_gridContext.WorkTask = dataGrid.GetSelectedRows<LinkRecord>();
		}

		private void CultureChanged()
		{
			if(_dataGrids == null) { return; }

			_dataGridService.UpdateColumnsText(_dataGrids.Values.ToList());
		}

		private void URL(LinkRecord model, ParameterType type)
		{
			GoUrl(model.Parameters.URL.Value);
		}

		private void CanonicalURL(LinkRecord model, ParameterType type)
		{
			var url = (string) model.Parameters.CanonicalURL.Value;

			if (!string.IsNullOrEmpty(url)) { GoUrl(url); }
		}

		/// <summary>
		/// The count handlers share one rule: the parameter Value is cast to int, a positive count
		/// opens the matching grid-context dialog, and zero or less shows the empty-data warning.
		/// For example, Redirects = 3 calls ShowRedirects, while 0 shows the warning.
		/// </summary>
		private void CanonicalChains(LinkRecord model, ParameterType type)
		{
			var chains = (int) (model.Parameters.CanonicalChains.Value);

			if (chains > 0) { _gridContext.ShowCanonicalChainDialog(model, type); }
			else { ShowResults(model, type); }
		}

		private void TargetRedirect(LinkRecord model, ParameterType type)
		{
			var targetRedirect = (string) model.Parameters.TargetRedirect.Value;

			if (!string.IsNullOrEmpty(targetRedirect)) { GoUrl(targetRedirect); }
		}

		private void Redirects(LinkRecord model, ParameterType type)
		{
			var redirects = (int) model.Parameters.Redirects.Value;

			if (redirects > 0) { _gridContext.ShowRedirects(model, type); } else { ShowResults(model, type); }
		}

		private void Issues(LinkRecord model, ParameterType type)
		{
			var issues = (int) model.Parameters.Issues.Value;

			if (issues > 0) { _gridContext.ShowIssuesDialog(model, type); } else { ShowResults(model, type); }
		}

		/// <summary>
		/// H1 through H6 all open ShowHeadersDialog; the passed type tells which heading level was
		/// clicked.
		/// </summary>
		private void H1(LinkRecord model, ParameterType type)
		{
			var h1 = (int) model.Parameters.H1.Value;

			if (h1 > 0) { _gridContext.ShowHeadersDialog(model, type); } else { ShowResults(model, type); }
		}

		private void H2(LinkRecord model, ParameterType type)
		{
			var h2 = (int) model.Parameters.H2.Value;

			if (h2 > 0) { _gridContext.ShowHeadersDialog(model, type); } else { ShowResults(model, type); }
		}

		private void H3(LinkRecord model, ParameterType type)
		{
			var h3 = (int) model.Parameters.H3.Value;

			if (h3 > 0) { _gridContext.ShowHeadersDialog(model, type); } else { ShowResults(model, type); }
		}

		private void H4(LinkRecord model, ParameterType type)
		{
			var h4 = (int) model.Parameters.H4.Value;

			if (h4 > 0) { _gridContext.ShowHeadersDialog(model, type); } else { ShowResults(model, type); }
		}

		private void H5(LinkRecord model, ParameterType type)
		{
			var h5 = (int) model.Parameters.H5.Value;

			if (h5 > 0) { _gridContext.ShowHeadersDialog(model, type); } else { ShowResults(model, type); }
		}

		private void H6(LinkRecord model, ParameterType type)
		{
			var h6 = (int) model.Parameters.H6.Value;

			if (h6 > 0) { _gridContext.ShowHeadersDialog(model, type); } else { ShowResults(model, type); }
		}

		/// <summary>
		/// The four link counts and Images all go to ShowLinksDialog, which is told the column
		/// through type.
		/// </summary>
		private void OutgoingLinks(LinkRecord model, ParameterType type)
		{
			var links = (int) model.Parameters.OutgoingLinks.Value;

			if (links > 0) { _gridContext.ShowLinksDialog(model, type); } else { ShowResults(model, type); }
		}

		private void IncomingLinks(LinkRecord model, ParameterType type)
		{
			var links = (int) model.Parameters.IncomingLinks.Value;

			if (links > 0) { _gridContext.ShowLinksDialog(model, type); } else { ShowResults(model, type); }
		}

		private void InternalLinks(LinkRecord model, ParameterType type)
		{
			var links = (int) model.Parameters.InternalLinks.Value;

			if (links > 0) { _gridContext.ShowLinksDialog(model, type); } else { ShowResults(model, type); }
		}

		private void ExternalLinks(LinkRecord model, ParameterType type)
		{
			var links = (int) model.Parameters.ExternalLinks.Value;

			if (links > 0) { _gridContext.ShowLinksDialog(model, type); } else { ShowResults(model, type); }
		}

		private void Images(LinkRecord model, ParameterType type)
		{
			var images = (int) model.Parameters.Images.Value;

			if (images > 0) { _gridContext.ShowLinksDialog(model, type); } else { ShowResults(model, type); }
		}

		/// <summary>
		/// A null or empty next or previous URL is ignored without any message.
		/// </summary>
		private void LinkNext(LinkRecord model, ParameterType type)
		{
			var nextUrl = (string) model.Parameters.LinkNext.Value;

			if (!string.IsNullOrEmpty(nextUrl)) { GoUrl(nextUrl); }
		}

		private void LinkPrev(LinkRecord model, ParameterType type)
		{
			var prevUrl = (string) model.Parameters.LinkPrev.Value;

			if (!string.IsNullOrEmpty(prevUrl)) { GoUrl(prevUrl); }
		}

		/// <summary>
		/// The message combines the URL-decoded page URL with a resource looked up by a key. The
		/// key is the same string-table entry that Export passes, with the parameter type's name
		/// appended.
		/// </summary>
		private void ShowResults(LinkRecord model, ParameterType type)
		{
			var dialog = ServiceLocator.Resolve<MessageDialog>();

			dialog.Message = String.Format(Resources.Warning_Main_DataGridCell_TextFormat_EmptyData,
				HttpUtility.UrlDecode((string) model.Parameters.URL.Value),
				Resources.ResourceManager.GetString(StringTable.Get(2545) + type));

			ShowDialog(new WarningMessageDialog(dialog), false);
		}

		/// <summary>
		/// Both can-execute checks disable the command for the tab that is already active, so
		/// BindGridEvent never re-selects the current tab.
		/// </summary>
		private bool SelectAllTab(object parameter)
		{
			return Tab != TabType.All;
		}

		private bool SelectFiltersTab(object parameter)
		{
			return Tab != TabType.Filters;
		}
	}
}
