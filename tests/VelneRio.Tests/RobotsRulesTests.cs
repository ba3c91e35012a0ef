/*
 * Tests robots handling and crawl filtering. RobotsTxtService reads and caches each host's file.
 * The parser reads X-Robots-Tag and meta robots. CrawlingModelChecker decides whether a result is
 * kept. LinkFilter skips links first by the URL rules and then by robots.txt, and UrlRulesState
 * combines the saved rules. Sites are LocalSite instances and settings go through CrawlKit's
 * callback. LinkFilter is given RobotsDouble, so its robots answers come from a fixed rule, and
 * rules are built through FilterSerializer as the editor saves them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.Core;
using Scanning;
using VelbeZa;
using VelneRio.Models.Filters;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class RobotsRulesTests
	{
		/// <summary>
		/// Two groups: any agent is barred from /private, and Googlebot is barred from /nogoogle.
		/// GetRobots reads the Sitemap line.
		/// </summary>
		private const string RobotsFile = "User-agent: *\nDisallow: /private\n\nUser-agent: Googlebot\nDisallow: /nogoogle\n\nSitemap: http://127.0.0.1/sitemap.xml\n";

		/// <summary>
		/// Cuts an address down to its path and query, so keys do not depend on the random port.
		/// </summary>
		private static string Path(string url) => new Uri(url).PathAndQuery;

		[Fact]
		public void Job_TheRobotsCheckerCannotBeMade_TheSettingsStoreNeedsTheUserFolder()
		{
			// The parser's link check reads whether robots.txt and the rules are followed from the
			// scan settings, whose store is in the user folder the launcher names.
			var error = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<IRobotsChecker>());
			// The resolution error names LinkFilter on its path.
			Assert.Contains("Scanning.LinkFilter", error.Message);
			CrawlKit.AssertStopsAtUserFolder(error);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void RobotsTxt_KeepsADisallowedPageOutOfTheCrawl_OnlyWhenItIsFollowed(bool follow)
		{
			using (var site = new LocalSite())
			{
				site.Add("/robots.txt", 200, "text/plain", RobotsFile);
				site.Html("/", "<html><head></head><body><a href='/private/x'>p</a> <a href='/open'>o</a></body></html>");
				site.Html("/private/x", "<html><head></head><body>secret</body></html>");
				site.Html("/open", "<html><head></head><body>open</body></html>");
				var kit = new CrawlKit(ScanType.Site, scan => scan.IncludeRobotsTxt = follow);

				// Run crawls from the site's root, and its results are keyed here by path.
				var items = kit.Run(kit.Site(), site.Root).ToDictionary(pair => Path(pair.Key), pair => pair.Value);

				Assert.False(items["/open"].Disallowed);
				Assert.Equal(StringTable.a(64382), items["/open"].Params[ParameterType.RobotsTxt]);
				if (follow)
				{
					// When robots.txt is followed, the disallowed link is neither requested nor
					// turned into a row, which leaves two pages.
					Assert.DoesNotContain("/private/x", site.Requests);
					Assert.Equal(new[] { "/", "/open" }, items.Keys.OrderBy(key => key, StringComparer.Ordinal));
				}
				else
				{
					// Not followed, the rule is still reported on the page.
					Assert.Contains("/private/x", site.Requests);
					Assert.True(items["/private/x"].Disallowed);
					Assert.Contains(ErrorType.BlockedByRobotsTxt, items["/private/x"].Errors);
					Assert.Equal(StringTable.a(64363), items["/private/x"].Params[ParameterType.RobotsTxt]);
				}
			}
		}

		[Theory]
		[InlineData("*", "/private/a", false)]
		[InlineData("*", "/nogoogle", true)]
		[InlineData("Googlebot/2.1", "/private/a", true)]
		[InlineData("Googlebot/2.1", "/nogoogle", false)]
		[InlineData(null, "/private/a", false)]
		public void RobotsTxtService_AppliesTheGroupOfTheRobotsUserAgent(string agent, string path, bool allowed)
		{
			using (var site = new LocalSite())
			{
				site.Add("/robots.txt", 200, "text/plain", RobotsFile);
				// The agent comes from the scan settings; null is tried as well.
				var kit = new CrawlKit(ScanType.Site, scan => scan.RobotsUserAgent = agent);

				var directives = kit.Robots.Check(site.Url(path));

				// A bot named Googlebot/2.1 is matched to the Googlebot group and obeys only that
				// group: /private/a is allowed and /nogoogle is not. "*" gets the opposite, and
				// null behaves as "*". The follow and index answers agree in every row.
				Assert.Equal(allowed, directives.IsFollowable);
				Assert.Equal(allowed, directives.IsIndexable);
			}
		}

		[Fact]
		public void RobotsTxtService_ReadsEachHostsFileOnce_AHostWithoutOneAllowsAll()
		{
			using (var site = new LocalSite())
			using (var bare = new LocalSite())
			{
				site.Add("/robots.txt", 200, "text/plain", RobotsFile);
				var kit = new CrawlKit(ScanType.Site);

				// Four checks over two hosts: the first check on each host fetches its robots.txt,
				// and later checks reuse it.
				Assert.False(kit.Robots.Check(site.Url("/private")).IsFollowable);
				Assert.True(kit.Robots.Check(site.Url("/public")).IsFollowable);
				Assert.Equal(new[] { "http://127.0.0.1/sitemap.xml" }, kit.Robots.GetRobots(new Uri(site.Root)).Sitemaps);
				// bare has no robots.txt and answers 404, after which every path on it is allowed.
				Assert.True(kit.Robots.Check(bare.Url("/private")).IsFollowable);
				// A mailto address is allowed without touching either site.
				Assert.True(kit.Robots.Check("mailto:me@example.invalid").IsFollowable);

				// Each site saw only its robots.txt, and only once; checking never requests the
				// page itself.
				Assert.Equal(new[] { "/robots.txt" }, site.Requests);
				Assert.Equal(new[] { "/robots.txt" }, bare.Requests);
			}
		}

		/// <summary>
		/// Meta robots and X-Robots-Tag as the parser reads them: bot-scoped values count only for
		/// the robots user agent; the meta tag's name is a hidden string, so its tag is not found.
		/// </summary>
		[Theory]
		[InlineData("*", "X-Robots-Tag: noindex, NOFOLLOW", "", false, "noindex; nofollow", null)]
		[InlineData("*", "X-Robots-Tag: none", "", false, "none", null)]
		[InlineData("*", "X-Robots-Tag: googlebot: noindex|X-Robots-Tag: nofollow", "", true, "nofollow", null)]
		[InlineData("Googlebot/2.1", "X-Robots-Tag: googlebot: noindex|X-Robots-Tag: nofollow", "", false, "noindex; nofollow", null)]
		[InlineData("*", "", "<meta name='robots' content='noindex, nofollow'>", true, null, null)]
		[InlineData("Googlebot/2.1", "", "<meta name='GoogleBot' content='NOINDEX'><meta name='robots' content='follow'>", false, null, "noindex")]
		[InlineData("*", "", "<meta name='googlebot' content='noindex'>", true, null, null)]
		public void Parser_ReadsRobotsDirectives_AndLeavesNoindexPagesOut(string agent, string headers, string metas, bool included, string xRobotsTag, string metaRobots)
		{
			using (var site = new LocalSite())
			{
				// Headers are split on '|' into separate header lines, so one row can send two
				// X-Robots-Tag headers.
				site.Html("/page", $"<html><head>{metas}</head><body>text</body></html>", 200, headers.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
				var kit = new CrawlKit(ScanType.Site, scan => scan.RobotsUserAgent = agent);

				var result = kit.Parser.Parse(new Link(site.Url("/page"), 0), new Uri(site.Root));

				Assert.Equal(200, result.StatusCode);
				// With agent "*", "googlebot: noindex" is ignored and the plain nofollow stays,
				// and nofollow alone leaves the page included. With Googlebot/2.1 both values
				// apply, are lower-cased and joined as "noindex; nofollow", and the page is left
				// out.
				Assert.Equal(included, result.IsResultIncluded);
				Assert.Equal(xRobotsTag, result.XRobotsTag);
				// A meta tag named for the bot matches a matching agent regardless of case, and
				// its content is lower-cased. A googlebot tag is ignored for "*".
				Assert.Equal(metaRobots, result.MetaRobots);
				Assert.Equal(!included, result.IsNoIndex);
			}
		}

		[Theory]
		[InlineData("HTML", "robots", true, false)]
		[InlineData("HTML", "robots", false, true)]
		[InlineData("HTML", "meta", true, false)]
		[InlineData("HTML", "meta", false, true)]
		[InlineData("HTML", "header", true, false)]
		[InlineData("HTML", "header", false, true)]
		[InlineData("Redirect", "", false, true)]
		[InlineData("Image", "", false, false)]
		[InlineData("Image", "", true, true)]
		[InlineData("CSS", "", false, false)]
		[InlineData("Javascript", "", false, false)]
		[InlineData("XML", "", false, false)]
		[InlineData("XML", "", true, true)]
		public void CrawlingModelChecker_LeavesOutWhatTheSettingsExclude(string type, string blockedBy, bool settingOn, bool included)
		{
			var kit = new CrawlKit(ScanType.Site, scan =>
			{
				// The three robots settings mean "obey": when on, a page blocked that way is left
				// out. The images and other settings mean "include": when on, those types are
				// kept. Each row turns on only the group it tests.
				scan.IncludeRobotsTxt = scan.IncludeMetaNameRobots = scan.IncludeXRobotsTag = blockedBy != "" && settingOn;
				scan.IncludeImages = scan.IncludeOther = blockedBy == "" && settingOn;
				scan.IncludeCSS = scan.IncludeJavaScript = false;
			});
			var result = new PageScanResult(new Link("http://127.0.0.1/x", 0), new Uri("http://127.0.0.1/x"), null) { Type = (PageType)Enum.Parse(typeof(PageType), type) };
			// robots.txt blocks both following and indexing, and does so only in the "robots"
			// rows.
			result.RobotsResult = new RobotsDirectives(blockedBy != "robots", blockedBy != "robots");
			result.NoIndexMetaRobots = blockedBy == "meta";
			result.NoIndexXRobotsTag = blockedBy == "header";

			// A redirect is kept even with every setting off. CSS and JavaScript are dropped,
			// because their settings are off in every row.
			new CrawlingModelChecker(kit.Settings).Check(result);

			Assert.Equal(included, result.IsResultIncluded);
		}

		[Theory]
		[InlineData(ScanType.Site, true, false, true, "/private/a /blog/off /x")]
		[InlineData(ScanType.Site, false, false, true, "/private/a")]
		[InlineData(ScanType.Site, true, false, false, "/blog/off /x")]
		[InlineData(ScanType.Site, true, true, false, "")]
		[InlineData(ScanType.Section, true, false, true, "/private/a /blog/off /x")]
		[InlineData(ScanType.CustomList, true, false, true, "")]
		public void LinkFilter_SkipsLinksByTheRulesThenByRobotsTxt(ScanType type, bool useRules, bool rulesScanFiltered, bool followRobots, string disallowed)
		{
			var kit = new CrawlKit(type, scan =>
			{
				scan.IncludeRobotsTxt = followRobots;
				scan.UseRules = useRules;
				scan.RulesScanFiltered = rulesScanFiltered;
				scan.RulesSaveModel = new FiltersSaveModel
				{
					FilterLogic = FilterLogicType.And,
					Filters = new List<FilterSaveModel>
					{
						Rule(ConditionType.Include, StringCompareType.Starts, "http://127.0.0.1/"),
						Rule(ConditionType.Exclude, StringCompareType.Regex, "/blog/o(ff|ld)"),
					}
				};
			});
			// The rules state is real, while RobotsDouble disallows any address containing
			// /private.
			var filter = new LinkFilter(kit.Settings, new UrlRulesState(kit.Settings), new RobotsDouble());

			// Four local addresses and one external one; the expected lists keep this order.
			var urls = new[] { "/", "/private/a", "/blog/off", "/blog/on" }.Select(path => "http://127.0.0.1" + path).Concat(new[] { "http://example.invalid/x" });
			// Hosts are cut off to match the expected strings, so the external address shows as
			// /x.
			var skipped = urls.Where(url => filter.IsDisallowed(new Link(url, 1))).Select(url => url.Replace("http://127.0.0.1", "").Replace("http://example.invalid", ""));

			// In these rows, IsEnabled is true exactly when some link was skipped.
			Assert.Equal(disallowed != "", filter.IsEnabled);
			// For Site with rules and robots followed: /private/a is skipped by robots, /blog/off
			// by the exclude regex, and /x for failing the starts-with include. Without rules,
			// only /private/a is skipped; without robots, /blog/off and /x are. With
			// RulesScanFiltered on and robots off, nothing is skipped. Section behaves like Site,
			// and CustomList skips nothing.
			Assert.Equal(disallowed, string.Join(" ", skipped));
		}

		[Theory]
		[InlineData(true, "http://127.0.0.1/blog/a.pdf", true)]
		[InlineData(true, "HTTP://127.0.0.1/BLOG/A.PDF", true)]
		[InlineData(true, "http://127.0.0.1/blog/a", false)]
		[InlineData(true, "http://127.0.0.1/blog/secret.pdf", false)]
		[InlineData(true, "http://127.0.0.1/blog/a-rather-long-name.pdf", false)]
		[InlineData(false, "http://127.0.0.1/blog/secret.pdf", true)]
		[InlineData(false, "http://127.0.0.1/shop/a", true)]
		public void UrlRulesState_CombinesTheRulesAsSaved(bool all, string url, bool added)
		{
			var kit = new CrawlKit(ScanType.Site, scan =>
			{
				scan.UseRules = true;
				scan.RulesSaveModel = new FiltersSaveModel
				{
					FilterLogic = all ? FilterLogicType.And : FilterLogicType.Or,
					Filters = new List<FilterSaveModel>
					{
						Rule(ConditionType.Include, StringCompareType.Contains, "/blog/"),
						Rule(ConditionType.Include, StringCompareType.Ends, ".pdf"),
						Rule(ConditionType.Exclude, StringCompareType.Equal, "http://127.0.0.1/blog/secret.pdf"),
						Rule(ConditionType.Include, StringAdditionalCompareType.Length, "40", ComparableCompareType.Less),
					}
				};
			});
			var rules = new UrlRulesState(kit.Settings);

			Assert.True(rules.IsActive);
			Assert.Equal(added, rules.AddURL(url));
		}

		/// <summary>
		/// A rule as the rules editor saves it, through the app's own mapper.
		/// </summary>
		private static FilterSaveModel Rule(ConditionType condition, Enum compare, string value, Enum secondCompare = null)
		{
			// Compare and SecondCompare are taken as Enum so that string rules and the length rule
			// share this helper. The length rule passes its number as text, with Less as the
			// second compare.
			return new FilterSerializer().GetFilterSaveModel(new FilterModel { Condition = condition, Compare = compare, SecondCompare = secondCompare, Value = value });
		}

		/// <summary>
		/// GetRobots is not supported; only Check is implemented.
		/// </summary>
		private sealed class RobotsDouble : IRobotsTxtService
		{
			public RobotsDirectives Check(string requestUrl)
			{
				var allowed = !requestUrl.Contains("/private");
				return new RobotsDirectives(allowed, allowed);
			}

			public IRobotsTxt GetRobots(Uri requestUrl) => throw new NotSupportedException();
		}
	}
}
