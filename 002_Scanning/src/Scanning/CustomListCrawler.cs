/*
 * Seeds the crawl from a stored URL list: before the base initialization, the list is reduced to
 * parsable http-scheme URLs and queued. After that, every parsed page's internal and external
 * links are queued the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Scan;

namespace Scanning
{
	internal sealed class CustomListCrawler : DelegatingScanQueue
	{
		private readonly IUrlListStorage _customListService;

		public CustomListCrawler(ISettingsProvider settingsProvider, ICrawlQueue crawlQueue, ICrawlingStorage crawlingStorage,
			IHtmlParser htmlParser, IScanItemAdder scanItemAdder, IWebClient webClient, IUrlListStorage customListService)
			: base(settingsProvider, crawlQueue, crawlingStorage, htmlParser, scanItemAdder, webClient)
		{
			_customListService = customListService;
		}

		protected override void OnInitialized(ScanModel scanModel)
		{
			AddUrls();
			base.OnInitialized(scanModel);
		}

		protected override PageScanResult Parse(Link link)
		{
			return _parserService.Parse(link, new Uri(link.Url));
		}

		protected override void HandleLinks(PageScanResult crawlingModel, Link link)
		{
			Enqueue(link, crawlingModel.InternalLinks, true);
			Enqueue(link, crawlingModel.ExternalLinks, true);
		}

		private void AddUrls()
		{
			List<string> urls = _customListService.LoadURLs();
			if (urls == null || urls.Count == 0)
				return;
			string[] scannedUrls = urls.Select(WebHelper.ParseUriOrNull)
				.Where(uri => uri != null)
				.Where(WebHelper.IsHttpScheme)
				.Select(uri => uri.ToString())
				.ToArray();
			Queue.Enqueue(scannedUrls);
		}
	}
}
