/*
 * Keeps the persisted list of URLs that page-rank scanning ignores and reports how many there are.
 * SetIgnoreUrls merges new URLs into the roaming setting without duplicates, and the command opens
 * a dialog built on RestoreUrlsViewModel where entries can be removed. After either change the
 * IgnoreURLsChanged event fires and RefreshStatus recomputes the bound count from the setting.
 */
using VelneRio.Models.Settings;
using System;
using System.Linq;
using System.Windows.Input;

namespace Scanning
{
	sealed class IgnoreUrlsViewModel : DialogViewModel2
	{
		public event Action IgnoreURLsChanged;

		public ICommand OpenDeletedURLsCommand { get; private set; }

		public IgnoreUrlsViewModel()
		{
			OpenDeletedURLsCommand = new RelayCommand(_OpenDeletedURLs);

			RefreshStatus();
		}

		bool _hasIgnoreURLs;

		public bool HasIgnoreURLs
		{
			get { return _hasIgnoreURLs; }
			set { SetProperty(ref _hasIgnoreURLs, value); }
		}

		string _ignoreCountText;

		public string IgnoreCountText
		{
			get { return _ignoreCountText; }
			set { SetProperty(ref _ignoreCountText, value); }
		}

		public void SetIgnoreUrls(System.Collections.Generic.List<string> urls)
		{
			// A null or empty list returns early, so the setting is untouched, the event is not
			// raised and the status is not refreshed.
			if (urls == null || urls.Count <= 0)
				return;

			var ignoreUrls = RoamingSettings.PageRankIgnoreURLs;
			if (ignoreUrls == null)
				ignoreUrls = new System.Collections.Generic.List<string>();

			ignoreUrls.AddRange(urls);
			// Deduplicates while keeping first-seen order: existing [a, b] plus new [b, c] gives
			// [a, b, b, c], then [a, b, c].
			var uniqueUrls = ignoreUrls.GroupBy(_ => _).Select(_ => _.Key).ToList();

			RoamingSettings.PageRankIgnoreURLs = uniqueUrls;

			if (IgnoreURLsChanged != null)
				IgnoreURLsChanged();

			RefreshStatus();
		}

		void _OpenDeletedURLs(object arg)
		{
			var vm = ServiceLocator.Resolve<RestoreUrlsViewModel>();
			ShowDialog(new VelneRio.Views.Dialogs.PageRank.IgnoreURLsPageRankDialog(vm), false);
			// Runs after ShowDialog returns, so subscribers and the count see the setting as the
			// restore dialog left it.
			if (IgnoreURLsChanged != null)
				IgnoreURLsChanged();

			RefreshStatus();
		}

		void RefreshStatus()
		{
			// A missing list counts as zero, which leaves HasIgnoreURLs false.
			var ignoreUrlsCount = (RoamingSettings.PageRankIgnoreURLs != null ? RoamingSettings.PageRankIgnoreURLs.Count : 0);
			HasIgnoreURLs = ignoreUrlsCount > 0;
			IgnoreCountText = ignoreUrlsCount.ToString("URL игнорируется");
		}
	}
}
