/*
 * Defines a theme for the 3D card-flow view that installs four default surface configurations, one
 * per card face, and exposes attached properties for title placement and a two-colour gradient.
 * The constructor creates each configuration, tags it with CardflowView3D.SetSurfaces and adds it
 * to DefaultSurfaceConfigurations inherited from MultiSurfaceTheme. The title properties are
 * attached, so they can be set on the theme through its instance wrappers or on an individual
 * configuration, as the right-side one is; these are separate stored values.
 */
using System.Windows;
using System.Windows.Media;
using Xceed.Wpf.DataGrid.Views;
using Xceed.Wpf.DataGrid.Views.Surfaces;

namespace Xceed.Wpf.DataGrid.Views
{
  [TargetView( typeof( CardflowView3D ) )]
  [TargetSurfaceConfiguration( typeof( ImageSurfaceConfiguration ) )]
  [TargetSurfaceConfiguration( typeof( TitleSurfaceConfiguration ) )]
  [TargetSurfaceConfiguration( typeof( DataSurfaceConfiguration ) )]
  [TargetSurfaceConfiguration( typeof( ImageAndTitleSurfaceConfiguration ) )]
  [TargetSurfaceConfiguration( typeof( ImageAndDataSurfaceConfiguration ) )]
  [TargetSurfaceConfiguration( typeof( TitleAndDataSurfaceConfiguration ) )]
  [TargetSurfaceConfiguration( typeof( CompleteSurfaceConfiguration ) )]
  public class ChameleonTheme : MultiSurfaceTheme
  {
    /// <summary>
    /// Left and right use the same configuration type and differ only because the right one
    /// overrides both title properties, while the left one keeps the metadata defaults Left and
    /// Upward. Each object is tagged before it is added, and each face gets its own instance, so
    /// changing one configuration does not affect another.
    /// </summary>
    public ChameleonTheme()
    {
      //Left
      var imageAndTitleLeftConfiguration = new ImageAndTitleSurfaceConfiguration();
      CardflowView3D.SetSurfaces( imageAndTitleLeftConfiguration, CardflowView3DSurfaces.Left );
      DefaultSurfaceConfigurations.Add( imageAndTitleLeftConfiguration );

      //Right
      var imageAndTitleRightConfiguration = new ImageAndTitleSurfaceConfiguration();
      SetTitleRegionPosition( imageAndTitleRightConfiguration, ChameleonTitleRegionPosition.Right );
      SetTitleRegionOrientation( imageAndTitleRightConfiguration, ChameleonTitleRegionOrientation.Downward );
      CardflowView3D.SetSurfaces( imageAndTitleRightConfiguration, CardflowView3DSurfaces.Right );
      DefaultSurfaceConfigurations.Add( imageAndTitleRightConfiguration );

      //Center
      var completeSurfaceConfiguration = new CompleteSurfaceConfiguration();
      CardflowView3D.SetSurfaces( completeSurfaceConfiguration, CardflowView3DSurfaces.Center );
      DefaultSurfaceConfigurations.Add( completeSurfaceConfiguration );

      //Back
      var dataSurfaceConfiguration = new DataSurfaceConfiguration();
      CardflowView3D.SetSurfaces( dataSurfaceConfiguration, CardflowView3DSurfaces.Back );
      DefaultSurfaceConfigurations.Add( dataSurfaceConfiguration );
    }

    /// <summary>
    /// These three auto-properties are not assigned in this class and start as null; each attribute
    /// carries a region presenter name string.
    /// </summary>
    [TargetRegionPresenterName( "REGION_Image" )]
    public RegionConfiguration DefaultImageRegionConfiguration { get; set; }

    [TargetRegionPresenterName( "REGION_Data" )]
    public RegionConfiguration DefaultDataRegionConfiguration { get; set; }

    [TargetRegionPresenterName( "REGION_Title" )]
    public RegionConfiguration DefaultTitleRegionConfiguration { get; set; }

    public static readonly DependencyProperty TitleRegionOrientationProperty =
      DependencyProperty.RegisterAttached(
        "TitleRegionOrientation",
        typeof( ChameleonTitleRegionOrientation ),
        typeof( ChameleonTheme ),
        new UIPropertyMetadata( ChameleonTitleRegionOrientation.Upward ) );

