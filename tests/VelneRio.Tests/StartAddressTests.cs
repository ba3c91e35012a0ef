using System;
using Autofac.Core;
using Scanning;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class StartAddressTests
	{
		[Fact]
		public void Job_TheScanPanelCannotBeMade_ItsDatabaseFileIsInTheUserFolder()
		{
			// The panel that reads the address box (ScanViewModel.URLChanged sets CanStart, which the
			// Enter key, the Start button and the start page ask) takes the temporary database manager, whose folder is the user folder.
			var error = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<ScanViewModel>());
			Assert.Contains("Scanning.ScanViewModel -> Scanning.TempDatabaseManager", error.Message);
			CrawlKit.AssertStopsAtUserFolder(error);
		}

		/// <summary>
		/// Behind the address check, the crawler itself refuses an address that is not one, before
		/// anything is queued or fetched.
		/// </summary>
		[Theory]
		[InlineData("example.com")]
		[InlineData("http://")]
		[InlineData("https://exa mple.com")]
		[InlineData("http://127.0.0.1:99999/")]
		[InlineData("")]
		public void TheCrawler_RefusesAStartAddressThatIsNotOne(string address)
		{
			var kit = new CrawlKit(ScanType.Site);
			var crawler = kit.Site();

			Assert.Throws<UriFormatException>(() => crawler.Initialize(address, kit.Model));

			Assert.Null(crawler.Seed);
			Assert.Equal(0, kit.Queue.Count);
		}

		[Theory]
		[InlineData("ftp://127.0.0.1/")]
		[InlineData("mailto:me@example.invalid")]
		public void AStartAddressThatIsNotAWebPage_IsNotQueued_TheCrawlEndsEmpty(string address)
		{
			var kit = new CrawlKit(ScanType.Site);
			var crawler = kit.Site();

			Assert.Empty(kit.Run(crawler, address));
			Assert.Equal(new Uri(address), crawler.Seed);
			Assert.Equal(0, crawler.CrawledURLs);
		}
	}
}
