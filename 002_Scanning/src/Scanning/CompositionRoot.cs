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
		}

		/// <summary>
		/// View models, dialogs' view models, the grid services and exporters keyed by ExportType.
		/// </summary>
		private static void RegisterViewModels(ContainerBuilder builder)
		{
			builder.RegisterType<LocalizationManager>().As<ICultureService>().SingleInstance();
			RegisterViewModelTypes(builder);
		}

		static partial void RegisterViewModelTypes(ContainerBuilder builder);

		/// <summary>
		/// The licence client and the services on the start path.
		/// </summary>
		private static void RegisterLicence(ContainerBuilder builder)
		{
		}
	}
}
