// Stand-in for the DataGrid core (not served by any registry): the surface configurations of a multi-surface view and their attributes.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid.Views.Surfaces
{
	/// <summary>
	/// Which regions a card surface shows: image, title, data. Card templates bind the visibility of
	/// their region presenters to ShowsImage, ShowsTitle and ShowsData.
	/// </summary>
	public abstract class SurfaceConfiguration : DependencyObject
	{
		protected SurfaceConfiguration(bool showsImage, bool showsTitle, bool showsData)
		{
			ShowsImage = showsImage;
			ShowsTitle = showsTitle;
			ShowsData = showsData;
		}

		public bool ShowsImage { get; }

		public bool ShowsTitle { get; }

		public bool ShowsData { get; }

		/// <summary>
		/// The theme whose DefaultSurfaceConfigurations hold this configuration.
		/// </summary>
		public MultiSurfaceTheme Theme { get; internal set; }
	}

	public class ImageSurfaceConfiguration : SurfaceConfiguration
	{
		public ImageSurfaceConfiguration() : base(true, false, false) { }
	}

	public class TitleSurfaceConfiguration : SurfaceConfiguration
	{
		public TitleSurfaceConfiguration() : base(false, true, false) { }
	}

	public class DataSurfaceConfiguration : SurfaceConfiguration
	{
		public DataSurfaceConfiguration() : base(false, false, true) { }
	}

	public class ImageAndTitleSurfaceConfiguration : SurfaceConfiguration
	{
		public ImageAndTitleSurfaceConfiguration() : base(true, true, false) { }
	}

	public class ImageAndDataSurfaceConfiguration : SurfaceConfiguration
	{
		public ImageAndDataSurfaceConfiguration() : base(true, false, true) { }
	}

	public class TitleAndDataSurfaceConfiguration : SurfaceConfiguration
	{
		public TitleAndDataSurfaceConfiguration() : base(false, true, true) { }
	}

	public class CompleteSurfaceConfiguration : SurfaceConfiguration
	{
		public CompleteSurfaceConfiguration() : base(true, true, true) { }
	}

	/// <summary>
	/// The settings of one region of a card.
	/// </summary>
	public class RegionConfiguration
	{
	}

	/// <summary>
	/// A container's link to its surface configuration: it gives the container the card template of
	/// the configuration's theme, ComponentResourceKey(theme type, "CardTemplate"). Dispose takes
	/// the template and the link off again.
	/// </summary>
	public class SurfaceConfigurationContext : IDisposable
	{
		private readonly FrameworkElement m_container;

		internal SurfaceConfigurationContext(FrameworkElement container, SurfaceConfiguration configuration)
		{
			m_container = container;
			container.SetResourceReference(Control.TemplateProperty, new ComponentResourceKey(configuration.Theme.GetType(), "CardTemplate"));
		}

		public void Dispose()
		{
			m_container.ClearValue(Control.TemplateProperty);
			m_container.ClearValue(MultiSurfaceViewBase.SurfaceConfigurationContextPropertyKey);
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class TargetSurfaceConfigurationAttribute : Attribute
	{
		public TargetSurfaceConfigurationAttribute(Type surfaceConfigurationType)
		{
			SurfaceConfigurationType = surfaceConfigurationType;
		}

		public Type SurfaceConfigurationType { get; }
	}

	/// <summary>
	/// Names the region presenter in the card template that a theme's RegionConfiguration property is for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class TargetRegionPresenterNameAttribute : Attribute
	{
		public TargetRegionPresenterNameAttribute(string regionPresenterName)
		{
			RegionPresenterName = regionPresenterName;
		}

		public string RegionPresenterName { get; }
	}
}
