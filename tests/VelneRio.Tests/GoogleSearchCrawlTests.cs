/*
 * Tests the search-results crawl, which pages through a search for the site's host and crawls each
 * on-site result as a start page. The search address comes from the static
 * `RuntimeSettings.SearchUrl`. The test points it at a `LocalSite` and restores it afterwards.
 * Requests made to that site show the query parameters, which pages were fetched and how often.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autofac.Core;
using Scanning;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class GoogleSearchCrawlTests
	{
		private static string Path(string url) => new Uri(url).PathAndQuery;

		private static Dictionary<string, string> Query(string pathAndQuery)
		{
			return pathAndQuery.Substring(pathAndQuery.IndexOf('?') + 1).Split('&').Select(pair => pair.Split('='))
				.ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
		}

		[Fact]
		public void Job_TheSearchResultsCrawlerCannotBeMade_TheSettingsStoreNeedsTheUserFolder()
		{
			var error = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<ICrawler>(ScanType.Google));
			Assert.Contains("Scanning.PageCrawler", error.Message);
			CrawlKit.AssertStopsAtUserFolder(error);
		}

		[Fact]
		public void SiteSearch_PagesThroughTheResults_UntilAPageListsNoPageOfTheSite()
		{
			using (var site = new LocalSite())
			{
				site.Html("/search?q=site:127.0.0.1&start=0&num=100",
					$"<html><body><a href='{site.Url("/p1")}'>one</a> <a href='/p2'>two</a> <a href='http://example.invalid/p'>elsewhere</a></body></html>");
				site.Html("/search?q=site%3a127.0.0.1&start=100&num=100", $"<html><body><a href='{site.Url("/p3")}'>three</a> <a href='{site.Url("/p1")}'>one</a></body></html>");
				// Lists only an off-site address; the expected searches end at start=200, so this
				// answer stops the paging.
				site.Html("/search", "<html><body><a href='http://example.invalid/p'>elsewhere</a></body></html>");
				foreach (var page in new[] { "/p1", "/p2", "/p3" })
					site.Html(page, $"<html><head></head><body>result {page}</body></html>");
				var saved = RuntimeSettings.SearchUrl;
				// The setting is static and shared, so the finally block puts it back even when an
				// assertion fails.
				RuntimeSettings.SearchUrl = site.Url("/search");
				try
				{
					var kit = new CrawlKit(ScanType.Google);
					var crawler = new PageCrawler(kit.Settings, kit.Queue, kit.Storage, kit.Parser, kit.Adder, kit.Web,
						ServiceLocator.Resolve<ExportModule>(), new PlainTextExtractor(), new StatusCodeTextProvider());

					var items = kit.Run(crawler, site.Root);

					// The search asks for the site's host, a hundred results a page, page after page.
					var searches = site.Requests.Where(path => path.StartsWith("/search")).Select(Query).ToList();
					Assert.Equal(new[] { "0", "100", "200" }, searches.Select(query => query["start"]));
					Assert.All(searches, query => Assert.Equal("site:127.0.0.1", query["q"]));
					Assert.All(searches, query => Assert.Equal("100", query["num"]));
					// The results on the site are crawled once each, as start pages.
					Assert.Equal(new[] { "/p1", "/p2", "/p3" }, items.Keys.Select(Path).OrderBy(key => key, StringComparer.Ordinal));
					Assert.Equal(1, site.Requests.Count(path => path == "/p1"));
					Assert.All(items.Values, item => Assert.Equal(0, item.Params[ParameterType.Level]));
					Assert.All(items.Values, item => Assert.Equal(200, item.StatusCode));
				}
				finally
				{
					RuntimeSettings.SearchUrl = saved;
				}
			}
		}
	}
}
