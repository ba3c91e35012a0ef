using Autofac;

namespace Scanning
{
	/// <summary>
	/// Registers each implementation with the lifetime its callers imply: single instances live as
	/// long as the application, the rest are made anew for each caller or lifetime scope.
	/// </summary>
	internal static partial class CompositionRoot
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
			// The results rows share the columns built by Refresh, so one presenter serves them all.
			builder.RegisterType<ScanRowPresenter>().As<IScanItemRowsUpdater>().SingleInstance();
			builder.RegisterType<LinkRowPresenter>().As<ILinkRowsUpdater>();
			builder.RegisterType<LinkDefaultsService>().As<ILinkDefaultValueProvider>();
			builder.RegisterType<HeaderParameterRows>().As<IHeaderRowsUpdater>();
			builder.RegisterType<DefaultValueProvider>().As<IHeaderDefaultValueProvider>();
			builder.RegisterType<RedirectParameterRows>().As<IRedirectRowsUpdater>();
			builder.RegisterType<RedirectDefaultValueProvider>().As<IRedirectDefaultValueProvider>();
			builder.RegisterType<CanonicalChainParameterRows>().As<ICanonicalChainRowsUpdater>();
			builder.RegisterType<ParameterDefaultsProvider>().As<ICanonicalChainDefaultValueProvider>();
			builder.RegisterType<IssueTable>().As<IIssueRowsUpdater>();
			builder.RegisterType<SitemapRowsBuilder>().As<ISitemapRowsUpdater>();

			// Each table keeps its own filter state, so every caller gets a new filter.
			builder.RegisterType<LinkFilter2>().As<ILinkFilter>();
			builder.RegisterType<RedirectFilter>().As<IRedirectFilter>();
			builder.RegisterType<HeaderFilter>().As<IHeaderFilter>();
			builder.RegisterType<IssueFilter>().As<IIssueFilter>();
			builder.RegisterType<CanonicalChainFilter>().As<ICanonicalChainFilter>();
			builder.RegisterType<SitemapFilter>().As<ISitemapFilter>();
			builder.RegisterType<ErrorParameterFilterEditor>().As<IParametersFilterViewModelProvider>();
			builder.RegisterType<UrlParameterFilterEditor>().As<IFilterViewModelProvider>();
			builder.RegisterType<FilterSerializer>().As<IFilterModelMapper>();
		}

		/// <summary>
		/// Settings, the HTTP layer, crawlers keyed by ScanType, parsing, robots rules and storage.
		/// </summary>
		private static void RegisterCrawling(ContainerBuilder builder)
		{
			builder.RegisterType<JsonFileStore>().As<ISettingsStorage>().SingleInstance();
			builder.RegisterType<PlainTextExtractor>().As<IPlainTextExtractor>();
			builder.RegisterType<JsonGZipSerializer>().As<ISerializer>().SingleInstance();
			builder.RegisterType<TempDatabaseManager>().As<IDatabaseManager>().SingleInstance();
			builder.RegisterType<DbConnectionFactory>().As<IDbConnectionProvider>().SingleInstance();
			builder.RegisterType<SchemaInitializer>().As<IDbContextInitializer>().SingleInstance();
			builder.RegisterType<SpiderDbContext>().As<IReadOnlyDbContext>().As<IWritableDbContext>().InstancePerLifetimeScope()
				.OnActivated(e => e.Context.Resolve<IDbContextInitializer>().Initialize(e.Instance));
			builder.RegisterType<StatusCodeTextProvider>().As<IStatusCodeTextProvider>().SingleInstance();
			builder.RegisterType<PageTypeTextProvider>().As<IPageTypeTextProvider>().SingleInstance();
			builder.RegisterType<SitemapItemTextProvider>().As<ISitemapItemTextProvider>().SingleInstance();
			builder.RegisterType<ErrorInfoProvider>().As<IErrorInfoProvider>().SingleInstance();
			builder.RegisterType<ParameterInfoProvider>().As<IParameterInfoProvider>().SingleInstance();
			builder.RegisterType<SeverityStyleProvider>().As<ISeverityStyleProvider>().SingleInstance();
			builder.RegisterType<SitemapErrorInfoProvider>().As<ISitemapErrorInfoProvider>().SingleInstance();
			builder.RegisterType<SitemapParameterInfoProvider>().As<ISitemapParameterInfoProvider>().SingleInstance();
			// Crawlers, parsing and the readers.
			RegisterCrawlingServices(builder);
		}

		/// <summary>
		/// View models, dialogs' view models, the grid services and exporters keyed by ExportType.
		/// </summary>
		private static void RegisterViewModels(ContainerBuilder builder)
		{
			builder.RegisterType<LocalizationManager>().As<ICultureService>().SingleInstance();
			RegisterViewModelTypes(builder);
		}

		/// <summary>
		/// The licence client and the services on the start path.
		/// </summary>
		private static void RegisterLicence(ContainerBuilder builder)
		{
		}
	}
}
