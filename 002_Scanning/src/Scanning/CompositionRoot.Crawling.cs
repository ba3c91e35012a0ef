/*
 * Registers the crawling pipeline's services with Autofac: settings, the HTTP layer, robots and
 * URL rules, parsing, the crawl queue, storage, crawlers keyed by ScanType and the readers of
 * stored results. The settings provider is the only single instance here. Every other registration
 * in this method yields a new object each time it is resolved.
 */
using Autofac;
using VelneRio.Models.Types;

namespace Scanning
{
	internal static partial class CompositionRoot
	{
		/// <summary>
		/// Settings, the HTTP layer, robots and rules checks, crawlers keyed by ScanType, parsing,
		/// the crawl queue, storage and the readers of the stored details.
		/// </summary>
		private static void RegisterCrawlingServices(ContainerBuilder builder)
		{
			builder.RegisterType<SettingsProvider>().As<ISettingsProvider>().SingleInstance();
			builder.RegisterType<HttpWebClient>().As<IWebClient>();
			builder.RegisterType<RobotsTxtService>().As<IRobotsTxtService>();
			builder.RegisterType<UrlRulesState>().As<IUrlQueueState>();
			builder.RegisterType<LinkFilter>().As<IRobotsChecker>();
			builder.RegisterType<CrawlingModelChecker>().As<ICrawlingModelChecker>();
			builder.RegisterType<HtmlPageParser>().As<IHtmlParser>();
			builder.RegisterType<ScanItemProcessor>().As<IScanItemAdder>();
			// The queue keeps the incoming-link index only when incoming links are collected.
			builder.Register<ICrawlQueue>(c =>
			{
				// The choice is made on each resolve, from the scan parameters current at that
				// moment, so a queue resolved after the settings change follows the new
				// parameters.
				var settings = c.Resolve<ISettingsProvider>();
				return settings.Scan.Parameters.Contains(ParameterType.IncomingLinks)
					? new LinkQueue(settings, c.Resolve<ICrawlingStorage>())
					: (ICrawlQueue)new LinkScheduler(settings);
			});
			// LinkQueue above takes an ICrawlingStorage, which this registration supplies as a new
			// CrawlResultSaver.
			builder.RegisterType<CrawlResultSaver>().As<ICrawlingStorage>();
			builder.RegisterType<SitemapCollector>().As<ISitemapCollector>();
			// SiteCrawler answers two keys, so resolving ICrawler for either Site or Section gives
			// a SiteCrawler; resolving a ScanType that has no key in this method fails.
			builder.RegisterType<SiteCrawler>().Keyed<ICrawler>(ScanType.Site).Keyed<ICrawler>(ScanType.Section);
			builder.RegisterType<CustomListCrawler>().Keyed<ICrawler>(ScanType.CustomList);
			builder.RegisterType<SitemapScanner>().Keyed<ICrawler>(ScanType.XmlSitemap);
			builder.RegisterType<PageCrawler>().Keyed<ICrawler>(ScanType.Google);
			builder.RegisterType<PageRankCalculator>().As<IPageRankCalculator>();
			builder.RegisterType<AnchorLinkMapper>().As<ILinkItemService>();
			builder.RegisterType<HeaderItemProvider>().As<IHeaderItemService>();
			builder.RegisterType<RedirectRowsBuilder>().As<IRedirectItemService>();
			builder.RegisterType<CanonicalChainItemFactory>().As<ICanonicalChainItemService>();
			builder.RegisterType<IssueReportBuilder>().As<IIssueItemService>();
			builder.RegisterType<PageRankLinkLoader>().As<IPageRankService>();
			builder.RegisterType<FileUrlListStore>().As<IUrlListStorage>();
			builder.RegisterType<UrlListManager>().As<IUrlListService>();
		}
	}
}
