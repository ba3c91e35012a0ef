/*
 * Backs the dialog that lists ignored URLs as numbered rows and lets the user restore them,
 * meaning remove them from the ignore list, either for the selected rows or for all rows.
 * AttachDataGrid wires grid events into cached selection fields, and the commands' enabled checks
 * read those fields. Until a grid is attached, restoring the selection and opening a URL stay
 * disabled. Removals only change the in-memory collection, and Save writes the remaining URLs back
 * to roaming settings and persists them.
 */
using VelneRio.Components.Controls.DataGrids;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Scanning
{
	sealed class RestoreUrlsViewModel : DialogViewModel
	{
		readonly ISettingsProvider _settings;

		public RestoreUrlsViewModel(ISettingsProvider settings)
		{
			_settings = settings;

			// Row numbers start at 1 from the list position: [a, b] becomes entries (1, a) and (2,
			// b).
			URLs = new System.Collections.ObjectModel.ObservableRangeCollection<UrlEntry>(_settings.Roaming.PageRankIgnoreURLs.Select((_, i) => new UrlEntry(i + 1, _)));

			RestoreSelectedCommand = new RelayCommand(_RestoreSelected, _ => _hasSelected);
			RestoreAllCommand = new RelayCommand(_RestoreAll, _ => URLs.Count() > 0);
			OpenURLInBrowserCommand = new RelayCommand(_OpenURLInBrowser, _ => _singleRow != null);
		}

		public ICommand RestoreSelectedCommand { get; private set; }
		public ICommand RestoreAllCommand { get; private set; }
		public ICommand OpenURLInBrowserCommand { get; private set; }

		System.Collections.ObjectModel.ObservableRangeCollection<UrlEntry> _urls;

		public System.Collections.ObjectModel.ObservableRangeCollection<UrlEntry> URLs
		{
			get { return _urls; }
			private set { SetProperty(ref _urls, value); }
		}

		BaseDataGrid _dataGrid;
		/// <summary>
		/// These fields are written only by the selection handler.
		/// </summary>
		List<UrlEntry> _selectedRows;
		bool _hasSelected;
		UrlEntry _singleRow;

		public void AttachDataGrid(BaseDataGrid dg)
		{
			_dataGrid = dg;
			dg.SelectionChanged += _dataGrid_SelectionChanged;
			_dataGrid.LinkClick += _dataGrid_ItemClicked;
		}

		public void Save()
		{
			// Only the URL strings are kept, in current row order, so the numbers shown in the
			// grid are not stored.
			_settings.Roaming.PageRankIgnoreURLs = URLs.Select(_ => _.URL).ToList();
			VelneRio.Models.Settings.RoamingSettings.Save();
		}

		void _RestoreSelected(object arg)
		{
			var rows = _selectedRows;
			if (rows == null)
				return;

			// Selections of 50 rows or fewer are removed one at a time, and larger selections go
			// through a single RemoveRange call.
			if (rows.Count <= 50)
			{
				foreach (var row in rows)
					URLs.Remove(row);
			}
			else
				URLs.RemoveRange(rows);
		}

		void _RestoreAll(object arg)
		{
			// The collection is replaced rather than cleared. The setter goes through SetProperty,
			// so bindings pick up the new empty instance.
			URLs = new System.Collections.ObjectModel.ObservableRangeCollection<UrlEntry>();
		}

		void _OpenURLInBrowser(object arg)
		{
			if (_singleRow == null)
				return;

			SafeGoUrl(_singleRow.URL);
		}

		void _dataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
		{
			// This is cleared first so that _singleRow is set only when exactly one row is
			// selected.
			_singleRow = null;
			_selectedRows = _dataGrid.GetSelectedRows<UrlEntry>();
			_hasSelected = _selectedRows != null && _selectedRows.Count > 0;
			if (_hasSelected && _selectedRows.Count == 1)
				_singleRow = _selectedRows[0];
		}

		void _dataGrid_ItemClicked(GridEventArgs e)
		{
			// A link click opens the clicked row's URL whatever the current selection is.
			var row = e.Item as UrlEntry;
			if (row == null)
				return;

			SafeGoUrl(row.URL);
		}

		void SafeGoUrl(string url)
		{
			// Blank URLs are skipped before GoUrl is called.
			if (url.IsBlank())
				return;

			GoUrl(url);
		}
	}
}
