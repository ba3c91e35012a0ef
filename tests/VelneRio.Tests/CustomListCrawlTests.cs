/*
 * Tests the crawl that visits only the addresses in the custom list file. The first test shows the
 * crawler cannot be resolved through the service locator. The other tests therefore build
 * `CustomListCrawler` directly from `CrawlKit`'s parts and a `FileUrlListStore` over `TestPaths`.
 * They run it against a `LocalSite` and check which paths were requested and how each result is
 * marked.
 */
using System;
using System.IO;
using System.Linq;
using Autofac.Core;
using Scanning;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class CustomListCrawlTests
	{
		private static string Path(string url) => new Uri(url).PathAndQuery;

		[Fact]
		public void Job_TheCustomListCrawlerCannotBeMade_TheSettingsStoreNeedsTheUserFolder()
		{
			// Resolving by scan type fails with the crawler's name in the message, and the kit
			// then checks where the dependency chain stopped.
			var error = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<ICrawler>(ScanType.CustomList));
			Assert.Contains("Scanning.CustomListCrawler", error.Message);
			CrawlKit.AssertStopsAtUserFolder(error);
		}

		[Fact]
		public void CustomListCrawl_CrawlsExactlyTheListedPages_EvenThoseRobotsRulesKeepOut()
		{
			using (var site = new LocalSite())
			using (var paths = new TestPaths())
			{
				site.Add("/robots.txt", 200, "text/plain", "User-agent: *\nDisallow: /private\n");
				site.Html("/a", "<html><head></head><body><a href='/c'>c</a> <a href='/b'>b</a> <a href='http://example.invalid/'>out</a></body></html>");
				site.Html("/b", "<html><head></head><body>b</body></html>");
				site.Html("/private", "<html><head></head><body>private</body></html>");
				site.Html("/noindex", "<html><head></head><body>hidden</body></html>", 200, "X-Robots-Tag: noindex");
				site.Html("/c", "<html><head></head><body>c</body></html>");
				// Mixes valid addresses with text that is no address, a blank line, an ftp
				// address, a repeat of /a, a disallowed page, a noindex page and an unregistered
				// page; only the five distinct http pages come back.
				File.WriteAllLines(paths.GetPath(paths.CustomListFileName), new[]
				{
					site.Url("/a"), site.Url("/b"), "not an address", "", "ftp://127.0.0.1/file", site.Url("/a"),
					site.Url("/private"), site.Url("/noindex"), site.Url("/missing"),
				});
				var kit = new CrawlKit(ScanType.CustomList);
				var crawler = new CustomListCrawler(kit.Settings, kit.Queue, kit.Storage, kit.Parser, kit.Adder, kit.Web, new FileUrlListStore(paths));

				var items = kit.Run(crawler).ToDictionary(pair => Path(pair.Key), pair => pair.Value);

				// The listed pages, each once; the links found on them are kept but not followed.
				Assert.Equal(new[] { "/a", "/b", "/missing", "/noindex", "/private" }, items.Keys.OrderBy(key => key, StringComparer.Ordinal));
				Assert.DoesNotContain("/c", site.Requests);
				Assert.Equal(1, site.Requests.Count(path => path == "/a"));
				// /missing was never added to the site, so its result carries 404 yet is still
				// kept.
				Assert.Equal(404, items["/missing"].StatusCode);
				Assert.All(items.Values, item => Assert.Equal(0, item.Params[ParameterType.Level]));
				// Robots rules are reported, not applied: every result of a list is kept.
				Assert.True(items["/private"].Disallowed);
				Assert.Contains(ErrorType.BlockedByRobotsTxt, items["/private"].Errors);
				Assert.True(items["/noindex"].Noindex);
				// The two internal links are /c and /b; the off-site link is not among them.
				Assert.Equal(2, kit.Storage.Saved.Single(result => result.URL == site.Url("/a")).InternalLinks.Length);
			}
		}

		[Fact]
		public void CustomListCrawl_WithoutAListFile_FinishesWithNoPages()
		{
			using (var paths = new TestPaths())
			{
				var kit = new CrawlKit(ScanType.CustomList);
				var crawler = new CustomListCrawler(kit.Settings, kit.Queue, kit.Storage, kit.Parser, kit.Adder, kit.Web, new FileUrlListStore(paths));

				// No list file was written, so the run yields nothing and counts no crawled
				// address.
				Assert.Empty(kit.Run(crawler));
				Assert.Equal(0, crawler.CrawledURLs);
			}
		}
	}
}
