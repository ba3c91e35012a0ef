using Autofac;
using VelneRio.Models.Types;

namespace Scanning
{
	/// <summary>
	/// Registers each implementation with the lifetime its callers imply: single instances live as
	/// long as the application, the rest are made anew for each caller or lifetime scope.
	/// </summary>
	internal static class CompositionRoot
	{
		public static ContainerBuilder Build()
		{
			var builder = new ContainerBuilder();
			RegisterModels(builder);
			RegisterCrawling(builder);
			RegisterViewModels(builder);
			RegisterLicence(builder);
			return builder;
		}

		/// <summary>
		/// Table models, filters and the catalogues they read.
		/// </summary>
		private static void RegisterModels(ContainerBuilder builder)
		{
		}

		/// <summary>
		/// Settings, the HTTP layer, crawlers keyed by ScanType, parsing, robots rules and storage.
		/// </summary>
		private static void RegisterCrawling(ContainerBuilder builder)
		{
			builder.RegisterType<SettingsProvider>().As<ISettingsProvider>().SingleInstance();
			builder.RegisterType<JsonFileStore>().As<ISettingsStorage>().SingleInstance();
			builder.RegisterType<HttpWebClient>().As<IWebClient>();
			builder.RegisterType<RobotsTxtService>().As<IRobotsTxtService>();
			builder.RegisterType<UrlRulesState>().As<IUrlQueueState>();
			builder.RegisterType<LinkFilter>().As<IRobotsChecker>();
			builder.RegisterType<CrawlingModelChecker>().As<ICrawlingModelChecker>();
			builder.RegisterType<PlainTextExtractor>().As<IPlainTextExtractor>();
			builder.RegisterType<HtmlPageParser>().As<IHtmlParser>();
			builder.RegisterType<ScanItemProcessor>().As<IScanItemAdder>();
			// The queue keeps the incoming-link index only when incoming links are collected.
			builder.Register<ICrawlQueue>(c =>
			{
				var settings = c.Resolve<ISettingsProvider>();
				return settings.Scan.Parameters.Contains(ParameterType.IncomingLinks)
					? new LinkQueue(settings, c.Resolve<ICrawlingStorage>())
					: (ICrawlQueue)new LinkScheduler(settings);
			});
			builder.RegisterType<CrawlResultSaver>().As<ICrawlingStorage>();
			builder.RegisterType<SitemapCollector>().As<ISitemapCollector>();
			builder.RegisterType<SiteCrawler>().Keyed<ICrawler>(ScanType.Site).Keyed<ICrawler>(ScanType.Section);
			builder.RegisterType<CustomListCrawler>().Keyed<ICrawler>(ScanType.CustomList);
			builder.RegisterType<SitemapScanner>().Keyed<ICrawler>(ScanType.XmlSitemap);
			builder.RegisterType<PageCrawler>().Keyed<ICrawler>(ScanType.Google);
			builder.RegisterType<PageRankCalculator>().As<IPageRankCalculator>();

			builder.RegisterType<JsonGZipSerializer>().As<ISerializer>().SingleInstance();
			builder.RegisterType<TempDatabaseManager>().As<IDatabaseManager>().SingleInstance();
			builder.RegisterType<DbConnectionFactory>().As<IDbConnectionProvider>().SingleInstance();
			builder.RegisterType<SchemaInitializer>().As<IDbContextInitializer>().SingleInstance();
			builder.RegisterType<SpiderDbContext>().As<IReadOnlyDbContext>().As<IWritableDbContext>().InstancePerLifetimeScope()
				.OnActivated(e => e.Context.Resolve<IDbContextInitializer>().Initialize(e.Instance));
			builder.RegisterType<AnchorLinkMapper>().As<ILinkItemService>();
			builder.RegisterType<HeaderItemProvider>().As<IHeaderItemService>();
			builder.RegisterType<RedirectRowsBuilder>().As<IRedirectItemService>();
			builder.RegisterType<CanonicalChainItemFactory>().As<ICanonicalChainItemService>();
			builder.RegisterType<IssueReportBuilder>().As<IIssueItemService>();
			builder.RegisterType<PageRankLinkLoader>().As<IPageRankService>();
			builder.RegisterType<FileUrlListStore>().As<IUrlListStorage>();
			builder.RegisterType<UrlListManager>().As<IUrlListService>();

			builder.RegisterType<StatusCodeTextProvider>().As<IStatusCodeTextProvider>().SingleInstance();
			builder.RegisterType<PageTypeTextProvider>().As<IPageTypeTextProvider>().SingleInstance();
			builder.RegisterType<SitemapItemTextProvider>().As<ISitemapItemTextProvider>().SingleInstance();
		}

		/// <summary>
		/// View models, dialogs' view models, the grid services and exporters keyed by ExportType.
		/// </summary>
		private static void RegisterViewModels(ContainerBuilder builder)
		{
		}

		/// <summary>
		/// The licence client and the services on the start path.
		/// </summary>
		private static void RegisterLicence(ContainerBuilder builder)
		{
		}
	}
}
