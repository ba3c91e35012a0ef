using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Autofac.Core;
using Scanning;
using VelneRio.Models.Scan;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class SitemapCrawlTests
	{
		private static string Path(string url) => new Uri(url).PathAndQuery;

		[Fact]
		public void Job_TheSitemapCrawlerCannotBeMade_TheSettingsStoreNeedsTheUserFolder()
		{
			var error = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<ICrawler>(ScanType.XmlSitemap));
			Assert.Contains("Scanning.SitemapScanner", error.Message);
			CrawlKit.AssertStopsAtUserFolder(error);
		}

		[Fact]
		public void PlainTextSitemap_QueuesTheListedAddressesOfItsSite_AndCrawlsThem()
		{
			using (var site = new LocalSite())
			{
				// A relative Sitemap line gives no address and is passed over.
				site.Add("/robots.txt", 200, "text/plain", $"User-agent: *\nDisallow:\nSitemap: sitemap.txt\nSitemap: {site.Url("/sitemap.txt")}\n");
				site.Add("/sitemap.txt", 200, "text/plain; charset=utf-8",
					$"{site.Url("/a")}\n\n  {site.Url("/b")}  \nnot an address\nhttp://example.invalid/x\n{site.Url("/a")}\n");
				site.Html("/a", "<html><head></head><body><a href='/c'>c</a></body></html>");
				site.Html("/b", "<html><head></head><body>b</body></html>");
				var kit = new CrawlKit(ScanType.XmlSitemap);
				var collector = new ForwardingCollector();

				var items = Crawl(kit, collector, site.Url("/sitemap.txt"), 2);

				// The site's listed pages, once each, one link away from the list; links found on
				// them are kept but not followed.
				Assert.Equal(new[] { "/a", "/b" }, items.Keys.Select(Path).OrderBy(key => key, StringComparer.Ordinal));
				Assert.Equal(1, items[site.Url("/a")].Params[ParameterType.Level]);
				Assert.Equal(1, site.Requests.Count(path => path == "/sitemap.txt"));
				Assert.DoesNotContain("/c", site.Requests);
				Assert.NotNull(kit.Model.SitemapMode);

				// The list as the collector records it: a file item, then its five lines (the blank one
				// is dropped).
				var records = collector.Model.SitemapMode.SitemapItems;
				var file = records.First();
				Assert.Equal(SitemapItemType.TextPlain, file.Type);
				Assert.Equal(5, file.Params[SitemapParameterType.URLsCount]);
				Assert.Empty(file.Errors);
				var lines = records.Skip(1).ToList();
				Assert.Equal(new object[] { 1, 2, 3, 4, 5 }, lines.Select(line => line.Params[SitemapParameterType.Line]));
				Assert.Equal(new[] { site.Url("/a"), site.Url("/b"), null, "http://example.invalid/x", site.Url("/a") }, lines.Select(line => (string)line.Params[SitemapParameterType.URL]));
				Assert.Contains(SitemapErrorType.LocUrlFormatError, lines[2].Errors);
				Assert.Contains(SitemapErrorType.DisallowedURL, lines[3].Errors);
				Assert.Contains(SitemapErrorType.DuplicateURL, lines[4].Errors);
				Assert.Equal(2, collector.Model.SitemapMode.Duplicates[SitemapErrorType.DuplicateURL][site.Url("/a")]);

				// The sitemap view fills the rows again on each refresh, over the rows already filled.
				var rows = ServiceLocator.Resolve<ISitemapRowsUpdater>();
				var columns = new HashSet<SitemapParameterType>(file.Params.Keys);
				rows.RefreshRows(new List<SitemapItemModel> { file }, columns);
				rows.RefreshRows(new List<SitemapItemModel> { file }, columns);
				Assert.Equal(columns.Count, ((IDictionary<string, object>)file.Row.Parameters).Count);
			}
		}

		[Fact]
		public void BrokenSitemap_ReportsItsErrors()
		{
			using (var site = new LocalSite())
			{
				site.Add("/old.txt", 302, "text/html", string.Empty, "Location: /gone.txt");
				site.Add("/gone.txt", 404, "text/plain; charset=windows-1251", string.Empty);
				var kit = new CrawlKit(ScanType.XmlSitemap);
				var collector = new ForwardingCollector();

				Assert.Empty(kit.Run(Scanner(kit, collector, out var unhook), site.Url("/old.txt"), unhook));

				var file = collector.Model.SitemapMode.SitemapItems.Single();
				Assert.Equal(302, file.StatusCode);
				Assert.Equal(site.Url("/old.txt"), file.Params[SitemapParameterType.URL]);
				Assert.Equal(new[]
				{
					SitemapErrorType.BrokenSitemap, SitemapErrorType.CharsetIsNotUTF8, SitemapErrorType.RobotstxtNotContainsSitemap, SitemapErrorType.EmptySitemap,
				}.OrderBy(error => error), file.Errors.OrderBy(error => error));
			}
		}

		/// <summary>
		/// The scanner as the container makes it, from the crawl parts over the test's settings;
		/// its dialogs are the program's own. At its end the scan refreshes the sitemap dialog on
		/// the WPF dispatcher, which a test host has not (Mono's WindowsBase lacks
		/// Dispatcher.Invoke(Action)): unhook, run once the scanner is initialized, takes that off.
		/// </summary>
		private static SitemapScanner Scanner(CrawlKit kit, ISitemapCollector collector, out Action unhook)
		{
			var dialogs = ServiceLocator.Resolve<ExportModule>();
			var scanner = new SitemapScanner(kit.Settings, kit.Queue, kit.Storage, kit.Parser, kit.Adder, kit.Web, collector, dialogs, kit.Robots);
			unhook = () => scanner.ScanFinished -= dialogs.RunDefaultAction;
			return scanner;
		}

		/// <summary>
		/// Crawls the list and waits for its pages and for the list's record, not for the scan's
		/// end: while the list is still being read, a page in progress can make the scanner report
		/// its end early.
		/// </summary>
		private static Dictionary<string, ScanItemModel> Crawl(CrawlKit kit, ForwardingCollector collector, string seed, int pages)
		{
			var scanner = Scanner(kit, collector, out var unhook);
			var added = new SemaphoreSlim(0);
			kit.Model.AddedScanItemModel += item => added.Release();
			scanner.Initialize(seed, kit.Model);
			unhook();
			scanner.Start();
			for (var page = 0; page < pages; page++)
				Assert.True(added.Wait(TimeSpan.FromSeconds(90)), "a listed page was not crawled");
			Assert.True(collector.Recorded.Wait(TimeSpan.FromSeconds(90)), "the list was not recorded");
			return kit.Model.GetItems().ToDictionary(item => (string)item.Params[ParameterType.URL]);
		}

		/// <summary>
		/// Hands every sitemap to the app's collector over a model of its own: with items in the
		/// crawl's own model the scanner asks the WPF dispatcher, which a test host has not, to
		/// open the sitemap dialog.
		/// </summary>
		private sealed class ForwardingCollector : ISitemapCollector
		{
			private readonly SitemapCollector _collector = new SitemapCollector();

			public ForwardingCollector()
			{
				Model.CreateModeModel(ScanType.XmlSitemap);
				_collector.Initialize(Model);
			}

			public ScanModel Model { get; } = new ScanModel();

			/// <summary>Set once a sitemap is recorded.</summary>
			public ManualResetEventSlim Recorded { get; } = new ManualResetEventSlim();

			public void Initialize(ScanModel scanModel)
			{
			}

			public void Add(SitemapUrlSet indexSitemap, UrlResolver webResult)
			{
				_collector.Add(indexSitemap, webResult);
				Recorded.Set();
			}

			public void Add(SitemapUrl sitemap, UrlResolver webResult)
			{
				_collector.Add(sitemap, webResult);
				Recorded.Set();
			}

			public void Add(SitemapLinkSet plainTextSitemap, UrlResolver webResult)
			{
				_collector.Add(plainTextSitemap, webResult);
				Recorded.Set();
			}
		}

		[Fact]
		public void SitemapScan_EndsOnlyAfterItsListedPages()
		{
			using (var site = new LocalSite())
			using (var gate = new ManualResetEvent(false))
			using (var opener = new Timer(_ => gate.Set(), null, 3000, Timeout.Infinite))
			using (var finished = new ManualResetEventSlim())
			{
				site.Add("/sitemap.txt", 200, "text/plain", $"{site.Url("/fast")}\n{site.Url("/slow")}\n");
				site.Html("/fast", "<html><head></head><body>fast</body></html>");
				site.Html("/slow", "<html><head></head><body>slow</body></html>");
				var kit = new CrawlKit(ScanType.XmlSitemap);
				// /slow is fetched once the gate opens; the list's record is held as long: the list
				// is still being read while /fast is done and /slow is in progress.
				var parser = new HtmlPageParser(kit.Settings, new GatedWeb(kit.Web, "/slow", gate), kit.Robots, new PlainTextExtractor(),
					new LinkFilter(kit.Settings, new UrlRulesState(kit.Settings), kit.Robots), new CrawlingModelChecker(kit.Settings));
				var dialogs = ServiceLocator.Resolve<ExportModule>();
				var scanner = new SitemapScanner(kit.Settings, kit.Queue, kit.Storage, parser, kit.Adder, kit.Web, new HeldCollector(gate), dialogs, kit.Robots);
				scanner.ScanFinished += finished.Set;
				scanner.Initialize(site.Url("/sitemap.txt"), kit.Model);
				scanner.ScanFinished -= dialogs.RunDefaultAction;
				scanner.Start();

				Assert.True(finished.Wait(TimeSpan.FromSeconds(90)));
				Assert.Equal(new[] { "/fast", "/slow" }, kit.Model.GetItems().Select(item => new Uri((string)item.Params[ParameterType.URL]).AbsolutePath).OrderBy(path => path));
			}
		}

		private sealed class HeldCollector : ISitemapCollector
		{
			private readonly WaitHandle _gate;
			public HeldCollector(WaitHandle gate) { _gate = gate; }
			public void Initialize(ScanModel scanModel) { }
			public void Add(SitemapUrlSet indexSitemap, UrlResolver webResult) => _gate.WaitOne();
			public void Add(SitemapUrl sitemap, UrlResolver webResult) => _gate.WaitOne();
			public void Add(SitemapLinkSet plainTextSitemap, UrlResolver webResult) => _gate.WaitOne();
		}

		/// <summary>The app's web client; the page at the path is fetched once the gate opens.</summary>
		private sealed class GatedWeb : IWebClient
		{
			private readonly HttpWebClient _web;
			private readonly string _path;
			private readonly WaitHandle _gate;
			public GatedWeb(HttpWebClient web, string path, WaitHandle gate) { _web = web; _path = path; _gate = gate; }
			public void AttachRobotsService(IRobotsTxtService robotsTxtService) => _web.AttachRobotsService(robotsTxtService);
			public void Initialize(Dictionary<string, string> headers) => _web.Initialize(headers);
			public void InitializeForViewPageSource() => _web.InitializeForViewPageSource();
			public HttpWebRequest CreateWebRequest(Uri url, CookieContainer cookies) => _web.CreateWebRequest(url, cookies);
			public HttpWebResponse GetWebResponse(HttpWebRequest request) => _web.GetWebResponse(request);
			public string GetString(HttpWebResponse response) => _web.GetString(response);
			public byte[] GetResponseBytes(HttpWebResponse response) => _web.GetResponseBytes(response);
			public string GetRobotsTxt(Uri requestUrl) => _web.GetRobotsTxt(requestUrl);
			public PageScanResult GetCrawlingModel(Link link, Uri seed, PageType targetedStringType = PageType.HTML, bool downloadRedirected = false)
			{
				if (new Uri(link.Url).AbsolutePath == _path)
					_gate.WaitOne(TimeSpan.FromMinutes(1));
				return _web.GetCrawlingModel(link, seed, targetedStringType, downloadRedirected);
			}
		}

	}
}
