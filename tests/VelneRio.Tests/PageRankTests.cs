using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.Core;
using Microsoft.CSharp.RuntimeBinder;
using Scanning;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class PageRankTests
	{
		private static ScanItemModel Page(int id, string path, int? status, PageType type = PageType.HTML, bool isInternal = true, bool disallowed = false)
		{
			var item = new ScanItemModel { Id = id, StatusCode = status, PageType = type, IsInternal = isInternal, Disallowed = disallowed };
			item.Params[ParameterType.URL] = "http://127.0.0.1" + path;
			item.Params[ParameterType.InternalLinks] = 1;
			return item;
		}

		[Fact]
		public void Job_PageRankCannotBeComputed_ItsSettingsAndTheLinksAreInTheUserFolder()
		{
			// At the end of a crawl the calculator is resolved and reads its options from the
			// roaming settings, whose store is in the user folder.
			var pages = new List<ScanItemModel> { Page(1, "/", 200), Page(2, "/a", 200) };
			var calculator = ServiceLocator.Resolve<IPageRankCalculator>();
			CrawlKit.AssertStopsAtUserFolder(Assert.ThrowsAny<Exception>(() => calculator.Calculate(pages)));

			// Given its options, it stops where it reads the pages' links from the crawl database.
			calculator = new PageRankCalculator(new JsonGZipSerializer(), new CrawlKit(ScanType.Site).Settings);
			var error = Assert.Throws<DependencyResolutionException>(() => calculator.Calculate(pages));
			Assert.Contains("Scanning.SpiderDbContext", error.Message);
			CrawlKit.AssertStopsAtUserFolder(error);
			Assert.All(pages, page => Assert.False(page.Params.ContainsKey(ParameterType.PageRank)));
		}

		[Fact]
		public void PagesThatPassNoRank_AreRankedWithoutTheDatabase_AsUnlinked()
		{
			var kit = new CrawlKit(ScanType.Site);
			kit.Settings.Roaming.PageRankIgnoreURLs = new List<string> { "http://127.0.0.1/ignored" };
			var pages = new List<ScanItemModel>
			{
				Page(1, "/missing", 404),
				Page(2, "/logo.png", 200, PageType.Image),
				Page(3, "/private", 200, disallowed: true),
				Page(4, "/failed", null),
				Page(5, "/ignored", 200),
				Page(6, "/elsewhere", 200, isInternal: false),
			};
			pages[0].Errors.Add(ErrorType.PageRankRedirected);
			pages[4].Errors.Add(ErrorType.PageRankDeadNode);

			Assert.True(new PageRankCalculator(new JsonGZipSerializer(), kit.Settings).Calculate(pages));

			// Pages that pass no rank on are left with no links in, hence unlinked; the ignored
			// page and, with internal links only, the external one are left out of the graph.
			Assert.All(pages, page => Assert.Equal(0d, page.Params[ParameterType.PageRank]));
			Assert.Equal(new[] { true, true, true, true, false, false }, pages.Select(page => page.Errors.Contains(ErrorType.PageRankUnlinked)));
			Assert.DoesNotContain(pages, page => page.Errors.Contains(ErrorType.PageRankRedirected) || page.Errors.Contains(ErrorType.PageRankDeadNode));
		}

		[Theory]
		[InlineData(4)]
		[InlineData(51)]
		public void IterationsOutOfRange_FallBackToAPresetNamedByAHiddenString(int iterations)
		{
			var kit = new CrawlKit(ScanType.Site);
			kit.Settings.Roaming.PageRankIterations = iterations;
			var pages = new List<ScanItemModel> { Page(1, "/missing", 404) };

			var error = Assert.Throws<RuntimeBinderException>(() => new PageRankCalculator(new JsonGZipSerializer(), kit.Settings).Calculate(pages));

			Assert.Contains(StringTable.Get(1866), error.Message);
			Assert.False(pages[0].Params.ContainsKey(ParameterType.PageRank));
		}
	}
}
