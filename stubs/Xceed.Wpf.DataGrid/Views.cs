// Stand-in for the DataGrid core (not served by any registry): the views, themes and view attributes 002 and 004 call.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Xceed.Wpf.DataGrid.Views.Surfaces;

namespace Xceed.Wpf.DataGrid.Views
{
	/// <summary>
	/// How a grid shows its items, set through DataGridControl.View.
	/// </summary>
	public abstract class ViewBase : DependencyObject
	{
		public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register("Theme", typeof(Theme), typeof(ViewBase));

		public Theme Theme
		{
			get { return (Theme)GetValue(ThemeProperty); }
			set { SetValue(ThemeProperty, value); }
		}
	}

	/// <summary>
	/// The table, in WPF DataGrid's own look. The grid freezes its first FixedColumnCount columns.
	/// </summary>
	public class TableflowView : ViewBase
	{
		public static readonly DependencyProperty FixedColumnCountProperty = DependencyProperty.Register("FixedColumnCount", typeof(int), typeof(TableflowView));

		public int FixedColumnCount
		{
			get { return (int)GetValue(FixedColumnCountProperty); }
			set { SetValue(FixedColumnCountProperty, value); }
		}
	}

	public abstract class Theme : DependencyObject
	{
	}

	/// <summary>
	/// A view whose item containers show one of several surfaces. The items host gives each container
	/// a surface configuration through SetCoercedSurfaceConfiguration. The container then takes the
	/// card template of that configuration's theme, and the template binds to the configuration.
	/// </summary>
	public abstract class MultiSurfaceViewBase : ViewBase
	{
		public static readonly DependencyProperty CoercedSurfaceConfigurationProperty = DependencyProperty.RegisterAttached(
			"CoercedSurfaceConfiguration", typeof(SurfaceConfiguration), typeof(MultiSurfaceViewBase), new PropertyMetadata(null, OnCoercedSurfaceConfigurationChanged));

		internal static readonly DependencyPropertyKey SurfaceConfigurationContextPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
			"SurfaceConfigurationContext", typeof(SurfaceConfigurationContext), typeof(MultiSurfaceViewBase), new PropertyMetadata(null));

		public static void SetCoercedSurfaceConfiguration(DependencyObject element, SurfaceConfiguration value)
		{
			element.SetValue(CoercedSurfaceConfigurationProperty, value);
		}

		public static SurfaceConfigurationContext GetSurfaceConfigurationContext(DependencyObject element)
		{
			return (SurfaceConfigurationContext)element.GetValue(SurfaceConfigurationContextPropertyKey.DependencyProperty);
		}

		/// <summary>
		/// Each configuration gets a new context, which gives the container its card template. A null
		/// configuration leaves the context in place for its owner to dispose.
		/// </summary>
		private static void OnCoercedSurfaceConfigurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue != null)
				d.SetValue(SurfaceConfigurationContextPropertyKey, new SurfaceConfigurationContext((FrameworkElement)d, (SurfaceConfiguration)e.NewValue));
		}
	}

	/// <summary>
	/// A theme for a MultiSurfaceViewBase: the surface configurations it offers, and through its type
	/// the key of its card template.
	/// </summary>
	public abstract class MultiSurfaceTheme : Theme
	{
		protected MultiSurfaceTheme()
		{
			DefaultSurfaceConfigurations = new SurfaceConfigurationCollection(this);
		}

		protected Collection<SurfaceConfiguration> DefaultSurfaceConfigurations { get; }

		/// <summary>
		/// The first configuration the predicate accepts, or null.
		/// </summary>
		public SurfaceConfiguration GetSurfaceConfiguration(Func<SurfaceConfiguration, bool> predicate)
		{
			return DefaultSurfaceConfigurations.FirstOrDefault(predicate);
		}

		/// <summary>
		/// Gives each configuration added its theme.
		/// </summary>
		private sealed class SurfaceConfigurationCollection : Collection<SurfaceConfiguration>
		{
			private readonly MultiSurfaceTheme m_theme;

			public SurfaceConfigurationCollection(MultiSurfaceTheme theme)
			{
				m_theme = theme;
			}

			protected override void InsertItem(int index, SurfaceConfiguration item)
			{
				item.Theme = m_theme;
				base.InsertItem(index, item);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class TargetViewAttribute : Attribute
	{
		public TargetViewAttribute(Type viewType)
		{
			ViewType = viewType;
		}

		public Type ViewType { get; }
	}

	/// <summary>
	/// Marks a view's DependencyProperty field whose value the grid's items host takes from the view.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ViewPropertyAttribute : Attribute
	{
		public ViewPropertyAttribute(ViewPropertyMode viewPropertyMode)
		{
			ViewPropertyMode = viewPropertyMode;
		}

		public ViewPropertyMode ViewPropertyMode { get; }
	}

	public enum ViewPropertyMode
	{
		/// <summary>
		/// The value is set on the view only.
		/// </summary>
		ViewOnly
	}
}
