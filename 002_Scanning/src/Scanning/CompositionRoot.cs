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
			// Crawlers, parsing and the readers, once the types they need are built.
			RegisterCrawlingServices(builder);
		}

		static partial void RegisterCrawlingServices(ContainerBuilder builder);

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
