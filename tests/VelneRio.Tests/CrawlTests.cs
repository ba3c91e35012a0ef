/*
 * Each test crawls a small site served locally through the app's own crawl parts, joined by
 * CrawlKit, and checks what the crawl found: pages, status codes, depths, requests, stored links,
 * incoming link counts, limits and scope. A test builds a LocalSite, makes a kit whose scan
 * settings it may adjust, runs a crawler from a start address and compares the items by path. One
 * test instead resolves the crawler through the service locator and expects it to stop at the user
 * folder.
 */
using System;
using System.Linq;
using Autofac.Core;
using Scanning;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class CrawlTests
	{
		/// <summary>
		/// The home page links to /a, to the relative b, to /missing, which the site does not
		/// serve, to /a with a fragment, to a mail address and to an outside host; /b answers 301
		/// with /c as its target.
		/// </summary>
		private static LocalSite SmallSite()
		{
			var site = new LocalSite();
			site.Html("/", "<html><head><title>Home page</title></head><body><h1>Home</h1>" +
				"<a href='/a'>A</a> <a href='b'>B</a> <a href='/missing'>M</a> <a href='/a#top'>top of A</a>" +
				"<a href='mailto:me@example.invalid'>mail</a> <a href='http://example.invalid/x'>out</a></body></html>");
			site.Html("/a", "<html><head><title>Page A</title></head><body><a href='/'>home</a> <a href='/b'>B</a></body></html>");
			site.Add("/b", 301, "text/html", string.Empty, "Location: /c");
			site.Html("/c", "<html><head><title>Page C</title></head><body><p>c</p></body></html>");
			return site;
		}

		private static string Path(string url) => new Uri(url).PathAndQuery;

		/// <summary>
		/// Both scan types are resolved and must fail the same way.
		/// </summary>
		[Theory]
		[InlineData(ScanType.Site)]
		[InlineData(ScanType.Section)]
		public void Job_TheCrawlerForAStartAddressCannotBeMade_TheSettingsStoreNeedsTheUserFolder(ScanType type)
		{
			// ScanViewModel.Start resolves the crawler keyed by the scan type; the queue it takes
			// reads the scan settings, whose store is in the user folder the launcher names.
			var error = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<ICrawler>(type));
			Assert.Contains("Scanning.SiteCrawler", error.Message);
			CrawlKit.AssertStopsAtUserFolder(error);
		}

		[Fact]
		public void SiteCrawl_FindsEachLinkedPageOnce_WithItsStatusDepthAndLinks()
		{
			using (var site = SmallSite())
			{
				var kit = new CrawlKit(ScanType.Site);
				var crawler = kit.Site();
				var items = kit.Run(crawler, site.Root).ToDictionary(pair => Path(pair.Key), pair => pair.Value);

				// Five items: /a#top is the same page as /a, and the mail and outside links add no
				// item.
				Assert.Equal(new[] { "/", "/a", "/b", "/c", "/missing" }, items.Keys.OrderBy(key => key, StringComparer.Ordinal));
				Assert.Equal(5, crawler.CrawledURLs);
				// /b keeps its own 301 as StatusCode, while LastStatusCode on the next line is the
				// 200 of its redirect target.
				Assert.Equal(new int?[] { 200, 200, 301, 200, 404 }, new[] { "/", "/a", "/b", "/c", "/missing" }.Select(key => items[key].StatusCode));
				Assert.Equal(200, items["/b"].LastStatusCode);
				Assert.Equal(PageType.Redirect, items["/b"].PageType);
				// The depth is the link distance from the start page: /c is reached through /b's redirect.
				Assert.Equal(new object[] { 0, 1, 1, 2, 1 }, new[] { "/", "/a", "/b", "/c", "/missing" }.Select(key => items[key].Params[ParameterType.Level]));
				Assert.Equal("Home page", items["/"].Params[ParameterType.Title]);

				// Each page is fetched once; /c also as the target of /b's redirect; robots.txt once.
				var requests = site.Requests.ToList();
				Assert.Equal(1, requests.Count(path => path == "/robots.txt"));
				Assert.Equal(1, requests.Count(path => path == "/"));
				Assert.Equal(1, requests.Count(path => path == "/a"));
				Assert.Equal(2, requests.Count(path => path == "/c"));

				// What is stored for each page: its internal links (the fragment is cut, mail is
				// dropped), its external link, and the redirect target as a link of the redirect.
				var saved = kit.Storage.Saved.ToDictionary(result => Path(result.URL));
				Assert.Equal(items.Keys.OrderBy(key => key), saved.Keys.OrderBy(key => key));
				// The links come in page order with duplicates kept: the relative b resolves
				// against / to /b, and /a#top counts again as /a.
				Assert.Equal(new[] { "/a", "/b", "/missing", "/a" }, saved["/"].InternalLinks.Select(link => Path(link.URL)));
				Assert.All(saved["/"].InternalLinks, link => Assert.Equal(site.Root, link.FromURL));
				Assert.Equal("http://example.invalid/x", saved["/"].ExternalLinks.Single().URL);
				var redirect = saved["/b"].InternalLinks.Single();
				Assert.Equal(LinkType.Redirect, redirect.Type);
				Assert.Equal(site.Url("/c"), redirect.URL);
			}
		}

		/// <summary>
		/// In each row one limit is 0 and the expected pages follow from the other: depth 1 leaves
		/// out /c at level 2, and a count of 2 keeps / and /a.
		/// </summary>
		[Theory]
		[InlineData(true, 1, 0, "/ /a /b /missing")]
		[InlineData(false, 1, 0, "/ /a /b /missing")]
		[InlineData(true, 0, 2, "/ /a")]
		[InlineData(false, 0, 2, "/ /a")]
		public void DepthAndCountLimits_StopTheCrawl_WithEitherQueue(bool incomingLinks, int scanDeep, int resultCount, string expected)
		{
			using (var site = SmallSite())
			{
				var kit = new CrawlKit(ScanType.Site, scan =>
				{
					scan.ScanDeep = scanDeep;
					scan.ResultCount = resultCount;
					if (!incomingLinks)
						scan.Parameters.Remove(ParameterType.IncomingLinks);
				});
				// CrawlKit picks the queue by whether IncomingLinks is among the scan parameters.
				Assert.IsType(incomingLinks ? typeof(LinkQueue) : typeof(LinkScheduler), kit.Queue);

				var items = kit.Run(kit.Site(), site.Root);

				Assert.Equal(expected.Split(' '), items.Keys.Select(Path).OrderBy(key => key, StringComparer.Ordinal));
			}
		}

		[Fact]
		public void IncomingLinks_AreCountedForEveryLinkedPage()
		{
			using (var site = SmallSite())
			{
				var kit = new CrawlKit(ScanType.Site, scan =>
				{
					scan.ThreadCount = 1;
					scan.DelayBetweenRequests = 0;
				});
				var items = kit.Run(kit.Site(), site.Root).ToDictionary(pair => Path(pair.Key), pair => pair.Value);

				// /a links to /b and back to the start page; the start page links to /a twice.
				Assert.Equal(2, items["/a"].Params[ParameterType.IncomingLinks]);
				// /b is linked once from / and once from /a.
				Assert.Equal(2, items["/b"].Params[ParameterType.IncomingLinks]);
				// Only /a links back to the start page.
				Assert.Equal(1, items["/"].Params[ParameterType.IncomingLinks]);
			}
		}

		[Fact]
		public void IncludedExternalLinks_AreCrawledFromTheSitesPages_NotFromExternalPages()
		{
			using (var site = new LocalSite())
			{
				// localhost is another host than the site's 127.0.0.1, on the same listener.
				var external = $"http://localhost:{site.Port}/out";
				site.Html("/", $"<html><head></head><body><a href='{external}'>out</a></body></html>");
				site.Html("/out", $"<html><head></head><body><a href='http://localhost:{site.Port}/further'>further</a></body></html>");
				var kit = new CrawlKit(ScanType.Site, scan => scan.IncludeExternalLinks = true);

				var items = kit.Run(kit.Site(), site.Root);

				// /out is crawled because external links are included and the site's page links to
				// it, but /further, linked only from /out, is not.
				Assert.Equal(new[] { site.Root, external }, items.Keys.OrderBy(key => key, StringComparer.Ordinal));
			}
		}

		[Fact]
		public void SectionCrawl_StaysInsideTheStartFolder()
		{
			using (var site = new LocalSite())
			{
				site.Html("/docs/", "<html><head></head><body><a href='/docs/a'>a</a> <a href='/shop'>shop</a></body></html>");
				site.Html("/docs/a", "<html><head></head><body><a href='/docs/'>docs</a></body></html>");
				site.Html("/shop", "<html><head></head><body>shop</body></html>");
				var kit = new CrawlKit(ScanType.Section);

				var items = kit.Run(kit.Site(), site.Url("/docs/"));

				// /shop lies outside the /docs/ folder the crawl started in, so it has no item.
				Assert.Equal(new[] { "/docs/", "/docs/a" }, items.Keys.Select(Path).OrderBy(key => key, StringComparer.Ordinal));
			}
		}

	}
}
