/*
 * Checks the page parser and the row maker. Pages are either served by LocalSite or built by hand
 * as PageScanResult values, then passed through kit.Parser.Parse and kit.Adder.AddScanItem. The
 * tests then read the model's rows, parameters, issues and duplicate counts. Each test that adds
 * rows first hands the kit's model to Initialize. Scan options are set through CrawlKit's
 * configuring callback, which chooses the parameters, canonical handling and redirect limit each
 * test needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Autofac.Core;
using Scanning;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class ParserTests
	{
		/// <summary>
		/// Cuts an address down to its path and query, so assertions do not depend on the site's
		/// random port.
		/// </summary>
		private static string Path(string url) => new Uri(url).PathAndQuery;

		[Fact]
		public void Job_TheParserAndTheRowMakerCannotBeMade_TheSettingsStoreNeedsTheUserFolder()
		{
			// Both choose their steps from the scan's parameters when they are made.
			var parser = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<IHtmlParser>());
			CrawlKit.AssertStopsAtUserFolder(parser);
			var adder = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<IScanItemAdder>());
			CrawlKit.AssertStopsAtUserFolder(adder);
		}

		[Fact]
		public void Parse_TurnsAPageIntoParametersAndIssues_AsTheCataloguesDescribeThem()
		{
			using (var site = new LocalSite())
			{
				// The Refresh value is sent as an HTTP header, not a meta tag, and it is the value
				// that MetaRefresh reads below.
				site.Html("/dir/page", "<html><head><title>  A   page   title </title>" +
					$"<base href='{site.Url("/base/")}'><meta name='description' content='about the page'></head>" +
					"<body><h1>First  heading</h1><h1>Second</h1><p>Some words here.</p>" +
					"<a href='rel'>relative</a> <a href='/abs#part'>absolute</a> <a href='mailto:me@example.invalid'>mail</a>" +
					"<a href='javascript:void(0)'>script</a> <a href='/followed-not' rel='nofollow'>no</a> <a href='http://example.invalid/e'>out</a>" +
					"<img src='/i.png' alt='picture'></body></html>", 200, "Refresh: 7; url=/later");
				var kit = new CrawlKit(ScanType.Site);
				kit.Adder.Initialize(kit.Model);

				// The Link's depth of 1 becomes the Level parameter, and the site's root is passed
				// as the scan's start.
				var result = kit.Parser.Parse(new Link(site.Url("/dir/page"), 1), new Uri(site.Root));
				var item = kit.Adder.AddScanItem(result);

				Assert.Same(item, kit.Model.Items.Single());
				// Runs of spaces inside and around the title are collapsed and trimmed: "  A
				// page   title " gives "A page title", which is 12 characters.
				Assert.Equal("A page title", item.Params[ParameterType.Title]);
				Assert.Equal(12, item.Params[ParameterType.TitleLength]);
				Assert.Equal(2, item.Params[ParameterType.H1]);
				Assert.Equal("First heading", item.Params[ParameterType.H1Value]);
				Assert.Equal(1, item.Params[ParameterType.Level]);
				Assert.Equal(site.Url("/base/"), item.Params[ParameterType.BaseTagURL]);
				Assert.Equal("7; url=/later", item.Params[ParameterType.MetaRefresh]);
				// Links resolve against <base>; the fragment is cut; mail, script and nofollow
				// links are left out; images are links too.
				Assert.Equal(new[] { "/base/rel", "/abs", "/i.png" }, result.InternalLinks.Select(link => Path(link.URL)));
				Assert.Equal(new[] { LinkType.Ahref, LinkType.Ahref, LinkType.Img }, result.InternalLinks.Select(link => link.Type).ToArray());
				// There are three internal links (rel, abs and the image) and one external link,
				// and the outgoing count is their sum: 3 + 1 = 4.
				Assert.Equal(3, item.Params[ParameterType.InternalLinks]);
				Assert.Equal(1, item.Params[ParameterType.ExternalLinks]);
				Assert.Equal(4, item.Params[ParameterType.OutgoingLinks]);
				Assert.Equal(1, item.Params[ParameterType.Images]);
				Assert.Contains(ErrorType.MultipleH1, item.Errors);
				// This issue is raised because the local site uses plain http.
				Assert.Contains(ErrorType.URLProtocolIsNotHttps, item.Errors);
				// The meta name and the attribute these two issues look for are hidden strings:
				// the parser looks for their tokens and finds neither.
				Assert.Contains(ErrorType.MissingOrEmptyDescription, item.Errors);
				Assert.Contains(ErrorType.MissingImagesAltAttribute, item.Errors);
				// The Issues column holds the number of issues on the row.
				Assert.Equal(item.Errors.Count, item.Params[ParameterType.Issues]);

				// Every value has the type of its column, and every issue is in the catalogue.
				var columns = new ParameterInfoProvider();
				// The boxed value's runtime type must equal the column's type exactly, so a
				// different numeric type fails.
				Assert.All(item.Params, pair => Assert.Equal(columns.GetInfo(pair.Key).ColumnType, pair.Value.GetType()));
				var issues = new ErrorInfoProvider();
				Assert.All(item.Errors, error => Assert.Equal(error, issues.GetInfo(error).Error));
				// The catalogue must list every ErrorType except None, each exactly once.
				Assert.Equal(Enum.GetValues(typeof(ErrorType)).Cast<ErrorType>().Where(error => error != ErrorType.None).OrderBy(error => error), issues.GetAllErrorTypes().OrderBy(error => error));
			}
		}

		/// <summary>
		/// The limits shown by these rows: a 9-character title is short and 10 is not; a title of
		/// 70 passes and 71 is too long; a heading of 65 passes and 66 is too long; a title equal
		/// to the heading is flagged; and a 404 page gets none of these issues.
		/// </summary>
		[Theory]
		[InlineData("Nine char", "Heading", 200, "ShortTitle")]
		[InlineData("Ten chars!", "Heading", 200, "")]
		[InlineData("Seventy characters long title .................................... end", "Heading", 200, "")]
		[InlineData("Seventy one characters long title ................................. end", "Heading", 200, "MaxTitleLength")]
		[InlineData("Same as the heading", "Same as the heading", 200, "SameTitleAndH1")]
		[InlineData("Nine char", "Sixty five characters long heading .......................... end", 200, "ShortTitle")]
		[InlineData("Nine char", "Sixty six characters long heading ............................ end", 200, "MaxH1TagsLength ShortTitle")]
		[InlineData("", "", 200, "MissingH1 MissingOrEmptyTitle")]
		[InlineData("Nine char", "", 404, "")]
		public void Issues_FollowTheLimitsOfTitleAndHeading(string title, string h1, int status, string expected)
		{
			// The scan is narrowed to the five title and heading columns. The https address below
			// keeps the protocol issue out of the expected lists.
			var kit = new CrawlKit(ScanType.Site, scan => scan.Parameters = new HashSet<ParameterType>
			{
				ParameterType.Title, ParameterType.TitleLength, ParameterType.H1, ParameterType.H1Value, ParameterType.H1ValueLength,
			});
			kit.Adder.Initialize(kit.Model);
			// Built by hand, so no request is made; Status2xx follows the status.
			var page = new PageScanResult(new Link("https://127.0.0.1/page", 0), new Uri("https://127.0.0.1/page"), null)
			{
				Type = PageType.HTML, StatusCode = status, Status2xx = status == 200, Titles = new[] { title }, H1 = new[] { h1 },
			};

			var item = kit.Adder.AddScanItem(page);

			// Issue names are sorted ordinally and joined with spaces, so two issues read
			// "MaxH1TagsLength ShortTitle" and an empty string means no issues.
			Assert.Equal(expected, string.Join(" ", item.Errors.Select(error => error.ToString()).OrderBy(error => error, StringComparer.Ordinal)));
		}

		[Fact]
		public void Duplicates_AreCountedInTheModel_AmongSuccessfulPages_WhateverTheirCase()
		{
			var kit = new CrawlKit(ScanType.Site, scan => scan.Parameters = new HashSet<ParameterType> { ParameterType.Title });
			kit.Adder.Initialize(kit.Model);
			// The Select is lazy, and ToList runs it, adding the four pages in order so that Ids 1
			// to 4 follow this order. Keys are lower-cased: "Same Title" and "SAME title" both
			// count under "same title". The 404 copy does not count, and "Other title", seen once,
			// gets no entry.
			var items = new[] { ("Same Title", 200), ("Same Title", 404), ("Other title", 200), ("SAME title", 200) }.Select((page, index) =>
			{
				var url = "http://127.0.0.1/" + index;
				return kit.Adder.AddScanItem(new PageScanResult(new Link(url, 0), new Uri(url), null)
				{
					Type = PageType.HTML, StatusCode = page.Item2, Status2xx = page.Item2 == 200, Titles = new[] { page.Item1 },
				});
			}).ToList();

			// The second successful page with the title makes it a duplicate, counted twice; the
			// issue is the model's, not the pages'.
			Assert.Equal(new Dictionary<string, int> { ["same title"] = 2 }, kit.Model.Duplicates[ErrorType.DuplicateTitle]);
			Assert.Single(kit.Model.Duplicates);
			Assert.DoesNotContain(items, item => item.Errors.Contains(ErrorType.DuplicateTitle));
			// The 404 page still gets a row and an Id; it is only left out of the duplicate count.
			Assert.Equal(new[] { 1, 2, 3, 4 }, items.Select(item => item.Id));
		}

		/// <summary>
		/// The canonical comes from the HTTP Link header (the tag form is looked up by a hidden
		/// string). Each canonical here is a site's root, whose address the parser keeps whole.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void CanonicalElsewhere_IsFollowedInAChain_AndSparesThePageTheHtmlChecksWhenFollowed(bool followCanonical)
		{
			using (var site = new LocalSite())
			using (var other = new LocalSite())
			{
				// /page names the site's root as its canonical, and the root names the other
				// site's root, which makes a chain of two steps.
				site.Html("/page", "<html><head><title>The page title</title></head><body>x</body></html>", 200, $"Link: <{site.Root}>; rel=\"canonical\"");
				site.Html("/", "<html><head></head><body>root</body></html>", 200, $"Link: <{other.Root}>; rel=canonical");
				// The test runs twice, once following canonicals and once not.
				var kit = new CrawlKit(ScanType.Site, scan => scan.IncludeRelCanonical = followCanonical);
				kit.Adder.Initialize(kit.Model);

				var result = kit.Parser.Parse(new Link(site.Url("/page"), 0), new Uri(site.Root));
				var item = kit.Adder.AddScanItem(result);

				Assert.True(item.Canonicalized);
				// The comparison drops the trailing slash, so the check holds whether or not the
				// stored address ends with one.
				Assert.StartsWith(site.Root.TrimEnd('/'), (string)item.Params[ParameterType.CanonicalURL]);
				Assert.Contains(ErrorType.DifferentURLAndCanonicalURL, item.Errors);
				// The chain goes on from the canonical page to its own canonical, one hop as the
				// canonicals limit says.
				var chain = result.CanonicalChains.Single();
				Assert.Equal(site.Url("/page"), chain.SourceURL);
				Assert.StartsWith(other.Root.TrimEnd('/'), chain.TargetCanonicalURL);
				// Apart from the page and robots.txt, this site sees exactly one more request: for
				// its root, to read that page's own canonical.
				Assert.Equal(new[] { "/" }, site.Requests.Where(path => path != "/page" && path != "/robots.txt"));
				Assert.Equal(1, item.Params[ParameterType.CanonicalChains]);
				Assert.Contains(ErrorType.CanonicalChain, item.Errors);
				Assert.Equal(!followCanonical, item.Params.ContainsKey(ParameterType.Title));
				// InternalLinks may be null, hence the empty fallback. A link of type Canonical
				// appears only when canonicals are followed.
				Assert.Equal(followCanonical, (result.InternalLinks ?? new AnchorLink[0]).Any(link => link.Type == LinkType.Canonical));
			}
		}

		[Fact]
		public void StatusText_IsAResource_TheRowStopsThere()
		{
			// StatusCode and Redirects, both in the preset parameters, write the status text,
			// which is read from the resources by the code.
			var kit = new CrawlKit(ScanType.Site, scan => scan.Parameters = (HashSet<ParameterType>)Presets.Scan.Parameters());
			kit.Adder.Initialize(kit.Model);
			var page = new PageScanResult(new Link("http://127.0.0.1/", 0), new Uri("http://127.0.0.1/"), null) { Type = PageType.HTML, StatusCode = 200, Status2xx = true };

			// AddScanItem throws before any row is stored, so the model stays empty.
			var error = Assert.Throws<MissingManifestResourceException>(() => kit.Adder.AddScanItem(page));

			Assert.Contains("#9976.resources", error.Message);
			Assert.Empty(kit.Model.Items);
		}

		/// <summary>
		/// The processor reads the client's failure texts: one as an endless redirect (in the status
		/// text, which is a resource once there are redirects), the other as too many redirects.
		/// </summary>
		[Fact]
		public void RedirectLoop_AndRedirectsPastTheLimit_AreToldApart()
		{
			using (var site = new LocalSite())
			{
				// /loop redirects to itself; /far redirects to /farther, which is not a page on
				// this site.
				site.Add("/loop", 302, "text/html", string.Empty, "Location: /loop");
				site.Add("/far", 301, "text/html", string.Empty, "Location: /farther");
				var kit = new CrawlKit(ScanType.Site, scan =>
				{
					// With a limit of zero, /farther is never requested, as checked below.
					scan.RedirectsLimit = 0;
					scan.Parameters = new HashSet<ParameterType> { ParameterType.Redirects };
				});
				kit.Adder.Initialize(kit.Model);

				var loop = kit.Parser.Parse(new Link(site.Url("/loop"), 0), new Uri(site.Root));
				var far = kit.Parser.Parse(new Link(site.Url("/far"), 0), new Uri(site.Root));

				Assert.Equal(DefaultValues.LookupText02, loop.OtherFailedStatusError);
				Assert.Equal(DefaultValues.LookupText03, far.OtherFailedStatusError);
				Assert.DoesNotContain("/farther", site.Requests);
				// Only the page that went past the limit gets MaxRedirection; the loop is reported
				// through its failure text instead.
				Assert.DoesNotContain(ErrorType.MaxRedirection, kit.Adder.AddScanItem(loop).Errors);
				Assert.Contains(ErrorType.MaxRedirection, kit.Adder.AddScanItem(far).Errors);
			}
		}

		[Fact]
		public void Duplicates_AThirdPageWithTheSameTitleIsCountedToo()
		{
			var kit = new CrawlKit(ScanType.Site, scan => scan.Parameters = new HashSet<ParameterType> { ParameterType.Title });
			kit.Adder.Initialize(kit.Model);
			for (var index = 0; index < 3; index++)
			{
				var url = "http://127.0.0.1/" + index;
				kit.Adder.AddScanItem(new PageScanResult(new Link(url, 0), new Uri(url), null)
				{
					Type = PageType.HTML, StatusCode = 200, Status2xx = true, Titles = new[] { "Same title" },
				});
			}

			Assert.Equal(3, kit.Model.Items.Count);
			// Three successful pages with one title give a count of 3: the count is the number of
			// pages sharing the title, the first one included.
			Assert.Equal(3, kit.Model.Duplicates[ErrorType.DuplicateTitle]["same title"]);
		}

		[Fact]
		public void CanonicalFromTheLinkHeader_KeepsItsPath()
		{
			using (var site = new LocalSite())
			{
				site.Html("/page", "<html><head></head><body>x</body></html>", 200, $"Link: <{site.Url("/b")}>; rel=\"canonical\"");
				var kit = new CrawlKit(ScanType.Site);

				var result = kit.Parser.Parse(new Link(site.Url("/page"), 0), new Uri(site.Root));

				// Unlike the root addresses in the chain test, a canonical with a path comes back
				// exactly as the header gave it, path included.
				Assert.Equal(site.Url("/b"), result.CanonicalURL);
			}
		}

	}
}