    public static ChameleonTitleRegionOrientation GetTitleRegionOrientation( DependencyObject obj )
    {
      return ( ChameleonTitleRegionOrientation )obj.GetValue( TitleRegionOrientationProperty );
    }

    public static void SetTitleRegionOrientation( DependencyObject obj, ChameleonTitleRegionOrientation value )
    {
      obj.SetValue( TitleRegionOrientationProperty, value );
    }

    /// <summary>
    /// Wraps the attached property on the theme object itself; the value here is independent of
    /// values set on individual configurations, such as Downward on the right-side one.
    /// </summary>
    public ChameleonTitleRegionOrientation TitleRegionOrientation
    {
      get
      {
        return GetTitleRegionOrientation( this );
      }
      set
      {
        SetTitleRegionOrientation( this, value );
      }
    }

    /// <summary>
    /// This property's owner is ChameleonTheme; the Elemental themes register their own property of
    /// the same name with a different owner and enum type, and WPF keys attached properties by
    /// owner and name, so they never collide.
    /// </summary>
    public static readonly DependencyProperty TitleRegionPositionProperty =
      DependencyProperty.RegisterAttached(
        "TitleRegionPosition",
        typeof( ChameleonTitleRegionPosition ),
        typeof( ChameleonTheme ),
        new UIPropertyMetadata( ChameleonTitleRegionPosition.Left ) );

    public static ChameleonTitleRegionPosition GetTitleRegionPosition( DependencyObject obj )
    {
      return ( ChameleonTitleRegionPosition )obj.GetValue( TitleRegionPositionProperty );
    }

    /// <summary>
    /// Sets the value of the TitleRegionPosition attached property to a DependencyObject.
    /// </summary>
    public static void SetTitleRegionPosition( DependencyObject obj, ChameleonTitleRegionPosition value )
    {
      obj.SetValue( TitleRegionPositionProperty, value );
    }

    public ChameleonTitleRegionPosition TitleRegionPosition
    {
      get
      {
        return GetTitleRegionPosition( this );
      }
      set
      {
        SetTitleRegionPosition( this, value );
      }
    }

    /// <summary>
    /// Registered as an attached property with a fixed ARGB default, so any DependencyObject reads
    /// that colour until a value is set on it. Color is a struct, so the getter never returns null.
    /// </summary>
    public static readonly DependencyProperty GradientDarkColorProperty =
      DependencyProperty.RegisterAttached(
        "GradientDarkColor",
        typeof( Color ),
        typeof( ChameleonTheme ),
        new UIPropertyMetadata( Color.FromArgb( 0xFF, 0x00, 0x79, 0xC0 ) ) );

    public static Color GetGradientDarkColor( DependencyObject obj )
    {
      return ( Color )obj.GetValue( GradientDarkColorProperty );
    }

    public static void SetGradientDarkColor( DependencyObject obj, Color value )
    {
      obj.SetValue( GradientDarkColorProperty, value );
    }

    public Color GradientDarkColor
    {
      get
      {
        return GetGradientDarkColor( this );
      }
      set
      {
        SetGradientDarkColor( this, value );
      }
    }

    public static readonly DependencyProperty GradientLightColorProperty =
      DependencyProperty.RegisterAttached(
        "GradientLightColor",
        typeof( Color ),
        typeof( ChameleonTheme ),
        new UIPropertyMetadata( Color.FromArgb( 0xFF, 0x00, 0xDC, 0xFF ) ) );

    public static Color GetGradientLightColor( DependencyObject obj )
    {
      return ( Color )obj.GetValue( GradientLightColorProperty );
    }

    public static void SetGradientLightColor( DependencyObject obj, Color value )
    {
      obj.SetValue( GradientLightColorProperty, value );
    }

    /// <summary>
    /// As with GradientDarkColor, the instance property reads and writes the attached value on the
    /// theme object through the static accessors.
    /// </summary>
    public Color GradientLightColor
    {
      get
      {
        return GetGradientLightColor( this );
      }
      set
      {
        SetGradientLightColor( this, value );
      }
    }
  }
}
