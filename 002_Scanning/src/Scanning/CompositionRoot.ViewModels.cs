/*
 * Registers the window-level view models and services, the data-folder path provider, the
 * exporters and the dialogs' view models with Autofac. A type marked SingleInstance is built on
 * its first resolve and then shared by every consumer, so the main window's panels see the same
 * objects. The unmarked registrations use Autofac's default and give a new instance on each
 * resolve. Nothing is built here; construction happens later, when the container made from this
 * builder is asked for a type.
 */
using System.Reflection;
using Autofac;
using VelneRio.ViewModels.Windows.Modules;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Windows;
using VelneRio.ViewModels.Windows.Common;

namespace Scanning
{
	internal static partial class CompositionRoot
	{
		/// <summary>
		/// The main window's panels and hubs, the dialogs' view models, the grid services and the
		/// exporters keyed by ExportType.
		/// </summary>
		private static void RegisterViewModelTypes(ContainerBuilder builder)
		{
			// The app's data folders are named after the assembly's company and product.
			var assembly = typeof(CompositionRoot).Assembly;
			// Because of SingleInstance, the lambda runs once, on the first resolve of
			// IPathProvider. The assembly must carry both attributes: GetCustomAttribute returns
			// null for a missing one, and reading Company or Product from that null then throws.
			builder.Register(c => new AppPathProvider(assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company, assembly.GetCustomAttribute<AssemblyProductAttribute>().Product))
				.As<IPathProvider>().SingleInstance();
			// Every consumer of IScanModelHolder gets this one shared instance.
			builder.RegisterType<ScanModelHolder>().As<IScanModelHolder>().SingleInstance();

			// The main window and its panels share one crawl state.
			builder.RegisterType<MainViewModel>().AsSelf().As<ILicenseDialogService>().SingleInstance();
			builder.RegisterType<ModulesMainViewModel>().SingleInstance();
			builder.RegisterType<XmlSitemapModule>().SingleInstance();
			builder.RegisterType<CustomListModule>().SingleInstance();
			builder.RegisterType<PageRankModule>().SingleInstance();
			builder.RegisterType<UiMainViewModel>().SingleInstance();
			builder.RegisterType<ScanViewModel>().SingleInstance();
			builder.RegisterType<ProjectViewModel>().SingleInstance();
			builder.RegisterType<MainSettingsMainViewModel>().SingleInstance();
			builder.RegisterType<ScanSettingsViewModel>().SingleInstance();
			builder.RegisterType<FilterViewModel>().SingleInstance();
			builder.RegisterType<ScanDataGridsMainViewModel>().SingleInstance();
			builder.RegisterType<IssuesViewModel>().SingleInstance();
			builder.RegisterType<QuickSettingsMainViewModel>().SingleInstance();
			builder.RegisterType<OverviewViewModel>().SingleInstance();
			builder.RegisterType<ExportModule>().SingleInstance();
			// These services are shared as well, so a consumer that changes one of them changes it
			// for all the others.
			builder.RegisterType<SettingsApplier>().As<ISettingsApplier>().SingleInstance();
			builder.RegisterType<FilterService>().As<IFilterService>().SingleInstance();
			builder.RegisterType<ProjectStorage>().As<IProjectStorage>().SingleInstance();
			builder.RegisterType<DataGridExporter>().As<IGridExporter>().SingleInstance();
			builder.RegisterType<ScanColumnsInitializer>().As<IScanColumnInitializer>().SingleInstance();

			// Each window shows its own alerts; each dialog gets its own view model and grid services.
			builder.RegisterType<SuccessAlertViewModel>();
			// Exporters are chosen by ExportType key; resolving IRowsExporter keyed
			// ExportType.XLSX, for example, gives a new ExcelExporter, and an ExportType with no
			// registration here fails to resolve.
			builder.RegisterType<CsvExporter>().Keyed<IRowsExporter>(ExportType.CSV);
			builder.RegisterType<ExcelExporter>().Keyed<IRowsExporter>(ExportType.XLSX);
			// Each of these interfaces maps to one implementation; registering a second one for
			// the same interface would make Autofac return the last one registered.
			builder.RegisterType<GridColumnBuilder>().As<IColumnInitializer>();
			builder.RegisterType<LinkColumnsInitializer>().As<ILinkColumnInitializer>();
			builder.RegisterType<HeaderColumnsInitializer>().As<IHeaderColumnInitializer>();
			builder.RegisterType<IssueColumnsInitializer>().As<IIssueColumnInitializer>();
			builder.RegisterType<RedirectGridColumns>().As<IRedirectColumnInitializer>();
			builder.RegisterType<PageRankGridColumns>().As<IPageRankColumnInitializer>();
			builder.RegisterType<SitemapColumnsInitializer>().As<ISitemapColumnInitializer>();
			// PageRankViewModel2 is reachable only through IPageRankDialog and not by its own
			// type, whereas PageRankViewModel, further down, is resolved by its own type.
			builder.RegisterType<PageRankViewModel2>().As<IPageRankDialog>();
			// The registrations below have no As clause, so each is resolved by its concrete type
			// and gives a new instance on every resolve.
			builder.RegisterType<GridContextViewModel>();
			builder.RegisterType<StartScanViewModel>();
			builder.RegisterType<AboutViewModel>();
			builder.RegisterType<NewVersionViewModel>();
			builder.RegisterType<DownloadLauncherViewModel>();
			builder.RegisterType<MessageDialog>();
			builder.RegisterType<MessageDialogViewModel>();
			builder.RegisterType<ConfirmDialog>();
			builder.RegisterType<ImageTextDialog>();
			builder.RegisterType<PageSourceViewModel>();
			builder.RegisterType<SaveProjectViewModel>();
			builder.RegisterType<OpenProjectViewModel>();
			builder.RegisterType<FilterListViewModel>();
			builder.RegisterType<MainSettingsViewModel>();
			builder.RegisterType<MainSettingsViewModel2>();
			builder.RegisterType<ScanSettingsDialogViewModel>();
			builder.RegisterType<ScanSettingsViewModel2>();
			builder.RegisterType<ParametersTabViewModel>();
			builder.RegisterType<AdvancedScanSettings>();
			builder.RegisterType<UserAgentSettingsTab>();
			builder.RegisterType<SpeedSettings>();
			builder.RegisterType<ConstraintsSettings>();
			builder.RegisterType<ProxySettingsViewModel>();
			builder.RegisterType<RulesSettings>();
			builder.RegisterType<LinksViewModel>();
			builder.RegisterType<RowExportViewModel>();
			builder.RegisterType<ParameterViewModel>();
			builder.RegisterType<ExportDialogViewModel>();
			builder.RegisterType<RedirectsViewModel>();
			builder.RegisterType<RedirectsViewModel2>();
			builder.RegisterType<ScanResultsViewModel>();
			builder.RegisterType<IssueTableViewModel>();
			builder.RegisterType<CanonicalChainsViewModel>();
			builder.RegisterType<CanonicalChainsViewModel2>();
			builder.RegisterType<PageRankViewModel>();
			builder.RegisterType<PageRankDialogViewModel>();
			builder.RegisterType<IgnoreUrlsViewModel>();
			builder.RegisterType<RestoreUrlsViewModel>();
			builder.RegisterType<SitemapViewModel>();
			builder.RegisterType<SitemapIssuesViewModel>();
			builder.RegisterType<SitemapValidationResult>();
			builder.RegisterType<UrlListViewModel>();
			builder.RegisterType<ShowUrlsDialogModel>();
		}
	}
}
