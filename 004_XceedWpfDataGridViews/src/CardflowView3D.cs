/*
 * Exposes the settings of a 3D card-flow grid view as dependency properties on a view object. Each
 * property reuses one already registered on CardflowItemsHost through AddOwner, so the view and
 * the host share one identifier, value type and default metadata. The CLR properties only forward
 * to GetValue and SetValue. A separate attached Surfaces property is set by themes on their
 * surface configurations to tag which card faces each one covers. A routed command is declared for
 * flipping the centre card.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.DataGrid.Views.Surfaces;

namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// Derives from MultiSurfaceViewBase and adds no behaviour of its own: every member is a static
  /// registration or a thin accessor, so changing how these values affect layout or rendering means
  /// changing the code that reads them, not this class.
  /// </summary>
  public class CardflowView3D : MultiSurfaceViewBase
  {
    /// <summary>
    /// Every field below follows this pattern: AddOwner without new metadata adds CardflowView3D as
    /// an owner of the CardflowItemsHost property, so whatever default value and callbacks the
    /// original registration carries apply here unchanged. Renaming or retyping a property has to
    /// happen at the CardflowItemsHost registration, since the identifier is shared.
    /// </summary>
    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty IsCardFlippingEnabledProperty = CardflowItemsHost.IsCardFlippingEnabledProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty ShowReflectionsProperty = CardflowItemsHost.ShowReflectionsProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty EmptySurfaceBrushProperty = CardflowItemsHost.EmptySurfaceBrushProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CardHeightToViewportRatioProperty = CardflowItemsHost.CardHeightToViewportRatioProperty.AddOwner( typeof( CardflowView3D ) );

    /// <summary>
    /// SideCardsCount is the only int-typed property in the set; its wrapper casts to int, so the
    /// shared registration must stay int or the getter throws InvalidCastException.
    /// </summary>
    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty SideCardsCountProperty = CardflowItemsHost.SideCardsCountProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty SideCardsXOffsetProperty = CardflowItemsHost.SideCardsXOffsetProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty SideCardsXSpacingProperty = CardflowItemsHost.SideCardsXSpacingProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty SideCardsZOffsetProperty = CardflowItemsHost.SideCardsZOffsetProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty SideCardsZSpacingProperty = CardflowItemsHost.SideCardsZSpacingProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty SideCardsXAngleProperty = CardflowItemsHost.SideCardsXAngleProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty SideCardsYAngleProperty = CardflowItemsHost.SideCardsYAngleProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CenterCardXAngleProperty = CardflowItemsHost.CenterCardXAngleProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CenterCardYAngleProperty = CardflowItemsHost.CenterCardYAngleProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CameraXOffsetProperty = CardflowItemsHost.CameraXOffsetProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CameraYOffsetProperty = CardflowItemsHost.CameraYOffsetProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CameraZOffsetProperty = CardflowItemsHost.CameraZOffsetProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CameraLooksAtOriginOnXProperty = CardflowItemsHost.CameraLooksAtOriginOnXProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CameraLooksAtOriginOnYProperty = CardflowItemsHost.CameraLooksAtOriginOnYProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CameraRevolutionXAngleProperty = CardflowItemsHost.CameraRevolutionXAngleProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty CameraRevolutionYAngleProperty = CardflowItemsHost.CameraRevolutionYAngleProperty.AddOwner( typeof( CardflowView3D ) );

    [ViewProperty( ViewPropertyMode.ViewOnly )]
    public static readonly DependencyProperty FieldOfViewProperty = CardflowItemsHost.FieldOfViewProperty.AddOwner( typeof( CardflowView3D ) );

    /// <summary>
    /// A RoutedCommand carries no behaviour of its own; executing it raises routed events along the
    /// element tree, so it does nothing unless some element on that route has a CommandBinding for
    /// it.
    /// </summary>
    public static readonly RoutedCommand FlipCenterCard = new RoutedCommand( "FlipCenterCard", typeof( CardflowView3D ) );

    /// <summary>
    /// Nothing to initialise: defaults come from the shared dependency property metadata, not from
    /// instance fields.
    /// </summary>
    public CardflowView3D()
    {
    }

    public bool IsCardFlippingEnabled
    {
      get
      {
        // The cast unboxes the stored object; it cannot fail as long as the registered type stays
        // bool, because SetValue rejects values of the wrong type.
        return ( bool )GetValue( IsCardFlippingEnabledProperty );
      }
      set
      {
        // XAML, styles and bindings set the value through the dependency property system without
        // calling this setter, so validation or side effects added here would be skipped; such
        // logic belongs in the property metadata.
        SetValue( IsCardFlippingEnabledProperty, value );
      }
    }

    public bool ShowReflections
    {
      get
      {
        return ( bool )GetValue( ShowReflectionsProperty );
      }
      set
      {
        SetValue( ShowReflectionsProperty, value );
      }
    }

    public Brush EmptySurfaceBrush
    {
      get
      {
        // Brush is a reference type, so this getter can return null when no brush is set and the
        // default is null, whereas the value-typed properties always yield a value.
        return ( Brush )GetValue( EmptySurfaceBrushProperty );
      }
      set
      {
        SetValue( EmptySurfaceBrushProperty, value );
      }
    }

    public double CardHeightToViewportRatio
    {
      get
      {
        return ( double )GetValue( CardHeightToViewportRatioProperty );
      }
      set
      {
        SetValue( CardHeightToViewportRatioProperty, value );
      }
    }

    public int SideCardsCount
    {
      get
      {
        return ( int )GetValue( SideCardsCountProperty );
      }
      set
      {
        SetValue( SideCardsCountProperty, value );
      }
    }

    public double SideCardsXOffset
    {
      get
      {
        return ( double )GetValue( SideCardsXOffsetProperty );
      }
      set
      {
        SetValue( SideCardsXOffsetProperty, value );
      }
    }

    public double SideCardsXSpacing
    {
      get
      {
        return ( double )GetValue( SideCardsXSpacingProperty );
      }
      set
      {
        SetValue( SideCardsXSpacingProperty, value );
      }
    }

    public double SideCardsZOffset
    {
      get
      {
        return ( double )GetValue( SideCardsZOffsetProperty );
      }
      set
      {
        SetValue( SideCardsZOffsetProperty, value );
      }
    }

    public double SideCardsZSpacing
    {
      get
      {
        return ( double )GetValue( SideCardsZSpacingProperty );
      }
      set
      {
        SetValue( SideCardsZSpacingProperty, value );
      }
    }

    public double SideCardsXAngle
    {
      get
      {
        return ( double )GetValue( SideCardsXAngleProperty );
      }
      set
      {
        SetValue( SideCardsXAngleProperty, value );
      }
    }

    public double SideCardsYAngle
    {
      get
      {
        return ( double )GetValue( SideCardsYAngleProperty );
      }
      set
      {
        SetValue( SideCardsYAngleProperty, value );
      }
    }

    public double CenterCardXAngle
    {
      get
      {
        return ( double )GetValue( CenterCardXAngleProperty );
      }
      set
      {
        SetValue( CenterCardXAngleProperty, value );
      }
    }

    public double CenterCardYAngle
    {
      get
      {
        return ( double )GetValue( CenterCardYAngleProperty );
      }
      set
      {
        SetValue( CenterCardYAngleProperty, value );
      }
    }

    public double CameraXOffset
    {
      get
      {
        return ( double )GetValue( CameraXOffsetProperty );
      }
      set
      {
        SetValue( CameraXOffsetProperty, value );
      }
    }

    public double CameraYOffset
    {
      get
      {
        return ( double )GetValue( CameraYOffsetProperty );
      }
      set
      {
        SetValue( CameraYOffsetProperty, value );
      }
    }

    public double CameraZOffset
    {
      get
      {
        return ( double )GetValue( CameraZOffsetProperty );
      }
      set
      {
        SetValue( CameraZOffsetProperty, value );
      }
    }

    public bool CameraLooksAtOriginOnX
    {
      get
      {
        return ( bool )GetValue( CameraLooksAtOriginOnXProperty );
      }
      set
      {
        SetValue( CameraLooksAtOriginOnXProperty, value );
      }
    }

    public bool CameraLooksAtOriginOnY
    {
      get
      {
        return ( bool )GetValue( CameraLooksAtOriginOnYProperty );
      }
      set
      {
        SetValue( CameraLooksAtOriginOnYProperty, value );
      }
    }

    public double CameraRevolutionXAngle
    {
      get
      {
        return ( double )GetValue( CameraRevolutionXAngleProperty );
      }
      set
      {
        SetValue( CameraRevolutionXAngleProperty, value );
      }
    }

    public double CameraRevolutionYAngle
    {
      get
      {
        return ( double )GetValue( CameraRevolutionYAngleProperty );
      }
      set
      {
        SetValue( CameraRevolutionYAngleProperty, value );
      }
    }

    public double FieldOfView
    {
      get
      {
        return ( double )GetValue( FieldOfViewProperty );
      }
      set
      {
        SetValue( FieldOfViewProperty, value );
      }
    }

    /// <summary>
    /// Registered as an attached property so it can be stored on any DependencyObject, not only
    /// this view; the themes set it on surface configuration objects. The default is the
    /// CardflowView3DSurfaces value whose underlying number is 0. The themes combine values with
    /// bitwise OR, so one setting can name several faces, as in Left | Right.
    /// </summary>
    public static readonly DependencyProperty SurfacesProperty =
      DependencyProperty.RegisterAttached(
        "Surfaces",
        typeof( CardflowView3DSurfaces ),
        typeof( CardflowView3D ),
        new UIPropertyMetadata( ( CardflowView3DSurfaces )0 ) );

    /// <summary>
    /// Reads the tag from obj; a null obj throws NullReferenceException because GetValue is called
    /// on it directly. On an object never tagged it returns the zero default.
    /// </summary>
    public static CardflowView3DSurfaces GetSurfaces( DependencyObject obj )
    {
      return ( CardflowView3DSurfaces )obj.GetValue( SurfacesProperty );
    }

    /// <summary>
    /// Overwrites rather than merges: calling it with Left and then with Right leaves only Right,
    /// so a configuration that covers both sides needs both flags in a single call.
    /// </summary>
    public static void SetSurfaces( DependencyObject obj, CardflowView3DSurfaces value )
    {
      obj.SetValue( SurfacesProperty, value );
    }
  }
}
