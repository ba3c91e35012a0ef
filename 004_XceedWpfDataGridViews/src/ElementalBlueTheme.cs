/*
 * Configures the 3D card-flow view in the same shape as ElementalBlackTheme, but as its own class
 * with its own attached property, so the two can be targeted separately. The constructor tags
 * three configurations with CardflowView3D.SetSurfaces and adds them to
 * DefaultSurfaceConfigurations: one image-only object shared by both sides, an image-and-title one
 * for the centre, and a complete one for the back.
 */
using System.Windows;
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
  public class ElementalBlueTheme : MultiSurfaceTheme
  {
    /// <summary>
    /// The Left | Right flags are set in one call on one instance, so both side faces share it;
    /// setting them in two calls would leave only the second.
    /// </summary>
    public ElementalBlueTheme()
    {
      // Left and Right
      var imageConfiguration = new ImageSurfaceConfiguration();
      CardflowView3D.SetSurfaces( imageConfiguration, CardflowView3DSurfaces.Left | CardflowView3DSurfaces.Right );
      DefaultSurfaceConfigurations.Add( imageConfiguration );

      // Center
      var imageAndTitleConfiguration = new ImageAndTitleSurfaceConfiguration();
      CardflowView3D.SetSurfaces( imageAndTitleConfiguration, CardflowView3DSurfaces.Center );
      DefaultSurfaceConfigurations.Add( imageAndTitleConfiguration );

      // Back
      var completeConfiguration = new CompleteSurfaceConfiguration();
      CardflowView3D.SetSurfaces( completeConfiguration, CardflowView3DSurfaces.Back );
      DefaultSurfaceConfigurations.Add( completeConfiguration );
    }

    /// <summary>
    /// None of these is assigned here, so each stays null unless set from outside.
    /// </summary>
    [TargetRegionPresenterName( "REGION_Image" )]
    public RegionConfiguration DefaultImageRegionConfiguration { get; set; }

    [TargetRegionPresenterName( "REGION_Data" )]
    public RegionConfiguration DefaultDataRegionConfiguration { get; set; }

    [TargetRegionPresenterName( "REGION_Title" )]
    public RegionConfiguration DefaultTitleRegionConfiguration { get; set; }

    /// <summary>
    /// Registered with ElementalBlueTheme as owner, so it is separate from ElementalBlackTheme's
    /// property of the same name; a configuration tagged through one theme's SetTitleRegionPosition
    /// is unaffected by the other's. Defaults to Bottom.
    /// </summary>
    public static readonly DependencyProperty TitleRegionPositionProperty =
      DependencyProperty.RegisterAttached(
        "TitleRegionPosition",
        typeof( ElementalTitleRegionPosition ),
        typeof( ElementalBlueTheme ),
        new UIPropertyMetadata( ElementalTitleRegionPosition.Bottom ) );

    public static ElementalTitleRegionPosition GetTitleRegionPosition( DependencyObject obj )
    {
      return ( ElementalTitleRegionPosition )obj.GetValue( TitleRegionPositionProperty );
    }

    /// <summary>
    /// Sets the value of the TitleRegionPosition attached property to a DependencyObject.
    /// </summary>
    public static void SetTitleRegionPosition( DependencyObject obj, ElementalTitleRegionPosition value )
    {
      obj.SetValue( TitleRegionPositionProperty, value );
    }

    public ElementalTitleRegionPosition TitleRegionPosition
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
  }
}
