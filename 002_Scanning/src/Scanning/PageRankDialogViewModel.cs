/*
 * Backs a WPF dialog that lists the outgoing links, incoming links or redirect target of a page in
 * a grid, with back and forward navigation between the lists viewed. Initialize must run first: it
 * stores the state and seeds the history, and SetDataGrid then reads that state's parameter set to
 * build the columns. Clicking a link cell or using a row command either opens a URL or calls
 * Navigate, which pushes a new history entry. ShowHistoryEntry is the single place where the grid
 * rows, window icon and titles are refreshed from an entry. Selection changes cache the selected
 * rows, and most commands' can-execute checks read that cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Web;
using System.Windows;
using System.Windows.Input;
using FontAwesome.WPF;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Modules.PageRank;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs.PageRank;
using VelneRio.ViewModels.Types;
using VelneRio.Views.Dialogs;
using Xceed.Wpf.DataGrid;

namespace Scanning
{
	internal sealed class PageRankDialogViewModel : DialogViewModel
	{
		/// <summary>
		/// Builds the grid columns in SetDataGrid; GetColumnType is passed to it to choose each
		/// column's type.
		/// </summary>
		private readonly IPageRankColumnInitializer _dataGridService;

		private readonly IGridExporter _exportRowsService;

		/// <summary>
		/// Maps each clickable column parameter to its click handler. Its keys also decide which
		/// columns GetColumnType renders as links, so the two stay in step.
		/// </summary>
		private readonly Dictionary<PageRankParameterType, Action<LinkModel>> _linkDictionary;

		/// <summary>
		/// Every list viewed, in order; _historyIndex marks the entry on screen, and entries after
		/// it are the forward history.
		/// </summary>
		private readonly List<PageRankDialogViewModel.HistoryEntry> _history;

		/// <summary>
		/// Refreshed on every selection change; may be null when the grid reports no selection.
		/// </summary>
		private List<LinkModel> _selectedRows;

		private BaseDataGrid _dataGrid;

		private bool _hasSelected;

		/// <summary>
		/// Set only when exactly one row is selected, and null otherwise; the single-row commands
		/// depend on it.
		/// </summary>
		private LinkModel _singleRow;

		/// <summary>
		/// Kept equal to the position of the shown entry by ShowHistoryEntry, so Prev and Next step
		/// from it.
		/// </summary>
		private int _historyIndex;

		private LinkModel _currentLink;

		private ObservableRangeCollection<LinkModel> _links;

		private FontAwesomeIcon _windowIcon;

		private string _windowName;

		private string _directionLink;

		/// <summary>
		/// ClickRowURL and CopyRowURL are created without a can-execute predicate, so their
		/// enablement does not follow the selection.
		/// </summary>
		public PageRankDialogViewModel(IPageRankColumnInitializer dataGridService, IGridExporter exportRowsService)
		{
			this._dataGridService = dataGridService;
			this.PrevCommand = new RelayCommand(new Action<object>(this.ExecutePrev), new Predicate<object>(this.CanPrev));
			this.NextCommand = new RelayCommand(new Action<object>(this.ExecuteNext), new Predicate<object>(this.CanNext));
			this.OutgoingLinksCommand = new RelayCommand(new Action<object>(this.ExecuteOutgoingLinks), new Predicate<object>(this.CanOutgoingLinks));
			this.IncomingLinksCommand = new RelayCommand(new Action<object>(this.ExecuteIncomingLinks), new Predicate<object>(this.CanIncomingLinks));
			this.TargetLinkCommand = new RelayCommand(new Action<object>(this.ExecuteTargetLink), new Predicate<object>(this.CanTargetLink));
			this.IgnoreSelectedCommand = new RelayCommand(new Action<object>(this.ExecuteIgnoreSelected), new Predicate<object>(this.CanIgnoreSelected));
			this.ExportCommand = new RelayCommand(new Action<object>(this.ExecuteExport), new Predicate<object>(this.CanExport));
			this.OpenURLInBrowserCommand = new RelayCommand(new Action<object>(this.ExecuteOpenUrlInBrowser), new Predicate<object>(this.CanOpenUrlInBrowser));
			this.ViewSourcePageCommand = new RelayCommand(new Action<object>(this.ExecuteViewSourcePage), new Predicate<object>(this.CanViewSourcePage));
			this.ClickRowURLCommand = new RelayCommand(new Action<object>(this.ExecuteClickRowUrl));
			this.CopyRowURLCommand = new RelayCommand(new Action<object>(this.ExecuteCopyRowUrl));
			// Six column parameters are clickable. Three of them (Link, TargetRedirect,
			// CanonicalURL) open a URL, and the other three move the dialog to another list.
			Dictionary<PageRankParameterType, Action<LinkModel>> dictionary = new Dictionary<PageRankParameterType, Action<LinkModel>>();
			dictionary.Add(PageRankParameterType.Link, new Action<LinkModel>(this.Link));
			dictionary.Add(PageRankParameterType.OutgoingLinks, new Action<LinkModel>(this.OutgoingLinks));
			dictionary.Add(PageRankParameterType.IncomingLinks, new Action<LinkModel>(this.IncomingLinks));
			dictionary.Add(PageRankParameterType.TargetLink, new Action<LinkModel>(this.TargetLink));
			dictionary.Add(PageRankParameterType.TargetRedirect, new Action<LinkModel>(this.TargetRedirect));
			dictionary.Add(PageRankParameterType.CanonicalURL, new Action<LinkModel>(this.CanonicalURL));
			this._linkDictionary = dictionary;
			this._history = new List<PageRankDialogViewModel.HistoryEntry>();
			this._exportRowsService = exportRowsService;
		}

		public ICommand PrevCommand { get; private set; }

		public ICommand NextCommand { get; private set; }

		public ICommand OutgoingLinksCommand { get; private set; }

		public ICommand IncomingLinksCommand { get; private set; }

		public ICommand TargetLinkCommand { get; private set; }

		public ICommand IgnoreSelectedCommand { get; private set; }

		public ICommand ExportCommand { get; private set; }

		public ICommand OpenURLInBrowserCommand { get; private set; }

		public ICommand ViewSourcePageCommand { get; private set; }

		public ICommand ClickRowURLCommand { get; private set; }

		public ICommand CopyRowURLCommand { get; private set; }

		public PRServiceState State { get; private set; }

		public IgnoreUrlsViewModel IgnoreURLs { get; private set; }

		/// <summary>
		/// Appends the first entry and shows it. The target parameter must be IncomingLinks,
		/// OutgoingLinks or TargetLink, or ShowHistoryEntry throws NotSupportedException. Existing
		/// history is not cleared, so a second call appends another entry.
		/// </summary>
		public void Initialize(LinkModel link, PageRankParameterType targetParameter, PRServiceState state, IgnoreUrlsViewModel ignoreURLs)
		{
			PageRankDialogViewModel.HistoryEntry item = new PageRankDialogViewModel.HistoryEntry(link, targetParameter);
			this.State = state;
			this.IgnoreURLs = ignoreURLs;
			this._history.Add(item);
			this.ShowHistoryEntry(item);
		}

		/// <summary>
		/// Must follow Initialize, since it reads State.Parameters. The base columns come from
		/// InitDataGrid, and the extra columns are appended afterwards.
		/// </summary>
		public void SetDataGrid(BaseDataGrid dataGrid)
		{
			this._dataGrid = dataGrid;
			this._dataGrid.SelectionChanged += new DataGridSelectionChangedEventHandler(this.OnSelectionChanged);
			this._dataGrid.LinkClick += this.OnLinkCellClick;
			HashSet<PageRankParameterType> parameters = this.State.Parameters;
			this._dataGridService.InitDataGrid(this._dataGrid, new Func<PageRankParameterType, ColumnType>(this.GetColumnType), parameters);
			// Keeps only parameters whose numeric value lies in 5 to 54 inclusive. They are sorted
			// ascending, so the extra columns appear in enum order whatever order the set holds
			// them in.
			IEnumerable<PageRankParameterType> source = from a in parameters
			where (int)a >= 5 && (int)a <= 54
			select a;
			IEnumerable<PageRankParameterType> enumerable = from a in source
			orderby a
			select a;
			using (IEnumerator<PageRankParameterType> enumerator = enumerable.ToList().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PageRankParameterType type = enumerator.Current;
					this._dataGridService.AddColumn(new Func<PageRankParameterType, ColumnType>(this.GetColumnType), type);
				}
			}
		}

		public LinkModel CurrentLink
		{
			get
			{
				return this._currentLink;
			}
			private set
			{
				this.SetProperty<LinkModel>(ref this._currentLink, value, "CurrentLink", null);
			}
		}

		public ObservableRangeCollection<LinkModel> Links
		{
			get
			{
				return this._links;
			}
			private set
			{
				this.SetProperty<ObservableRangeCollection<LinkModel>>(ref this._links, value, "Links", null);
			}
		}

		public FontAwesomeIcon WindowIcon
		{
			get
			{
				return this._windowIcon;
			}
			private set
			{
				this.SetProperty<FontAwesomeIcon>(ref this._windowIcon, value, "WindowIcon", null);
			}
		}

		public string WindowName
		{
			get
			{
				return this._windowName;
			}
			private set
			{
				this.SetProperty<string>(ref this._windowName, value, "WindowName", null);
			}
		}

		public string DirectionLink
		{
			get
			{
				return this._directionLink;
			}
			private set
			{
				this.SetProperty<string>(ref this._directionLink, value, "DirectionLink", null);
			}
		}

		/// <summary>
		/// Drops any forward history before appending. For example, with history [A,B,C] and index
		/// 0 after two Prevs, navigating to D removes B and C, giving [A,D] with index 1.
		/// </summary>
		private void Navigate(LinkModel link, PageRankParameterType parameter)
		{
			if (link == null)
			{
				throw new Exception("Указанно значение null при обработке колонки в таблице ссылок.");
			}
			if (this._history.Count - 1 > this._historyIndex)
			{
				int start = this._historyIndex + 1;
				this._history.RemoveRange(start, this._history.Count - start);
			}
			PageRankDialogViewModel.HistoryEntry item = new PageRankDialogViewModel.HistoryEntry(link, parameter);
			this._history.Add(item);
			this.ShowHistoryEntry(item);
		}

		/// <summary>
		/// Shows the list that matches the entry's parameter, then sets the titles and CurrentLink.
		/// It throws for a null entry or for any parameter other than the three list kinds.
		/// </summary>
		private void ShowHistoryEntry(PageRankDialogViewModel.HistoryEntry entry)
		{
			if (entry == null)
			{
				throw new Exception("Указанно значение null при обновлении колонки в таблице ссылок.");
			}
			// IndexOf finds the entry by reference, because HistoryEntry does not override Equals.
			// The entry must therefore be the same object stored in _history.
			this._historyIndex = this._history.IndexOf(entry);
			if (entry.Parameter == PageRankParameterType.IncomingLinks)
			{
				this.WindowIcon = FontAwesomeIcon.ArrowDown;
				this.SetLinks(entry.Link2.IncomingLinks);
			}
			else if (entry.Parameter == PageRankParameterType.OutgoingLinks)
			{
				this.WindowIcon = FontAwesomeIcon.ArrowUp;
				this.SetLinks(entry.Link2.OutgoingLinks);
			}
			else
			{
				if (entry.Parameter != PageRankParameterType.TargetLink)
				{
					throw new NotSupportedException(entry.Parameter.ToString());
				}
				this.WindowIcon = FontAwesomeIcon.Crosshairs;
				// A target view shows at most one row, and no rows when the link has no target.
				List<LinkModel> list = new List<LinkModel>();
				if (entry.Link2.TargetLink != null)
				{
					list.Add(entry.Link2.TargetLink);
				}
				this.SetLinks(list);
			}
			this.UpdateTitles(entry.Parameter);
			this.CurrentLink = entry.Link2;
		}

		/// <summary>
		/// Replaces the collection instead of changing it, so bindings receive a new Links object.
		/// A null source gives an empty list.
		/// </summary>
		private void SetLinks(List<LinkModel> links)
		{
			this.Links = ((links != null) ? new ObservableRangeCollection<LinkModel>(links) : new ObservableRangeCollection<LinkModel>());
		}

		/// <summary>
		/// Resource keys are the prefix plus the enum name, such as
		/// "DirectionLocalizedText_IncomingLinks", so a missing key yields a null title.
		/// </summary>
		private void UpdateTitles(PageRankParameterType parameter)
		{
			ResourceManager resources = Resources.ResourceManager;
			this.WindowName = resources.GetString("ViewSourcePageLocalizedText_" + parameter);
			this.DirectionLink = resources.GetString("DirectionLocalizedText_" + parameter);
		}

		/// <summary>
		/// Has no effect when already on the first entry; otherwise it shows the previous entry
		/// without changing the history.
		/// </summary>
		private void ExecutePrev(object parameter)
		{
			if (this._historyIndex <= 0)
			{
				return;
			}
			this.ShowHistoryEntry(this._history[this._historyIndex - 1]);
		}

		/// <summary>
		/// Has no effect when already on the last entry.
		/// </summary>
		private void ExecuteNext(object parameter)
		{
			if (this._history.Count - 1 <= this._historyIndex)
			{
				return;
			}
			this.ShowHistoryEntry(this._history[this._historyIndex + 1]);
		}

		/// <summary>
		/// Sends the Link value of every selected row, not only a single row, to the ignore list.
		/// </summary>
		private void ExecuteIgnoreSelected(object parameter)
		{
			if (this._selectedRows == null)
			{
				return;
			}
			List<string> list = (from s in this._selectedRows
			select (object)s.Parameters.Link.Value).Cast<string>().ToList();
			this.IgnoreURLs.SetIgnoreUrls(list);
		}

		/// <summary>
		/// The export key joins the PageRank parameter type, an underscore and the parameter of the
		/// entry currently shown.
		/// </summary>
		private void ExecuteExport(object parameter)
		{
			if (this.Links.Count <= 0)
			{
				return;
			}
			this._exportRowsService.Export(this._dataGrid, "EmptyParameterLocalizedText_", ParameterType.PageRank + "_" + this._history[this._historyIndex].Parameter);
		}

		private void ExecuteOpenUrlInBrowser(object parameter)
		{
			if (this._singleRow == null)
			{
				return;
			}
			this.GoUrl(this._singleRow.Parameters.Link.Value);
		}

		/// <summary>
		/// Unlike ExecuteOpenUrlInBrowser, this goes through SafeGoUrl, so an empty or null link is
		/// skipped.
		/// </summary>
		private void ExecuteViewSourcePage(object parameter)
		{
			if (this._singleRow == null)
			{
				return;
			}
			this.SafeGoUrl(this._singleRow.Parameters.Link.Value);
		}

		/// <summary>
		/// The single-row cache is cleared first. A selection of two or more rows therefore leaves
		/// it null, which disables the single-row commands.
		/// </summary>
		private void OnSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
		{
			this._singleRow = null;
			this._selectedRows = this._dataGrid.GetSelectedRows<LinkModel>();
			bool hasSelected;
			if (this._selectedRows != null)
			{
				hasSelected = (this._selectedRows.Count != 0);
			}
			else
			{
				hasSelected = false;
			}
			this._hasSelected = hasSelected;
			if (this._hasSelected && this._selectedRows.Count == 1)
			{
				this._singleRow = this._selectedRows[0];
			}
			this.RunDefaultAction();
		}

		/// <summary>
		/// The clicked column's parameter picks the handler. Items that are not LinkModel are
		/// ignored.
		/// </summary>
		private void OnLinkCellClick(GridEventArgs e)
		{
			LinkModel linkModel = e.Item as LinkModel;
			if (linkModel != null)
			{
				PageRankParameterType key = (PageRankParameterType)e.Parameter;
				this._linkDictionary[key](linkModel);
			}
		}

		/// <summary>
		/// Only the parameters that have a click handler are shown as link columns; all others are
		/// plain text.
		/// </summary>
		private ColumnType GetColumnType(PageRankParameterType parameter)
		{
			if (!this._linkDictionary.ContainsKey(parameter))
			{
				return ColumnType.Text;
			}
			return ColumnType.LinkText;
		}

		public void Link(LinkModel link)
		{
			this.GoUrl(link.Parameters.Link.Value);
		}

		/// <summary>
		/// Navigates only when the row reports a positive outgoing count. A zero count shows a
		/// warning instead of opening an empty list.
		/// </summary>
		public void OutgoingLinks(LinkModel link)
		{
			PageRankParameterType pageRankParameterType = PageRankParameterType.OutgoingLinks;

			if (link.Parameters.OutgoingLinks.Value > 0)
			{
				this.Navigate(link, pageRankParameterType);
				return;
			}
			this.ShowEmptyDataWarning(link, pageRankParameterType);
		}

		public void IncomingLinks(LinkModel link)
		{
			PageRankParameterType pageRankParameterType = PageRankParameterType.IncomingLinks;

			if (link.Parameters.IncomingLinks.Value > 0)
			{
				this.Navigate(link, pageRankParameterType);
				return;
			}
			this.ShowEmptyDataWarning(link, pageRankParameterType);
		}

		/// <summary>
		/// Has no effect when the row has no target, which matches CanTargetLink.
		/// </summary>
		public void TargetLink(LinkModel link)
		{
			if (link.TargetLink == null)
			{
				return;
			}
			this.Navigate(link, PageRankParameterType.TargetLink);
		}

		public void TargetRedirect(LinkModel link)
		{
			this.GoUrl(link.Parameters.TargetRedirect.Value);
		}

		public void CanonicalURL(LinkModel link)
		{
			this.GoUrl(link.Parameters.CanonicalURL.Value);
		}

		/// <summary>
		/// Calls GoUrl only for a non-empty string, where count is 0. Null or "" sets count to 1,
		/// and nothing is opened.
		/// </summary>
		private void SafeGoUrl(string url)
		{
			int count;
			if (string.IsNullOrEmpty(url))
			{
				count = 1;
			}
			else
			{
				count = 0;
			}
			if (count == 0)
			{
				this.GoUrl(url);
			}
		}

		/// <summary>
		/// The message is built from a localized format with the URL-decoded page link and the
		/// localized name of the empty parameter. For example, the key used for OutgoingLinks is
		/// "EmptyParameterLocalizedText_OutgoingLinks".
		/// </summary>
		private void ShowEmptyDataWarning(LinkModel link, PageRankParameterType parameter)
		{
			MessageDialog messageDialog = ServiceLocator.Resolve<MessageDialog>();
			string format = Resources.Warning_Main_DataGridCell_TextFormat_EmptyData;
			messageDialog.Message = string.Format(format, HttpUtility.UrlDecode(link.Parameters.Link.Value), Resources.ResourceManager.GetString("EmptyParameterLocalizedText_" + parameter));
			this.ShowDialog(new WarningMessageDialog(messageDialog), false);
		}

		/// <summary>
		/// Uses the same bounds as ExecutePrev and ExecuteNext, so a disabled button matches a
		/// no-op execute.
		/// </summary>
		private bool CanPrev(object parameter)
		{
			return this._historyIndex > 0;
		}

		private bool CanNext(object parameter)
		{
			return this._history.Count - 1 > this._historyIndex;
		}

		private void ExecuteOutgoingLinks(object parameter)
		{
			this.OutgoingLinks(this._singleRow);
		}

		private bool CanOutgoingLinks(object parameter)
		{
			return this._singleRow != null && this._singleRow.Parameters.OutgoingLinks.Value > 0;
		}

		private void ExecuteIncomingLinks(object parameter)
		{
			this.IncomingLinks(this._singleRow);
		}

		private bool CanIncomingLinks(object parameter)
		{
			return this._singleRow != null && this._singleRow.Parameters.IncomingLinks.Value > 0;
		}

		private void ExecuteTargetLink(object parameter)
		{
			this.TargetLink(this._singleRow);
		}

		private bool CanTargetLink(object parameter)
		{
			return this._singleRow != null && this._singleRow.TargetLink != null;
		}

		/// <summary>
		/// Stays disabled while State.IsWorking is true, even when rows are selected.
		/// </summary>
		private bool CanIgnoreSelected(object parameter)
		{
			return this._hasSelected && !this.State.IsWorking;
		}

		private bool CanExport(object parameter)
		{
			return this.Links.Count > 0;
		}

		private bool CanOpenUrlInBrowser(object parameter)
		{
			return this._singleRow != null;
		}

		private bool CanViewSourcePage(object parameter)
		{
			return this._singleRow != null;
		}

		/// <summary>
		/// Acts on CurrentLink, the page whose list is shown, not on the selected row.
		/// </summary>
		private void ExecuteClickRowUrl(object parameter)
		{
			this.GoUrl(this.CurrentLink.Parameters.Link.Value);
		}

		private void ExecuteCopyRowUrl(object parameter)
		{
			Clipboard.SetText(this.CurrentLink.Parameters.Link.Value);
		}

		/// <summary>
		/// One history step: the page whose links are listed and which list kind was shown. Both
		/// values are fixed at construction.
		/// </summary>
		private class HistoryEntry
		{
			private LinkModel _link;

			private PageRankParameterType _parameter;

			public LinkModel Link2
			{
				get
				{
					return this._link;
				}
				private set
				{
					this._link = value;
				}
			}

			public PageRankParameterType Parameter
			{
				get
				{
					return this._parameter;
				}
				private set
				{
					this._parameter = value;
				}
			}

			public HistoryEntry(LinkModel link, PageRankParameterType parameter)
			{
				this.Link2 = link;
				this.Parameter = parameter;
			}
		}
	}
}
