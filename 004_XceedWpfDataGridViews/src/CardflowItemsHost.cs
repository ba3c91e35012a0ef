/*
 * Lays out data grid item containers as square cards in one Viewport3D. A center card sits at the
 * origin, and side cards are fanned out and turned to its left and right, with optional
 * reflections below and a flip command for the center card. MeasureOverride keeps one Visual3DInfo
 * per generator item and restarts a storyboard whose 0-to-1 ratio moves every card from its start
 * transform to its target transform. A DispatcherTimer then realizes one container per tick around
 * the center index, and once none is left it removes one stale container per tick. Scrolling moves
 * the generator's current index, and display setting changes rebuild the viewport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Xceed.Utils.Wpf;
using Xceed.Wpf.DataGrid.Views.Surfaces;

namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// Items host whose only visual child is a Viewport3D. Realized containers are added to Children
  /// and to the logical tree and attached to Visual3DInfo objects, but they are never added as
  /// visual children of the host.
  /// </summary>
  public class CardflowItemsHost : DataGridItemsHost, IScrollInfo, IWeakEventListener
  {
    #region Private fields

    // Cached tree
    private DataGridControl m_listenedDataGridControl; // = null

    /// <summary>
    /// Read only by the FlipCenterCard CanExecute handler. Its change callback only updates the
    /// cache, so toggling it does not interrupt a flip already running.
    /// </summary>
    public static readonly DependencyProperty IsCardFlippingEnabledProperty = DependencyProperty.Register( "IsCardFlippingEnabled", typeof( bool ),
      typeof( CardflowItemsHost ), new UIPropertyMetadata( true, OnIsCardFlippingEnabledChanged ) );
    /// <summary>
    /// Every CLR getter in this class returns a cache field like this one instead of calling
    /// GetValue. Each cache is written only by its property's change callback, and its initializer
    /// must match the default in the metadata, or the getter reports a different value before the
    /// first change.
    /// </summary>
    private bool m_isCardFlippingEnabledCache = true;

    /// <summary>
    /// Uses UIPropertyMetadata without AffectsMeasure. A change adds or removes reflection visuals
    /// at once through ShowOrHideReflections instead of waiting for a layout pass.
    /// </summary>
    public static readonly DependencyProperty ShowReflectionsProperty = DependencyProperty.Register( "ShowReflections", typeof( bool ),
      typeof( CardflowItemsHost ), new UIPropertyMetadata( true, OnShowReflectionsChanged ) );
    private bool m_showOrReflectionsCache = true;

    /// <summary>
    /// AffectsMeasure is set, and the change callback also rebuilds the bitmap cache brush, so
    /// empty cards and their reflections pick up the new brush.
    /// </summary>
    public static readonly DependencyProperty EmptySurfaceBrushProperty = DependencyProperty.Register( "EmptySurfaceBrush", typeof( Brush ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( Brushes.Gray, FrameworkPropertyMetadataOptions.AffectsMeasure, OnEmptySurfaceBrushChanged ) );
    private Brush m_emptySurfaceBrushCache = Brushes.Gray;

    /// <summary>
    /// Created lazily by the EmptySurfaceBitmapCacheBrush getter. The same instance is shared by
    /// the diffuse material of every card and by reflections that have no container.
    /// </summary>
    private BitmapCacheBrush m_emptySurfaceBitmapCacheBrush;

    /// <summary>
    /// Card side length as a fraction of the host height. For example, with a height of 400 and the
    /// default of 0.75, CalculateContainerSize produces 300 by 300 containers.
    /// </summary>
    public static readonly DependencyProperty CardHeightToViewportRatioProperty = DependencyProperty.Register( "CardHeightToViewportRatio", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.75, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCardHeightToViewportRatioChanged ) );
    private double m_cardHeightToViewportRatioCache = 0.75;

    /// <summary>
    /// Number of cards realized on each side of the center card. With the default of 12,
    /// GenerateContainers asks for 2 * 12 + 1 = 25 containers. The validate callback rejects
    /// negative values, and 0 realizes only the center card.
    /// </summary>
    public static readonly DependencyProperty SideCardsCountProperty = DependencyProperty.Register( "SideCardsCount", typeof( int ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 12, FrameworkPropertyMetadataOptions.AffectsMeasure, OnSideCardsCountChanged ), OnSideCardsCountValidateValue );
    private int m_sideCardsCountCache = 12;

    /// <summary>
    /// X distance from the center card to the nearest side card on each side. Further side cards
    /// add SideCardsXSpacing per step (see CalculateTargetLocation).
    /// </summary>
    public static readonly DependencyProperty SideCardsXOffsetProperty = DependencyProperty.Register( "SideCardsXOffset", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.75, FrameworkPropertyMetadataOptions.AffectsMeasure, OnSideCardsXOffsetChanged ) );
    private double m_sideCardsXOffsetCache = 0.75;

    /// <summary>
    /// Extra X distance for each side card beyond the first. With the defaults, the card three
    /// places to the right sits at 0.75 + 2 * 0.2 = 1.15.
    /// </summary>
    public static readonly DependencyProperty SideCardsXSpacingProperty = DependencyProperty.Register( "SideCardsXSpacing", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.2, FrameworkPropertyMetadataOptions.AffectsMeasure, OnSideCardsXSpacingChanged ) );
    private double m_sideCardsXSpacingCache = 0.2;

    /// <summary>
    /// Z position of the nearest side cards. The default of -1 places them one unit behind the
    /// center card, which stays at Z = 0.
    /// </summary>
    public static readonly DependencyProperty SideCardsZOffsetProperty = DependencyProperty.Register( "SideCardsZOffset", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( -1.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnSideCardsZOffsetChanged ) );
    private double m_sideCardsZOffsetCache = -1.0;

    /// <summary>
    /// Extra depth for each side card beyond the first. With the default of 0 all side cards share
    /// one depth, while 0.1 would put the card three places away on either side at -1 - 2 * 0.1 =
    /// -1.2.
    /// </summary>
    public static readonly DependencyProperty SideCardsZSpacingProperty = DependencyProperty.Register( "SideCardsZSpacing", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnSideCardsZSpacingChanged ) );
    private double m_sideCardsZSpacingCache = 0.0;

    /// <summary>
    /// Rotation about the X axis, given to side cards on both sides with the same sign.
    /// </summary>
    public static readonly DependencyProperty SideCardsXAngleProperty = DependencyProperty.Register( "SideCardsXAngle", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnSideCardsXAngleChanged ) );
    private double m_sideCardsXAngleCache = 0.0;

    /// <summary>
    /// Rotation about the Y axis for side cards. Left cards get the value and right cards get its
    /// negation, so with the default of 75 the two sides turn toward the center.
    /// </summary>
    public static readonly DependencyProperty SideCardsYAngleProperty = DependencyProperty.Register( "SideCardsYAngle", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 75.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnSideCardsYAngleChanged ) );
    private double m_sideCardsYAngleCache = 75.0;

    /// <summary>
    /// Rotation about the X axis for the card at visible index 0.
    /// </summary>
    public static readonly DependencyProperty CenterCardXAngleProperty = DependencyProperty.Register( "CenterCardXAngle", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCenterCardXAngleChanged ) );
    private double m_centerCardXAngleCache = 0.0;

    /// <summary>
    /// Rotation about the Y axis for the card at visible index 0.
    /// </summary>
    public static readonly DependencyProperty CenterCardYAngleProperty = DependencyProperty.Register( "CenterCardYAngle", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCenterCardYAngleChanged ) );
    private double m_centerCardYAngleCache = 0.0;

    /// <summary>
    /// Animated onto the camera translation in UpdateCameraPosition and also used to compute the
    /// look direction there.
    /// </summary>
    public static readonly DependencyProperty CameraXOffsetProperty = DependencyProperty.Register( "CameraXOffset", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCameraXOffsetChanged ) );
    private double m_cameraXOffsetCache = 0.0;

    public static readonly DependencyProperty CameraYOffsetProperty = DependencyProperty.Register( "CameraYOffset", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCameraYOffsetChanged ) );
    private double m_cameraYOffsetCache = 0.0;

    /// <summary>
    /// Added to the computed camera distance when the look direction is derived, and animated onto
    /// the camera translation's Z offset.
    /// </summary>
    public static readonly DependencyProperty CameraZOffsetProperty = DependencyProperty.Register( "CameraZOffset", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCameraZOffsetChanged ) );
    private double m_cameraZOffsetCache = 0.0;

    /// <summary>
    /// When false, UpdateCameraPosition zeroes the X component of the look direction, so a camera
    /// moved sideways still looks straight ahead instead of toward the origin.
    /// </summary>
    public static readonly DependencyProperty CameraLooksAtOriginOnXProperty = DependencyProperty.Register( "CameraLooksAtOriginOnX", typeof( bool ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( false, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCameraLooksAtOriginOnXChanged ) );
    private bool m_cameraLooksAtOriginOnXCache = false;

    /// <summary>
    /// When false, the Y component of the look direction is zeroed in the same way.
    /// </summary>
    public static readonly DependencyProperty CameraLooksAtOriginOnYProperty = DependencyProperty.Register( "CameraLooksAtOriginOnY", typeof( bool ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( false, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCameraLooksAtOriginOnYChanged ) );
    private bool m_cameraLooksAtOriginOnYCache = false;

    /// <summary>
    /// Drives m_cameraRevolutionX, which turns the camera about the Y axis after it has been
    /// translated.
    /// </summary>
    public static readonly DependencyProperty CameraRevolutionXAngleProperty = DependencyProperty.Register( "CameraRevolutionXAngle", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCameraRevolutionXAngleChanged ) );
    private double m_cameraRevolutionXAngleCache = 0.0;

    /// <summary>
    /// Drives m_cameraRevolutionY, which turns the camera about the X axis.
    /// </summary>
    public static readonly DependencyProperty CameraRevolutionYAngleProperty = DependencyProperty.Register( "CameraRevolutionYAngle", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnCameraRevolutionYAngleChanged ) );
    private double m_cameraRevolutionYAngleCache = 0.0;

    /// <summary>
    /// Horizontal field of view in degrees. It is applied to the camera and also sets the camera
    /// distance in UpdateCameraPosition.
    /// </summary>
    public static readonly DependencyProperty FieldOfViewProperty = DependencyProperty.Register( "FieldOfView", typeof( double ),
      typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 45.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnFieldOfViewChanged ) );
    private double m_fieldOfViewCache = 45.0;

    #region Private fields : IScrollInfo

    /// <summary>
    /// Set by the owning ScrollViewer through IScrollInfo.ScrollOwner. It is null until then, and
    /// InvalidateScrollInfo checks for that.
    /// </summary>
    private ScrollViewer m_scrollOwner; // = null
    private bool m_canHorizontallyScroll; // = false
    private bool m_canVerticallyScroll; // = false
    /// <summary>
    /// Stored by SetVerticalOffset and returned by VerticalOffset; it never changes which card is
    /// shown.
    /// </summary>
    private double m_verticalOffset; // = 0.0;

    #endregion

    /// <summary>
    /// Animates a 0-to-1 ratio. Each new value is passed to
    /// ScrollStoryboardManager_ScrollRatioChanged, which moves every card.
    /// </summary>
    private ScrollStoryboardManager m_scrollStoryboardManager;

    /// <summary>
    /// Sole visual child. It is replaced by LoadViewport3D and set to null by UnloadViewport3D.
    /// </summary>
    private Viewport3D m_viewport3D; // = null

    /// <summary>
    /// Item index of the center card. It is also reported as the horizontal scroll offset, and the
    /// visible index of any item is its index minus this value.
    /// </summary>
    private int m_firstVisibleIndex; // = 0
    /// <summary>
    /// Square size applied to every container, computed during arrange. UpdateCameraPosition
    /// divides by its width.
    /// </summary>
    private Size m_containerSize;

    /// <summary>
    /// The camera and its transforms are created once and reused by each viewport that
    /// LoadViewport3D builds, so their running animations and current values survive a rebuild.
    /// </summary>
    private PerspectiveCamera m_camera = new PerspectiveCamera();
    private AxisAngleRotation3D m_cameraRevolutionX = new AxisAngleRotation3D( new Vector3D( 0, 1, 0 ), 0 );
    private AxisAngleRotation3D m_cameraRevolutionY = new AxisAngleRotation3D( new Vector3D( 1, 0, 0 ), 0 );
    private TranslateTransform3D m_cameraTranslation = new TranslateTransform3D();

    /// <summary>
    /// One entry per generator item, at the same index as the item. GenerateVisual3DInfos keeps the
    /// count in step, and other code indexes this list directly by item index.
    /// </summary>
    private List<Visual3DInfo> m_visual3DInfos = new List<Visual3DInfo>( 128 );
    /// <summary>
    /// Containers already handled for the current center index. CleanupContainers treats any child
    /// not in this set as stale.
    /// </summary>
    private HashSet<UIElement> m_visibleContainers = new HashSet<UIElement>();

    /// <summary>
    /// Set for the whole two-phase flip animation, so further flip commands are ignored until the
    /// second phase completes.
    /// </summary>
    private bool m_isFlipping; // = false
    /// <summary>
    /// Chooses the Back surface for the center card. SetFirstVisibleIndex clears it whenever the
    /// center moves.
    /// </summary>
    private bool m_isCenterCardFlipped; // = false

    /// <summary>
    /// Center index used in the last GenerateContainers call. The value -1 makes the next call
    /// clear m_visibleContainers whatever the current index is.
    /// </summary>
    private int m_lastFirstVisibleIndex = -1;
    /// <summary>
    /// True only while SetCurrentIndex runs, so the grid's resulting CurrentItem notification is
    /// not turned back into another scroll.
    /// </summary>
    private bool m_updatingFirstVisibleIndex; // = false;
    /// <summary>
    /// First tick comes AfterScrollChangedInterval after ActivateScrollingAnimations, and later
    /// ticks come every GeneratorAndClenupInterval. Each tick does at most one realize or one
    /// removal.
    /// </summary>
    private DispatcherTimer m_generatorTimer;

    internal static readonly Duration AnimationDuration = new Duration( TimeSpan.FromMilliseconds( 700 ) );
    /// <summary>
    /// Cubic ease-out used by the scroll ratio animation, so cards move fast at first and settle
    /// slowly.
    /// </summary>
    internal static readonly IEasingFunction AnimationEasingFunction = new PowerEase() { EasingMode = EasingMode.EaseOut, Power = 3 };
    internal static readonly Duration OpacityAnimationDuration = new Duration( TimeSpan.FromMilliseconds( 100 ) );

    /// <summary>
    /// Acceleration and deceleration ratios for the camera animations: no acceleration phase, and
    /// deceleration over the whole duration.
    /// </summary>
    internal const double AnimationAccelerationRatio = 0.0;
    internal const double AnimationDecelerationRatio = 1.0;

    /// <summary>
    /// Delay before the first generator tick after a scroll. Each new scroll restarts the timer, so
    /// fast repeated scrolling keeps postponing container generation.
    /// </summary>
    private static readonly TimeSpan AfterScrollChangedInterval = TimeSpan.FromMilliseconds( 250.0 );
    private static readonly TimeSpan GeneratorAndClenupInterval = TimeSpan.FromMilliseconds( 50.0 );

    /// <summary>
    /// Shared fallback theme, created on first need by GetSurfaceConfiguration when the view's
    /// theme is not a MultiSurfaceTheme.
    /// </summary>
    private static MultiSurfaceTheme DefaultTheme; // = null

    #region BitmapCache

    /// <summary>
    /// Returns a new BitmapCache on each call, so no two elements share one. RenderAtScale 1.75
    /// renders at 1.75 times the layout size, for example a 300-pixel card is cached at 525 pixels.
    /// </summary>
    private static BitmapCache CreateConfiguredBitmapCache()
    {
      return new BitmapCache
      {
        RenderAtScale = 1.75,
        EnableClearType = true
      };
    }

    #endregion

    #endregion

    #region Constructors

    public CardflowItemsHost()
    {
      // Created before anything else so the measure pass and the scroll methods always find a
      // storyboard manager.
      this.m_scrollStoryboardManager = new ScrollStoryboardManager( this.ScrollStoryboardManager_ScrollRatioChanged );

      // Only SecurityException is swallowed. In that case display changes are never seen and the
      // viewport is not rebuilt when they happen.
      try
      {
        // This will fail in partial trust/partial medium environment.
        DisplaySettingsChangedEventManager.AddListener( this );
      }
      catch( System.Security.SecurityException )
      {
        // Ignore - screen resoluiton changes won't be caught.
      }

      // Handles the FlipCenterCard routed command when it reaches this host.
      this.CommandBindings.Add( new CommandBinding( CardflowView3D.FlipCenterCard, HandleFlipCenterCardExecute, HandleFlipCenterCardCanExecute ) );

      // The DispatcherTimer constructor that takes a handler starts the timer, so it is stopped at
      // once and only ActivateScrollingAnimations starts it.
      this.m_generatorTimer = new DispatcherTimer( CardflowItemsHost.AfterScrollChangedInterval, DispatcherPriority.Background, GeneratorTimerTick, this.Dispatcher );
      this.m_generatorTimer.Stop();

      // Subscribes to Loaded and Unloaded, which attach to and detach from the parent grid.
      this.Loaded += new RoutedEventHandler( this.CardflowItemsHost_Loaded );
      this.Unloaded += new RoutedEventHandler( this.CardflowItemsHost_Unloaded );

      // Builds the viewport, camera and light now. Cards are created later by
      // GenerateVisual3DInfos during measure.
      LoadViewport3D();
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Subscribes to the parent grid and turns on container recycling, so GenerateNext reuses
    /// containers instead of creating new ones.
    /// </summary>
    private void CardflowItemsHost_Loaded( object sender, RoutedEventArgs e )
    {
      // Reset cached DataGridContext
      this.m_listenedDataGridControl = this.ParentDataGridControl;

      this.m_listenedDataGridControl.PropertyChanged += new PropertyChangedEventHandler( this.OnParentDataGridControlPropertyChanged );

      this.CustomItemContainerGenerator.IsRecyclingEnabled = true;
    }

    /// <summary>
    /// Detaches from the grid and stops the timer and the scroll storyboard, so no generation tick
    /// or interpolation runs while the host is out of the tree.
    /// </summary>
    private void CardflowItemsHost_Unloaded( object sender, RoutedEventArgs e )
    {
      // Reset cached DataGridContext
      if( this.m_listenedDataGridControl != null )
      {
        this.m_listenedDataGridControl.PropertyChanged -= new PropertyChangedEventHandler( this.OnParentDataGridControlPropertyChanged );
        this.m_listenedDataGridControl = null;
      }

      this.m_generatorTimer.Stop();
      this.DeactivateScrollingAnimations();
    }

    #endregion

    #region Public properties

    public bool IsCardFlippingEnabled
    {
      get
      {
        return m_isCardFlippingEnabledCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.IsCardFlippingEnabledProperty, value );
      }
    }

    /// <summary>
    /// Only updates the cache. A flip already under way is not cancelled.
    /// </summary>
    private static void OnIsCardFlippingEnabledChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_isCardFlippingEnabledCache = (bool)e.NewValue;
    }

    public bool ShowReflections
    {
      get
      {
        return m_showOrReflectionsCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.ShowReflectionsProperty, value );
      }
    }

    /// <summary>
    /// The cache must be written before ShowOrHideReflections runs, because that method reads
    /// ShowReflections, which returns the cache.
    /// </summary>
    private static void OnShowReflectionsChanged( object sender, DependencyPropertyChangedEventArgs e )
    {
      var h = sender as CardflowItemsHost;

      if( h == null )
        return;

      h.m_showOrReflectionsCache = (bool)e.NewValue;
      h.ShowOrHideReflections();
    }

    /// <summary>
    /// Brings the viewport's reflection visuals in line with ShowReflections for every card.
    /// Reflections added here are appended at the end of the viewport children, whatever their
    /// side.
    /// </summary>
    private void ShowOrHideReflections()
    {
      var show = this.ShowReflections;

      foreach( Visual3DInfo visualInfo in m_visual3DInfos )
      {
        var reflection = visualInfo.ReflectionVisual3D;

        if( reflection != null )
        {
          if( show )
          {
            // The Contains check keeps a reflection that is already present from being added
            // twice.
            if( !m_viewport3D.Children.Contains( reflection ) )
            {
              m_viewport3D.Children.Add( reflection );
            }
          }
          else
          {
            // Removing a reflection that is not present leaves the collection unchanged.
            m_viewport3D.Children.Remove( reflection );
          }
        }
      }
    }

    public Brush EmptySurfaceBrush
    {
      get
      {
        return m_emptySurfaceBrushCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.EmptySurfaceBrushProperty, value );
      }
    }

    private static void OnEmptySurfaceBrushChanged( object sender, DependencyPropertyChangedEventArgs e )
    {
      var h = sender as CardflowItemsHost;

      if( h == null )
        return;

      // The value may be null when the property is cleared. The bitmap brush then renders a border
      // with no background.
      h.m_emptySurfaceBrushCache = e.NewValue as Brush;
      h.UpdateEmptySurfaceBitmapCacheBrush();
    }

    /// <summary>
    /// Built on first read, so materials created before EmptySurfaceBrush ever changed still get a
    /// brush.
    /// </summary>
    internal Brush EmptySurfaceBitmapCacheBrush
    {
      get
      {
        if( this.m_emptySurfaceBitmapCacheBrush == null )
          UpdateEmptySurfaceBitmapCacheBrush();

        return this.m_emptySurfaceBitmapCacheBrush;
      }
    }

    /// <summary>
    /// Renders EmptySurfaceBrush through a 500 by 500 Border. When a BitmapCacheBrush already
    /// exists, only its Target is swapped, so every material already holding that brush shows the
    /// new surface without being rebuilt.
    /// </summary>
    private void UpdateEmptySurfaceBitmapCacheBrush()
    {
      var emptySurfaceBrush = this.EmptySurfaceBrush;

      // Use a small square Border as the visual of the BitmapCacheBrush
      var emptySurfaceSquare =
        new Border
        {
          Height = 500.0,
          Width = 500.0,
          Background = emptySurfaceBrush
        };

      // Update or replace the BitmapCacheBrush
      if( this.m_emptySurfaceBitmapCacheBrush == null )
      {
        this.m_emptySurfaceBitmapCacheBrush = new BitmapCacheBrush( emptySurfaceSquare );
      }
      else
      {
        this.m_emptySurfaceBitmapCacheBrush.Target = emptySurfaceSquare;
      }
    }

    public double CardHeightToViewportRatio
    {
      get
      {
        return m_cardHeightToViewportRatioCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CardHeightToViewportRatioProperty, value );
      }
    }

    /// <summary>
    /// Only caches the value. AffectsMeasure triggers layout, and ArrangeOverride then applies the
    /// new size through CalculateContainerSize.
    /// </summary>
    private static void OnCardHeightToViewportRatioChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cardHeightToViewportRatioCache = (double)e.NewValue;
    }

    public int SideCardsCount
    {
      get
      {
        return m_sideCardsCountCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.SideCardsCountProperty, value );
      }
    }

    private static void OnSideCardsCountChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_sideCardsCountCache = (int)e.NewValue;
    }

    /// <summary>
    /// Rejects negative counts. Zero is accepted and realizes only the center card.
    /// </summary>
    private static bool OnSideCardsCountValidateValue( object value )
    {
      return (int)value >= 0;
    }

    public double SideCardsXOffset
    {
      get
      {
        return m_sideCardsXOffsetCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.SideCardsXOffsetProperty, value );
      }
    }

    /// <summary>
    /// The side-card and camera change callbacks below only refresh their caches. The
    /// AffectsMeasure flag makes WPF run MeasureOverride, whose ActivateScrollingAnimations
    /// recomputes card targets, and ArrangeOverride, whose UpdateCameraPosition animates the
    /// camera.
    /// </summary>
    private static void OnSideCardsXOffsetChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_sideCardsXOffsetCache = (double)e.NewValue;
    }

    public double SideCardsXSpacing
    {
      get
      {
        return m_sideCardsXSpacingCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.SideCardsXSpacingProperty, value );
      }
    }

    private static void OnSideCardsXSpacingChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_sideCardsXSpacingCache = (double)e.NewValue;
    }

    public double SideCardsZOffset
    {
      get
      {
        return m_sideCardsZOffsetCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.SideCardsZOffsetProperty, value );
      }
    }

    private static void OnSideCardsZOffsetChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_sideCardsZOffsetCache = (double)e.NewValue;
    }

    public double SideCardsZSpacing
    {
      get
      {
        return m_sideCardsZSpacingCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.SideCardsZSpacingProperty, value );
      }
    }

    private static void OnSideCardsZSpacingChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_sideCardsZSpacingCache = (double)e.NewValue;
    }

    public double SideCardsXAngle
    {
      get
      {
        return m_sideCardsXAngleCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.SideCardsXAngleProperty, value );
      }
    }

    private static void OnSideCardsXAngleChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_sideCardsXAngleCache = (double)e.NewValue;
    }

    public double SideCardsYAngle
    {
      get
      {
        return m_sideCardsYAngleCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.SideCardsYAngleProperty, value );
      }
    }

    private static void OnSideCardsYAngleChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_sideCardsYAngleCache = (double)e.NewValue;
    }

    public double CenterCardXAngle
    {
      get
      {
        return m_centerCardXAngleCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CenterCardXAngleProperty, value );
      }
    }

    private static void OnCenterCardXAngleChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_centerCardXAngleCache = (double)e.NewValue;
    }

    public double CenterCardYAngle
    {
      get
      {
        return m_centerCardYAngleCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CenterCardYAngleProperty, value );
      }
    }

    private static void OnCenterCardYAngleChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_centerCardYAngleCache = (double)e.NewValue;
    }

    public double CameraXOffset
    {
      get
      {
        return m_cameraXOffsetCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CameraXOffsetProperty, value );
      }
    }

    private static void OnCameraXOffsetChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cameraXOffsetCache = (double)e.NewValue;
    }

    public double CameraYOffset
    {
      get
      {
        return m_cameraYOffsetCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CameraYOffsetProperty, value );
      }
    }

    private static void OnCameraYOffsetChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cameraYOffsetCache = (double)e.NewValue;
    }

    public double CameraZOffset
    {
      get
      {
        return m_cameraZOffsetCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CameraZOffsetProperty, value );
      }
    }

    private static void OnCameraZOffsetChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cameraZOffsetCache = (double)e.NewValue;
    }

    public bool CameraLooksAtOriginOnX
    {
      get
      {
        return m_cameraLooksAtOriginOnXCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CameraLooksAtOriginOnXProperty, value );
      }
    }

    private static void OnCameraLooksAtOriginOnXChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cameraLooksAtOriginOnXCache = (bool)e.NewValue;
    }

    public bool CameraLooksAtOriginOnY
    {
      get
      {
        return m_cameraLooksAtOriginOnYCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CameraLooksAtOriginOnYProperty, value );
      }
    }

    private static void OnCameraLooksAtOriginOnYChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cameraLooksAtOriginOnYCache = (bool)e.NewValue;
    }

    public double CameraRevolutionXAngle
    {
      get
      {
        return m_cameraRevolutionXAngleCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CameraRevolutionXAngleProperty, value );
      }
    }

    private static void OnCameraRevolutionXAngleChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cameraRevolutionXAngleCache = (double)e.NewValue;
    }

    public double CameraRevolutionYAngle
    {
      get
      {
        return m_cameraRevolutionYAngleCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.CameraRevolutionYAngleProperty, value );
      }
    }

    private static void OnCameraRevolutionYAngleChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_cameraRevolutionYAngleCache = (double)e.NewValue;
    }

    public double FieldOfView
    {
      get
      {
        return m_fieldOfViewCache;
      }
      set
      {
        this.SetValue( CardflowItemsHost.FieldOfViewProperty, value );
      }
    }

    private static void OnFieldOfViewChanged( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      var h = o as CardflowItemsHost;

      if( h == null )
        return;

      h.m_fieldOfViewCache = (double)e.NewValue;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Only index 0 is valid, and it returns the viewport. This must agree with
    /// VisualChildrenCount.
    /// </summary>
    protected override Visual GetVisualChild( int index )
    {
      if( index != 0 )
        throw new ArgumentOutOfRangeException( "index", index, "The CardViewItemsHost can only have one visual child." );

      return m_viewport3D;
    }

    protected override int VisualChildrenCount
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// Throws on unbounded space because card size is derived from the available height. It then
    /// measures the viewport, matches the Visual3DInfo count to the item count, notifies the scroll
    /// owner and restarts the scroll animation and the generator timer. It always claims the whole
    /// available size.
    /// </summary>
    protected override Size MeasureOverride( Size availableSize )
    {
      if( double.IsInfinity( availableSize.Width ) || double.IsInfinity( availableSize.Height ) )
        throw new NotSupportedException( "The Cardflow 3D view can only be used in a size-constrained container. For example, placing the grid in a StackPanel or in a Grid.Row with its height set to 'Auto' will cause this exception to be thrown. Ideally, the grid should always be given a fixed height when using the Cardflow 3D view." );

      // Measure the Viewport3D and reset the Visual3DInfos so they're recreated in the callback
      m_viewport3D.Measure( availableSize );

      // Must run before ActivateScrollingAnimations, which reads one info per item.
      this.GenerateVisual3DInfos();
      this.InvalidateScrollInfo();
      // Also restarts the generator timer, so containers are realized again after each measure.
      this.ActivateScrollingAnimations();

      return availableSize;
    }

    /// <summary>
    /// Containers are square with a side of height times CardHeightToViewportRatio. The 1.0 minimum
    /// keeps the division by m_containerSize.Width in UpdateCameraPosition from reaching zero when
    /// the height is 0.
    /// </summary>
    private void CalculateContainerSize( Size availableSize )
    {
      // Set the size of the containers
      double containerSize = Math.Max( availableSize.Height * this.CardHeightToViewportRatio, 1.0 );
      m_containerSize = new Size( containerSize, containerSize );
    }

    /// <summary>
    /// Order matters here: the container size must be known before UpdateCameraPosition divides by
    /// it and before PerformLayout applies it.
    /// </summary>
    protected override Size ArrangeOverride( Size finalSize )
    {
      m_viewport3D.Arrange( new Rect( finalSize ) );

      this.CalculateContainerSize( finalSize );
      this.UpdateCameraPosition( finalSize );
      this.PerformLayout();

      return finalSize;
    }

    /// <summary>
    /// Applies the current square size to every child, visible or not, so recycled containers
    /// already have the right size.
    /// </summary>
    private void PerformLayout()
    {
      IList<UIElement> children = this.Children;
      int childrenCount = children.Count;

      for( int childIndex = 0; childIndex < childrenCount; childIndex++ )
      {
        UIElement element = children[ childIndex ];

        this.SetContainerSize( element );
      }
    }

    /// <summary>
    /// Elements that are not FrameworkElements keep their own size.
    /// </summary>
    private void SetContainerSize( UIElement element )
    {
      // Set the size of the container
      var fe = element as FrameworkElement;

      if( fe != null )
      {
        fe.Width = m_containerSize.Width;
        fe.Height = m_containerSize.Height;
      }
    }

    #region Children Generation Code

    /// <summary>
    /// Plain list for Children. Containers are added to it only in GenerateContainers.
    /// </summary>
    protected override IList<UIElement> CreateChildCollection()
    {
      return new List<UIElement>();
    }


    /// <summary>
    /// Any change to the items stops generation and animation, detaches every container from its
    /// card and schedules a measure. The measure resizes the info list and restarts animation and
    /// generation.
    /// </summary>
    protected override void OnItemsAdded()
    {
      m_generatorTimer.Stop();
      this.DeactivateScrollingAnimations();
      this.ResetVisual3DInfos();
      InvalidateMeasure();
    }

    protected override void OnItemsRemoved( IList<DependencyObject> containers )
    {
      m_generatorTimer.Stop();
      this.DeactivateScrollingAnimations();
      this.ResetVisual3DInfos();
      InvalidateMeasure();
    }

    protected override void OnItemsReset()
    {
      m_generatorTimer.Stop();
      this.DeactivateScrollingAnimations();
      this.ResetVisual3DInfos();
      InvalidateMeasure();
    }

    /// <summary>
    /// When this does run, it removes each container from Children, the visible set and the logical
    /// tree, clears its coerced surface configuration and disposes its surface configuration
    /// context if there is one.
    /// </summary>
    protected override void OnContainersRemoved( IList<DependencyObject> removedContainers )
    {
      // NOTE: With the CustomItemContainerGenerator, this code will never run, when we call GenerateNext, the Generator will recycle the Containers that are not needed anymore
      // Only the data is removed from the Containers.
      foreach( DependencyObject o in removedContainers )
      {
        var container = o as UIElement;

        if( container != null )
        {
          base.Children.Remove( container );
          m_visibleContainers.Remove( container );

          // Remove Logical Child
          base.RemoveLogicalChild( container );

          MultiSurfaceViewBase.SetCoercedSurfaceConfiguration( container, null );
          var surfaceConfigurationContext = MultiSurfaceViewBase.GetSurfaceConfigurationContext( container );

          if( surfaceConfigurationContext != null )
            surfaceConfigurationContext.Dispose();
        }
      }
    }

    #endregion Children Generation Code

    #region Viewport 3D Code

    /// <summary>
    /// Leaves the host with no viewport and an empty info list, so the next measure rebuilds every
    /// card. The -1 index forces the visible set to be cleared on the next generation.
    /// </summary>
    private void UnloadViewport3D()
    {
      if( m_viewport3D == null )
        return;

      this.ResetVisual3DInfos();
      m_lastFirstVisibleIndex = -1;

      base.RemoveVisualChild( m_viewport3D );
      // The camera is kept by the host and reused by the next viewport, so it is detached here
      // before the old viewport is dropped.
      m_viewport3D.Camera = null; // It needs to be set to null, because CreateViewport3D keeps the DataContext, this causes Bindings to leak
      // Walks backward so each RemoveAt takes the last entry and nothing shifts. Each info is
      // disposed after leaving the list.
      for( int i = m_visual3DInfos.Count - 1; i >= 0; i-- )
      {
        Visual3DInfo visual3dInfo = m_visual3DInfos[ i ];
        m_visual3DInfos.RemoveAt( i );
        visual3dInfo.Dispose();
      }
      m_viewport3D.Children.Clear();
      m_viewport3D = null;
    }

    /// <summary>
    /// Creates a fresh viewport holding only an ambient light, then attaches the shared camera.
    /// Cards are added later by GenerateVisual3DInfos.
    /// </summary>
    private void LoadViewport3D()
    {
      if( m_viewport3D != null )
        UnloadViewport3D();

      // No need to recreate the containers, they are going to be recreated in the MeasureOverride
      m_viewport3D = new Viewport3D();

      // Lets 3D content, such as side cards or reflections, draw outside the host's bounds.
      m_viewport3D.ClipToBounds = false;
      // Should not use the RenderOptions.BitmapScalingMode and set both to LowQuality, this does not work.
      m_viewport3D.SetValue( RenderOptions.EdgeModeProperty, EdgeMode.Aliased );

      // Add a light
      var ambientLightVisual3D = new ModelVisual3D();
      // A single ambient light lights every face evenly, whatever angle a card is turned to.
      ambientLightVisual3D.Content = new AmbientLight();
      m_viewport3D.Children.Add( ambientLightVisual3D );

      // Create the camera
      var cameraTransformGroup = new Transform3DGroup();
      // Transform3DGroup applies its children in order: the camera is first translated by the
      // camera offsets, then revolved about the Y axis, then about the X axis. Both revolutions
      // happen around the origin, so a nonzero revolution angle orbits the camera around the
      // cards.
      cameraTransformGroup.Children.Add( m_cameraTranslation );
      cameraTransformGroup.Children.Add( new RotateTransform3D( m_cameraRevolutionX ) );
      cameraTransformGroup.Children.Add( new RotateTransform3D( m_cameraRevolutionY ) );

      // Initial look direction is straight down the negative Z axis. UpdateCameraPosition animates
      // it later.
      m_camera.LookDirection = new Vector3D( 0, 0, -1 );
      m_camera.Transform = cameraTransformGroup;

      m_viewport3D.Camera = m_camera;

      // Add the Viewport3D as the only visual part.
      // The UIElements are being added to the children collection when the GenerateVisual3DInfos is called.
      base.AddVisualChild( m_viewport3D );
    }

    /// <summary>
    /// Places the camera on the Z axis so that the half-width visible at the Z = 0 plane equals
    /// half the host width measured in card widths. It then animates camera offsets, revolutions
    /// and look direction toward the current property values.
    /// </summary>
    private void UpdateCameraPosition( Size finalSize )
    {
      double fieldOfView = this.FieldOfView;
      // For an 800 by 400 host with 300-pixel cards, this gives 800 / 300 / 2 ≈ 1.333.
      double width = finalSize.Width / m_containerSize.Width / 2.0;
      double angle = fieldOfView / 2.0 * Math.PI / 180.0;
      // Continuing the example, with a 45 degree field of view the half angle is 22.5 degrees,
      // whose tangent is about 0.414, so the distance is about 1.333 / 0.414 ≈ 3.22.
      double zOffset = width / Math.Tan( angle );

      m_camera.FieldOfView = fieldOfView;
      // The position is set directly. The camera offsets are applied by the animated translation
      // transform, not here.
      m_camera.Position = new Point3D( 0, 0, zOffset );
      // Vector from the offset camera point to the origin. With all offsets at 0 and a distance of
      // 3.22 it is (0, 0, -3.22); only its direction matters.
      Vector3D lookAt = new Point3D() - new Point3D( this.CameraXOffset, this.CameraYOffset, this.CameraZOffset + zOffset );

      if( !this.CameraLooksAtOriginOnX )
        lookAt.X = 0;
      if( !this.CameraLooksAtOriginOnY )
        lookAt.Y = 0;

      // One animation object serves every property below, with To set just before each
      // BeginAnimation call.
      DoubleAnimation doubleAnimation = new DoubleAnimation() { Duration = CardflowItemsHost.AnimationDuration, AccelerationRatio = CardflowItemsHost.AnimationAccelerationRatio, DecelerationRatio = CardflowItemsHost.AnimationDecelerationRatio };

      // Each property is animated only when its current value differs from its target, so
      // unchanged properties are left as they are.
      if( m_cameraTranslation.OffsetX != this.CameraXOffset )
      {
        doubleAnimation.To = CameraXOffset;
        m_cameraTranslation.BeginAnimation( TranslateTransform3D.OffsetXProperty, doubleAnimation );
      }

      if( m_cameraTranslation.OffsetY != this.CameraYOffset )
      {
        doubleAnimation.To = CameraYOffset;
        m_cameraTranslation.BeginAnimation( TranslateTransform3D.OffsetYProperty, doubleAnimation );
      }

      if( m_cameraTranslation.OffsetZ != this.CameraZOffset )
      {
        doubleAnimation.To = CameraZOffset;
        m_cameraTranslation.BeginAnimation( TranslateTransform3D.OffsetZProperty, doubleAnimation );
      }

      if( m_cameraRevolutionX.Angle != this.CameraRevolutionXAngle )
      {
        doubleAnimation.To = CameraRevolutionXAngle;
        m_cameraRevolutionX.BeginAnimation( AxisAngleRotation3D.AngleProperty, doubleAnimation );
      }

      if( m_cameraRevolutionY.Angle != this.CameraRevolutionYAngle )
      {
        doubleAnimation.To = CameraRevolutionYAngle;
        m_cameraRevolutionY.BeginAnimation( AxisAngleRotation3D.AngleProperty, doubleAnimation );
      }

      if( m_camera.LookDirection != lookAt )
      {
        // The look direction gets its own Vector3DAnimation with the same timing as the offset
        // animations.
        Vector3DAnimation animation = new Vector3DAnimation { Duration = CardflowItemsHost.AnimationDuration, AccelerationRatio = CardflowItemsHost.AnimationAccelerationRatio, DecelerationRatio = CardflowItemsHost.AnimationDecelerationRatio, To = lookAt };

        m_camera.BeginAnimation( PerspectiveCamera.LookDirectionProperty, animation );
      }
    }

    #region Threading Code

    /// <summary>
    /// After the first tick the interval drops to the shorter generation interval. Because of the
    /// short-circuit, cleanup runs only when no container was realized this tick, and the timer
    /// stops once neither step has work.
    /// </summary>
    private void GeneratorTimerTick( object sender, EventArgs e )
    {
      m_generatorTimer.Interval = GeneratorAndClenupInterval;

      if( !this.GenerateContainers() && !this.CleanupContainers() )
      {
        m_generatorTimer.Stop();
      }
    }

    #endregion

    /// <summary>
    /// Realizes containers for the window around the center card and returns true as soon as one
    /// container is newly realized, leaving the rest for later ticks. Containers that were already
    /// realized are re-registered and reconfigured in the same call without returning.
    /// </summary>
    private bool GenerateContainers()
    {
      ICustomItemContainerGenerator generator = this.CustomItemContainerGenerator;
      if( generator == null )
        return false;

      int sideCardsCount = this.SideCardsCount;

      // The window is not shifted when it is clipped at 0. For example, with the center at 3 and
      // 12 side cards, the window starts at 0 and covers indexes 0 to 24 before the item count
      // clips it.
      int startIndex = Math.Max( 0, m_firstVisibleIndex - sideCardsCount );
      int count = ( sideCardsCount * 2 ) + 1;
      var itemsCount = generator.ItemCount;

      // Don't generate too many containers
      if( startIndex + count > itemsCount )
      {
        // For example, with 10 items, a start of 0 and a count of 25, the count becomes 10. If the
        // start is past the last item the count goes negative and nothing is generated.
        count = itemsCount - startIndex;
      }

      if( m_lastFirstVisibleIndex != m_firstVisibleIndex )
      {
        m_visibleContainers.Clear();
        m_lastFirstVisibleIndex = m_firstVisibleIndex;
      }

      if( count > 0 )
      {
        // Container generation
        var generatorPosition = generator.GeneratorPositionFromIndex( startIndex );
        // Children, viewport children and the ShowReflections value are read once, before the
        // generator loop.
        IList<UIElement> children = this.Children;

        Visual3DCollection viewport3DChildren = m_viewport3D.Children;

        var showReflections = this.ShowReflections;

        // Generation starts at the window's first index. The true argument lets it start on an
        // item that is already realized.
        using( generator.StartAt( generatorPosition, GeneratorDirection.Forward, true ) )
        {
          for( int offset = 0; offset < count; offset++ )
          {
            // Get a visual3DInfo
            var itemIndex = offset + startIndex;
            // Trick at beginning, visible index can be negative and will be the inverse of the offset
            var visibleIndex = itemIndex - m_firstVisibleIndex;
            // visibleIndex is negative for cards left of the center, 0 for the center and positive
            // to the right.
            bool newlyRealized;
            // Relies on m_visual3DInfos holding one entry per item, as MeasureOverride ensures
            // before the timer can tick.
            Visual3DInfo visual3dInfo = m_visual3DInfos[ itemIndex ];

            // Generate the container and add it
            // NOTE: The containers are being generated even in the case when the item is already visible in order to bypass the WPF mechanism of recycling containers
            UIElement container = generator.GenerateNext( out newlyRealized ) as UIElement;

            // A null result ends the loop early, and the method returns false.
            if( container == null )
              break;

            // Bitmap cache max size is 2048x2048
            if( container.CacheMode == null )
            {
              // A cache mode is assigned only when the container has none, so an existing cache
              // mode is kept.
              container.CacheMode = CreateConfiguredBitmapCache();
            }

            this.SetContainerSize( container );

            // Make sure the container was not already visible.
            if( !m_visibleContainers.Contains( container ) )
            {
              // Each container is registered only once per center index. Its reflection is then
              // moved: left and center reflections go to the front of the viewport children and
              // right reflections to the end.
              m_visibleContainers.Add( container );

              // Show the reflections only if enabled
              if( showReflections )
              {
                var reflection = visual3dInfo.ReflectionVisual3D;

                // Removal first means the reflection is never in the collection twice, whichever
                // branch reinserts it.
                viewport3DChildren.Remove( reflection );

                if( visibleIndex <= 0 )
                {
                  viewport3DChildren.Insert( 0, reflection );
                }
                else
                {
                  viewport3DChildren.Add( reflection );
                }
              }
            }

            // When the card gets a different container, its reflection brush is rebuilt from that
            // container, or set to null when reflections are off.
            if( visual3dInfo.Container != container )
            {
              visual3dInfo.Container = container;
              var optimizedVisualBrush = showReflections ? GetOptimizedVisualBrush( container ) : null;
              visual3dInfo.UpdateReflectionBrush( optimizedVisualBrush );
            }

            // New containers are prepared with their item before the surface configuration is set.
            // They are added to Children and the logical tree only once, and the center one gets
            // focus restored.
            if( newlyRealized )
            {
              // Prepare it so it gets an item from the Items collection
              generator.PrepareItemContainer( container );

              this.SetSurfaceConfigurationAccordingToVisibleIndex( container, visibleIndex );

              if( !children.Contains( container ) )
              {
                children.Add( container );

                // Add Logical Child
                this.AddLogicalChild( container );
              }

              if( visibleIndex == 0 )
              {
                generator.RestoreFocus( container );
              }

              // Returning here caps the work at one newly realized container per tick.
              return true;
            }
            else
            {
              // NOTE: this.Children.Add is not called when the container is already realized, only the job below is necessary to update it

              // NOTE: When the container is already realized, we don't want to mess with DataContext either because it will be eventually garbage collected
              // Instead, we set the Surfaces' Content manually on each surface after calling SetSurfaceConfigurationAccordingToVisibleIndex            
              // Note also that the following method MUST be called after visual3dInfo.Container has been set to container because ContentPresenter.Content uses m_visual3DInfos to figure out what
              // item we are looking at
              this.SetSurfaceConfigurationAccordingToVisibleIndex( container, visibleIndex );
            }
          }
        }
      }

      // No container was newly realized, either because the window is fully realized or empty, so
      // the tick moves on to cleanup.
      return false;
    }

    /// <summary>
    /// Finds the first child outside the visible set that the generator still counts as realized
    /// and removes it from the generator. Its card goes back to the empty-surface look. It returns
    /// true after one removal and false when nothing is stale.
    /// </summary>
    private bool CleanupContainers()
    {
      ICustomItemContainerGenerator generator = this.CustomItemContainerGenerator;

      IList<UIElement> children = this.Children;
      int childrenCount = children.Count;

      // Container cleanup
      for( int childIndex = 0; childIndex < childrenCount; childIndex++ )
      {
        UIElement child = children[ childIndex ];

        if( !m_visibleContainers.Contains( child ) )
        {
          // -1 means the generator no longer holds this child as realized, so it is skipped.
          int indexAfter = generator.GetRealizedIndexForContainer( child );

          if( indexAfter != -1 )
          {
            var position = generator.GeneratorPositionFromIndex( indexAfter );
            // The item index is recovered from the generator position before Remove, because that
            // position is no longer valid once the container is removed.
            int newIndex = generator.IndexFromGeneratorPosition( position );

            generator.Remove( position, 1 );

            if( newIndex != -1 )
            {
              // The card at the freed item index loses its container and shows the shared empty
              // brush on its surface and reflection.
              Visual3DInfo visual3dInfo = m_visual3DInfos[ newIndex ];
              visual3dInfo.Container = null;
              visual3dInfo.ClearReflection( false );
              visual3dInfo.UpdateReflectionBrush( this.EmptySurfaceBitmapCacheBrush );
            }

            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Brings the info count to the generator's item count. Every existing card is first detached
    /// from its container, then cards are appended at their target positions, or removed from the
    /// front when there are too many items' worth. Equal counts return early and change nothing.
    /// </summary>
    private void GenerateVisual3DInfos()
    {
      int items = this.CustomItemContainerGenerator.ItemCount;
      int infoCount = m_visual3DInfos.Count;

      if( infoCount == items )
        return;

      var showReflections = this.ShowReflections;

      // Reset also stops the timer and the scroll animation. MeasureOverride restarts both after
      // this returns.
      this.ResetVisual3DInfos();

      if( items > infoCount )
      {
        // Have to transform and add elements
        for( int i = infoCount; i < items; i++ )
        {
          Visual3DInfo visual3dInfo = this.GenerateVisual3D();
          m_visual3DInfos.Add( visual3dInfo );

          // Set transform information
          Point3D target;
          double angleX;
          double angleY;
          // Index of the new card relative to the center. For example, with 5 existing cards, 8
          // items and the center at 2, the new cards get visible indexes 3, 4 and 5.
          var visibleIndex = m_visual3DInfos.Count - 1 - m_firstVisibleIndex;
          // New cards start directly at their target, so they appear in place instead of flying
          // in.
          this.CalculateTargetLocation( visibleIndex, out target, out angleX, out angleY );
          visual3dInfo.Translation.OffsetX = target.X;
          visual3dInfo.Translation.OffsetY = target.Y;
          visual3dInfo.Translation.OffsetZ = target.Z;
          visual3dInfo.RotationX.Angle = angleX;
          visual3dInfo.RotationY.Angle = angleY;

          // The card is always added, and its reflection only when reflections are on.
          m_viewport3D.Children.Add( visual3dInfo.Visual3D );

          if( showReflections )
          {
            m_viewport3D.Children.Add( visual3dInfo.ReflectionVisual3D );
          }
        }
      }
      else
      {
        // Have to remove elements
        for( int i = infoCount; i > items; i-- )
        {
          // Cards are removed from the front. The survivors shift down to lower item indexes and
          // are repositioned by the ActivateScrollingAnimations call that follows in
          // MeasureOverride.
          Visual3DInfo visual3dInfo = m_visual3DInfos[ 0 ]; // Take the first element
          m_viewport3D.Children.Remove( visual3dInfo.Visual3D );
          m_viewport3D.Children.Remove( visual3dInfo.ReflectionVisual3D );
          m_visual3DInfos.RemoveAt( 0 );
          visual3dInfo.Dispose();
        }
      }
    }

    /// <summary>
    /// Detaches every card from its container and resets its reflection to the empty brush. It
    /// stops the timer and animation, so a caller must restart them, as MeasureOverride does.
    /// </summary>
    private void ResetVisual3DInfos()
    {
      m_generatorTimer.Stop();
      DeactivateScrollingAnimations();

      foreach( Visual3DInfo visualInfo in m_visual3DInfos )
      {
        visualInfo.Container = null;
        visualInfo.ClearReflection( false );
        visualInfo.UpdateReflectionBrush( this.EmptySurfaceBitmapCacheBrush );
      }
    }

    /// <summary>
    /// Builds one card: a Viewport2DVisual3D plane and a separate reflection model. Both share the
    /// Y rotation, flip and translation transforms, so moving or flipping a card moves its
    /// reflection too.
    /// </summary>
    private Visual3DInfo GenerateVisual3D()
    {
      var mainVisual = new Viewport2DVisual3D();
      var reflectionVisual = new ModelVisual3D();
      var visual3dInfo = new Visual3DInfo( this, mainVisual, reflectionVisual );
      var transformGroup = new Transform3DGroup();

      // Set RotationX values
      visual3dInfo.RotationX.Axis = new Vector3D( 1, 0, 0 );
      visual3dInfo.RotationX.Angle = 0.0;

      // Set RotationY values
      visual3dInfo.RotationY.Axis = new Vector3D( 0, 1, 0 );
      visual3dInfo.RotationY.Angle = 0.0;

      visual3dInfo.ReflectionRotationX.Axis = new Vector3D( 1, 0, 0 );
      visual3dInfo.ReflectionRotationX.Angle = 0.0;

      visual3dInfo.FlipRotation.Axis = new Vector3D( 0, 1, 0 );
      visual3dInfo.FlipRotation.Angle = 0.0;

      // These two transform instances go into both the card group and the reflection group, which
      // is what ties the reflection to the card's rotation and flip.
      var rotationTransformY = new RotateTransform3D( visual3dInfo.RotationY );
      var flipTransform = new RotateTransform3D( visual3dInfo.FlipRotation );

      // Set MainVisual's transform (TransformGroup)
      transformGroup.Children.Add( new RotateTransform3D( visual3dInfo.RotationX ) );
      // Order: X rotation, then Y rotation, then flip, and only then translation. The card turns
      // about its own center before it is moved into place.
      transformGroup.Children.Add( rotationTransformY );
      transformGroup.Children.Add( flipTransform );
      transformGroup.Children.Add( visual3dInfo.Translation );

      var materialGroup = new MaterialGroup();

      // Paints the plane with the shared empty surface brush. The second material below carries
      // the hosted 2D visual.
      var diffuseMaterial = new DiffuseMaterial( this.EmptySurfaceBitmapCacheBrush );

      // Have to add another material for the visual host based on WPF documentation for MultiContentPresenter
      var diffuseMaterialTextureHost = new DiffuseMaterial();
      // Marks this material as the one that displays the Viewport2DVisual3D's 2D visual.
      Viewport2DVisual3D.SetIsVisualHostMaterial( diffuseMaterialTextureHost, true );

      materialGroup.Children.Add( diffuseMaterial );
      materialGroup.Children.Add( diffuseMaterialTextureHost );

      mainVisual.Geometry = Xceed.Utils.Wpf.Media3D.Geometries.Plane;
      mainVisual.Material = materialGroup;
      mainVisual.Transform = transformGroup;

      // A new card's reflection starts with the empty surface brush.
      visual3dInfo.UpdateReflectionBrush( this.EmptySurfaceBitmapCacheBrush );

      // Set ReflectionVisual's transform
      var reflectionTransformGroup = new Transform3DGroup();

      // The reflection has its own X rotation but otherwise follows the card. The final
      // translation moves it one unit down on Y.
      reflectionTransformGroup.Children.Add( new RotateTransform3D( visual3dInfo.ReflectionRotationX ) );
      reflectionTransformGroup.Children.Add( rotationTransformY );
      reflectionTransformGroup.Children.Add( flipTransform );
      reflectionTransformGroup.Children.Add( visual3dInfo.Translation );
      reflectionTransformGroup.Children.Add( new TranslateTransform3D( 0, -1, 0 ) );

      reflectionVisual.Transform = reflectionTransformGroup;

      return visual3dInfo;
    }

    /// <summary>
    /// Gives every card a target from its position relative to the center, restarts the 0-to-1
    /// scroll storyboard and restarts the generator timer with the longer first interval.
    /// </summary>
    private void ActivateScrollingAnimations()
    {
      for( int index = 0, count = m_visual3DInfos.Count; index < count; index++ )
      {
        // visiblity is the card's item index minus the center index, for example item 7 with the
        // center at 5 gives 2.
        var visiblity = index - m_firstVisibleIndex;
        var info = m_visual3DInfos[ index ];

        Point3D target;
        double angleX;
        double angleY;

        this.CalculateTargetLocation( visiblity, out target, out angleX, out angleY );

        // Hands the computed target to the card. ScrollStoryboardManager_ScrollRatioChanged
        // interpolates between the card's AnimStart and AnimTarget values.
        info.InitializeAnimationParameters( target, angleX, angleY );
      }

      // Restart stops the storyboard before beginning it again, so any running interpolation is
      // replaced by one that starts from ratio 0.
      m_scrollStoryboardManager.Restart();

      // Reset the timer and start it again so the swap occurs if the scrolling animations ends.
      m_generatorTimer.Stop();
      m_generatorTimer.Interval = CardflowItemsHost.AfterScrollChangedInterval;
      m_generatorTimer.Start();
    }

    /// <summary>
    /// Stops the ratio storyboard only. Cards stay wherever the last ratio callback left them.
    /// </summary>
    private void DeactivateScrollingAnimations()
    {
      m_scrollStoryboardManager.Stop();
    }

    /// <summary>
    /// Linear blend between each card's start and target values by the eased ratio. For example, a
    /// start X of 0.75, a target X of 0 and a ratio of 0.5 give 0.375. Ratios of exactly 0 or 1
    /// copy the stored values directly.
    /// </summary>
    private void ScrollStoryboardManager_ScrollRatioChanged( double scrollRatio )
    {
      foreach( var info in m_visual3DInfos )
      {
        if( scrollRatio == 0.0 )
        {
          info.Translation.OffsetX = info.TranslationAnimStart.X;
          info.Translation.OffsetY = info.TranslationAnimStart.Y;
          info.Translation.OffsetZ = info.TranslationAnimStart.Z;
          info.RotationX.Angle = info.RotationXAnimStart;
          info.RotationY.Angle = info.RotationYAnimStart;
        }
        else if( scrollRatio == 1.0 )
        {
          info.Translation.OffsetX = info.TranslationAnimTarget.X;
          info.Translation.OffsetY = info.TranslationAnimTarget.Y;
          info.Translation.OffsetZ = info.TranslationAnimTarget.Z;
          info.RotationX.Angle = info.RotationXAnimTarget;
          info.RotationY.Angle = info.RotationYAnimTarget;
        }
        else
        {
          var translationDiff = info.TranslationAnimTarget - info.TranslationAnimStart;
          var rotationXDiff = info.RotationXAnimTarget - info.RotationXAnimStart;
          var rotationYDiff = info.RotationYAnimTarget - info.RotationYAnimStart;

          info.Translation.OffsetX = ( translationDiff.X * scrollRatio ) + info.TranslationAnimStart.X;
          info.Translation.OffsetY = ( translationDiff.Y * scrollRatio ) + info.TranslationAnimStart.Y;
          info.Translation.OffsetZ = ( translationDiff.Z * scrollRatio ) + info.TranslationAnimStart.Z;
          info.RotationX.Angle = ( rotationXDiff * scrollRatio ) + info.RotationXAnimStart;
          info.RotationY.Angle = ( rotationYDiff * scrollRatio ) + info.RotationYAnimStart;
        }
      }
    }

    /// <summary>
    /// Y is always 0. The center card sits at the origin with the center angles. Side cards are
    /// mirrored: left cards use a negative X, and right cards use a positive X and a negated Y
    /// angle.
    /// </summary>
    private void CalculateTargetLocation( int visibleIndex, out Point3D location, out double angleX, out double angleY )
    {
      location = new Point3D();

      if( visibleIndex < 0 )
      {
        // For visible index -3 with the defaults: X = -0.75 + (-2) * 0.2 = -1.15 and Z = -1 + (-2)
        // * 0 = -1.
        location.X = -this.SideCardsXOffset + ( visibleIndex + 1 ) * this.SideCardsXSpacing;
        location.Z = this.SideCardsZOffset + ( visibleIndex + 1 ) * this.SideCardsZSpacing;

        angleX = this.SideCardsXAngle;
        angleY = this.SideCardsYAngle;
      }
      else if( visibleIndex > 0 )
      {
        // For visible index 3 with the defaults: X = 0.75 + 2 * 0.2 = 1.15. The Z spacing is
        // subtracted here, so both sides recede at the same rate.
        location.X = SideCardsXOffset + ( visibleIndex - 1 ) * SideCardsXSpacing;
        location.Z = SideCardsZOffset - ( visibleIndex - 1 ) * SideCardsZSpacing;

        angleX = this.SideCardsXAngle;
        angleY = -this.SideCardsYAngle;
      }
      else
      {
        // Location stays at the origin for the center card.
        angleX = this.CenterCardXAngle;
        angleY = this.CenterCardYAngle;
      }
    }

    #endregion


    #endregion

    #region Commands

    #region FlipCenterCard

    /// <summary>
    /// The command is available only when flipping is enabled and at least one card exists. It does
    /// not check whether the center card has a container.
    /// </summary>
    private void HandleFlipCenterCardCanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      e.CanExecute = this.IsCardFlippingEnabled && ( m_visual3DInfos.Count > 0 );
    }

    /// <summary>
    /// Flips in two 500 ms phases: the card turns to edge-on, then the surface and cache mode are
    /// swapped, then it turns back to face the camera. It returns early while a flip runs, when the
    /// center index has no card or when that card has no container.
    /// </summary>
    private void HandleFlipCenterCardExecute( object sender, ExecutedRoutedEventArgs e )
    {
      // Don't flip the element while animating
      if( m_isFlipping )
        return;

      if( m_visual3DInfos.Count <= m_firstVisibleIndex )
        return;

      var info = m_visual3DInfos[ m_firstVisibleIndex ];
      var element = info.Container;

      if( element == null )
        return;

      var flipRotation3D = info.FlipRotation;
      var anim1 = new DoubleAnimation();
      var anim2 = new DoubleAnimation();

      anim1.Duration = TimeSpan.FromMilliseconds( 500 );
      // Flipping from front to back goes 0 to 90 and then -90 to 0, and flipping back goes 0 to
      // -90 and then 90 to 0, so the card keeps turning the same way each time.
      anim1.To = m_isCenterCardFlipped ? -90.0 : 90.0;
      anim1.AccelerationRatio = 1.0;
      anim1.Completed += ( _sender, _e ) =>
             {
               // The flag flips at the edge-on moment, when the surface change cannot be seen.
               this.m_isCenterCardFlipped = !this.m_isCenterCardFlipped;

               if( this.m_isCenterCardFlipped )
               {
                 // While flipped, bitmap caching is removed from both the container and its 3D
                 // visual. Flipping back gives each of them a new cache.
                 element.CacheMode = null;
                 info.Visual3D.CacheMode = null;
               }
               else
               {
                 element.CacheMode = CreateConfiguredBitmapCache();
                 info.Visual3D.CacheMode = CreateConfiguredBitmapCache();
               }

               // Index 0 with the updated flag selects the Back surface, or Center as a fallback,
               // or plain Center when unflipped.
               this.SetSurfaceConfigurationAccordingToVisibleIndex( element, 0 );

               flipRotation3D.BeginAnimation( AxisAngleRotation3D.AngleProperty, anim2 );
             };

      anim2.Duration = TimeSpan.FromMilliseconds( 500 );
      // From is read before the first phase toggles the flag, so it holds the pre-flip state and
      // matches the sequence described above.
      anim2.From = m_isCenterCardFlipped ? 90.0 : -90.0;
      anim2.To = 0.0;
      anim2.DecelerationRatio = 1.0;
      // When this animation stops, the angle returns to its base value of 0, which is also the
      // animation's end value.
      anim2.FillBehavior = FillBehavior.Stop;
      anim2.Completed += ( _sender, _e ) =>
             {
               m_isFlipping = false;
             };

      // Set just before the first phase starts and cleared only when the second phase completes.
      m_isFlipping = true;
      flipRotation3D.BeginAnimation( AxisAngleRotation3D.AngleProperty, anim1 );
    }

    /// <summary>
    /// Picks the Left, Right, Back or Center surface configuration from the card's position and
    /// flip state, and coerces it onto the container. A null result is applied as well.
    /// </summary>
    private void SetSurfaceConfigurationAccordingToVisibleIndex( UIElement element, int visibleIndex )
    {
      if( element == null )
        return;

      SurfaceConfiguration surfaceConfiguration = null;

      if( visibleIndex < 0 )
      {
        surfaceConfiguration = GetSurfaceConfiguration( element, CardflowView3DSurfaces.Left );
      }
      else if( visibleIndex > 0 )
      {
        surfaceConfiguration = GetSurfaceConfiguration( element, CardflowView3DSurfaces.Right );
      }
      else if( m_isCenterCardFlipped )
      {
        // Fallback to the Center Card if there's no back surface defined
        surfaceConfiguration = GetSurfaceConfiguration( element, CardflowView3DSurfaces.Back );
        // A flipped center card falls back to the Center configuration when the theme defines no
        // Back surface.
        if( surfaceConfiguration == null )
        {
          surfaceConfiguration = GetSurfaceConfiguration( element, CardflowView3DSurfaces.Center );
        }
      }
      else
      {
        surfaceConfiguration = GetSurfaceConfiguration( element, CardflowView3DSurfaces.Center );
      }

      MultiSurfaceViewBase.SetCoercedSurfaceConfiguration( element, surfaceConfiguration );
    }

    /// <summary>
    /// Returns null unless the element's grid uses a MultiSurfaceViewBase view. A view without a
    /// MultiSurfaceTheme uses the shared default theme.
    /// </summary>
    private static SurfaceConfiguration GetSurfaceConfiguration( DependencyObject element, CardflowView3DSurfaces cardFlowView3DSurfaces )
    {
      SurfaceConfiguration surfaceConfiguration = null;
      var dataGridContext = DataGridControl.GetDataGridContext( element );
      var dataGridControl = ( dataGridContext != null ) ? dataGridContext.DataGridControl : null;
      if( dataGridControl != null )
      {
        var multiSurfaceViewBase = ( dataGridControl.View as MultiSurfaceViewBase );

        if( multiSurfaceViewBase != null )
        {
          var theme = multiSurfaceViewBase.Theme as MultiSurfaceTheme;
          if( theme == null )
          {
            if( DefaultTheme == null )
            {
              DefaultTheme = new ElementalBlackTheme();
            }

            theme = DefaultTheme;
          }

          if( theme != null )
          {
            // A configuration matches only when its surfaces flags contain every requested flag.
            // For example, a configuration marked Left and Right matches a request for Left.
            surfaceConfiguration = theme.GetSurfaceConfiguration( ( configuration ) => ( CardflowView3D.GetSurfaces( configuration ) & cardFlowView3DSurfaces ) == cardFlowView3DSurfaces );
          }
        }
      }

      return surfaceConfiguration;
    }

    #endregion

    #endregion

    #region Helpers

    /// <summary>
    /// Does nothing when the index is unchanged. Otherwise it queues a scroll info refresh, clears
    /// the flip state and moves the center only if the grid accepts the new current item.
    /// </summary>
    private void SetFirstVisibleIndex( int firstVisibleIndex )
    {
      if( m_firstVisibleIndex == firstVisibleIndex )
        return;

      // NOTE: When updating CurrentItemIndex on the CustomItemContainerGenerator, it will update the items.
      // NOTE: When using the BitmapCache when not flipped, and scrolling continously, the scrollbar goes up and down because
      // OnItemsAdded, OnItemsRemoved, OnItemsReset causes a new MeasureOverride

      Dispatcher.BeginInvoke( new Action( this.InvalidateScrollInfo ), DispatcherPriority.ContextIdle );

      // The flip state is cleared even when the grid refuses the new current item below.
      this.m_isCenterCardFlipped = false;

      if( this.UpdateParentDataGridControlCurrentItem( firstVisibleIndex ) )
      {
        // The center index moves only after the grid has accepted the new current item. On failure
        // the cards stay where they are.
        m_firstVisibleIndex = firstVisibleIndex;
        this.ActivateScrollingAnimations();
      }
    }

    /// <summary>
    /// Sets the generator's current index while raising the reentry guard, and reports whether it
    /// succeeded. Only DataGridException is swallowed; any other exception still resets the guard
    /// on its way out.
    /// </summary>
    private bool UpdateParentDataGridControlCurrentItem( int firstVisibleIndex )
    {
      m_updatingFirstVisibleIndex = true;
      bool updateSuccess = false;
      try
      {
        this.CustomItemContainerGenerator.SetCurrentIndex( firstVisibleIndex );
        updateSuccess = true;
      }
      catch( Xceed.Wpf.DataGrid.DataGridException )
      {
        // NOTE: If the listening datagrid is using a Group or a TableFlowView, It can throw an exception, in the case where the user clicks on a visible
        // container without selecting the GroupByRow first.
      }
      finally
      {
        m_updatingFirstVisibleIndex = false;
      }

      return updateSuccess;
    }

    /// <summary>
    /// Returns the first visible container that contains the given element, or null when none does.
    /// </summary>
    private DependencyObject GetTopLevelContainerHelper( DependencyObject container )
    {
      foreach( UIElement visibleContainer in m_visibleContainers )
      {
        if( visibleContainer.IsAncestorOf( container ) )
          return visibleContainer;
      }

      return null;
    }

    /// <summary>
    /// Builds a non-tiled VisualBrush with caching turned on. The cached rendering is reused until
    /// the brush is drawn at under 0.5 or over 2.0 times its cached size.
    /// </summary>
    internal static VisualBrush GetOptimizedVisualBrush( Visual visual )
    {
      VisualBrush brush = new VisualBrush( visual );

      brush.TileMode = TileMode.None;

      // From http://msdn2.microsoft.com/en-us/library/ms742866.aspx
      brush.SetValue( RenderOptions.CachingHintProperty, CachingHint.Cache );
      brush.SetValue( RenderOptions.CacheInvalidationThresholdMinimumProperty, 0.5 );
      brush.SetValue( RenderOptions.CacheInvalidationThresholdMaximumProperty, 2.0 );

      return brush;
    }

    /// <summary>
    /// Asks the ScrollViewer, if one is attached, to read offsets and extents again.
    /// </summary>
    protected void InvalidateScrollInfo()
    {
      if( m_scrollOwner != null )
      {
        m_scrollOwner.InvalidateScrollInfo();
      }
    }

    /// <summary>
    /// Converts an absolute index into an offset from the center. For example, index 2 with the
    /// center at 5 becomes an offset of -3.
    /// </summary>
    protected void ScrollToIndex( int index )
    {
      ScrollByOffset( index - m_firstVisibleIndex );
    }

    /// <summary>
    /// Clamps the new center to the range 0 to item count minus 1. For example, with 10 items, the
    /// center at 8 and an offset of +5, the target 13 becomes 9. With no items it does nothing.
    /// </summary>
    protected void ScrollByOffset( int offset )
    {
      var itemCount = this.CustomItemContainerGenerator.ItemCount;

      if( itemCount == 0 )
        return;

      int newFirstItemIndex = m_firstVisibleIndex + offset;

      if( newFirstItemIndex < 0 )
      {
        newFirstItemIndex = 0;
      }

      // Prevent scrolling too far
      if( newFirstItemIndex >= itemCount )
      {
        newFirstItemIndex = itemCount - 1;
      }

      this.SetFirstVisibleIndex( newFirstItemIndex );
    }

    /// <summary>
    /// Reacts only to CurrentItem changes that this host did not cause itself, and posts the update
    /// to the dispatcher instead of running it inline.
    /// </summary>
    private void OnParentDataGridControlPropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      if( m_updatingFirstVisibleIndex )
        return;

      var dataContext = DataGridControl.GetDataGridContext( this );
      if( dataContext == null )
        return;

      if( dataContext.DataGridControl == null )
        return;

      if( e.PropertyName == "CurrentItem" )
      {
        this.Dispatcher.BeginInvoke( new Action( this.UpdateCurrentItem ), DispatcherPriority.Normal );
      }
    }

    /// <summary>
    /// Moves the center card to the generator's current index. -1, meaning no current item, is
    /// ignored.
    /// </summary>
    private void UpdateCurrentItem()
    {
      var index = this.CustomItemContainerGenerator.GetCurrentIndex();

      if( index != -1 )
      {
        this.SetFirstVisibleIndex( index );
      }
    }

    #endregion

    #region class DisplaySettingsChangedEventManager : WeakStaticEventManager

    /// <summary>
    /// Weak static event manager over SystemEvents.DisplaySettingsChanged. It lets the host hear
    /// display changes without the static event keeping it alive.
    /// </summary>
    private class DisplaySettingsChangedEventManager : WeakStaticEventManager
    {
      private static DisplaySettingsChangedEventManager Instance;

      /// <summary>
      /// The static constructor creates the single instance and registers it as the current manager
      /// for this type.
      /// </summary>
      static DisplaySettingsChangedEventManager()
      {
        if( Instance == null )
        {
          Instance = new DisplaySettingsChangedEventManager();
          WeakStaticEventManager.SetCurrentManager( typeof( DisplaySettingsChangedEventManager ), Instance );
        }
      }

      private DisplaySettingsChangedEventManager()
        : base()
      {
      }

      public static void AddListener( IWeakEventListener listener )
      {
        Instance.AddListenerProtected( Instance, listener );
      }

      public static void RemoveListener( IWeakEventListener listener )
      {
        Instance.RemoveListenerProtected( Instance, listener );
      }

      /// <summary>
      /// Called by the base manager when listening starts, so the static event is subscribed only
      /// while listeners exist.
      /// </summary>
      protected override void StartListening()
      {
        Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler( OnDisplaySettingsChanged );
      }

      protected override void StopListening()
      {
        Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler( OnDisplaySettingsChanged );
      }

      /// <summary>
      /// Forwards each display change to every registered listener.
      /// </summary>
      private void OnDisplaySettingsChanged( object sender, EventArgs e )
      {
        this.DeliverStaticEvent( sender, e );
      }
    }

    #endregion

    #region IScrollInfo Members

    ScrollViewer IScrollInfo.ScrollOwner
    {
      get { return m_scrollOwner; }
      set { m_scrollOwner = value; }
    }

    bool IScrollInfo.CanHorizontallyScroll
    {
      get
      {
        return m_canHorizontallyScroll;
      }
      set
      {
        m_canHorizontallyScroll = value;
      }
    }

    bool IScrollInfo.CanVerticallyScroll
    {
      get
      {
        return m_canVerticallyScroll;
      }
      set
      {
        m_canVerticallyScroll = value;
      }
    }

    /// <summary>
    /// Viewport and extent heights are both ActualHeight, so there is never a vertical range to
    /// scroll.
    /// </summary>
    double IScrollInfo.ViewportHeight
    {
      get { return this.ActualHeight; }
    }

    double IScrollInfo.ViewportWidth
    {
      // Horizontal scrolling is measured in items: a viewport one item wide over an extent of
      // ItemCount. With 50 items the thumb covers 1/50 of the track.
      get { return 1.0; }
    }

    double IScrollInfo.ExtentHeight
    {
      get { return this.ActualHeight; }
    }

    double IScrollInfo.ExtentWidth
    {
      get { return ( this.CustomItemContainerGenerator != null ) ? this.CustomItemContainerGenerator.ItemCount : 0; }
    }

    double IScrollInfo.HorizontalOffset
    {
      // The horizontal offset is the center card's index.
      get { return m_firstVisibleIndex; }
    }

    /// <summary>
    /// Infinite offsets are mapped to the first and last item. Convert.ToInt32 rounds half to even,
    /// so 2.5 goes to 2 and 3.5 goes to 4. ScrollByOffset clamps the result to the item range.
    /// </summary>
    void IScrollInfo.SetHorizontalOffset( double offset )
    {
      if( double.IsNegativeInfinity( offset ) )
      {
        offset = 0.0;
      }
      else if( double.IsPositiveInfinity( offset ) )
      {
        offset = this.CustomItemContainerGenerator.ItemCount - 1;
      }

      this.ScrollToIndex( Convert.ToInt32( offset ) );
    }

    double IScrollInfo.VerticalOffset
    {
      get { return m_verticalOffset; }
    }

    /// <summary>
    /// Only the value is kept. It never changes which card is at the center.
    /// </summary>
    void IScrollInfo.SetVerticalOffset( double offset )
    {
      // Remember the vertical offset but do not scroll to match it because the scroll event
      // handler interprets the value as SelectedIndex.
      m_verticalOffset = offset;
    }

    /// <summary>
    /// Finds the container that holds the visual, scrolls its item to the center when the generator
    /// still has it realized, and returns the rectangle unchanged.
    /// </summary>
    Rect IScrollInfo.MakeVisible( Visual visual, Rect rectangle )
    {
      ICustomItemContainerGenerator generator = this.CustomItemContainerGenerator;

      // Make sure it's a container
      DependencyObject o = visual;

      // A visual that is not itself a visible container is resolved to the visible container that
      // contains it. The result is null when none contains it.
      if( !m_visibleContainers.Contains( o as UIElement ) )
      {
        o = this.GetTopLevelContainerHelper( o );
      }

      if( o != null )
      {
        var offset = generator.GetRealizedIndexForContainer( o );

        if( offset != -1 )
        {
          this.ScrollToIndex( offset );
        }
      }

      return rectangle;
    }

    /// <summary>
    /// Down and Right move forward one card. Up and Left move back one card.
    /// </summary>
    void IScrollInfo.LineDown()
    {
      this.ScrollByOffset( 1 );
    }

    void IScrollInfo.LineUp()
    {
      this.ScrollByOffset( -1 );
    }

    void IScrollInfo.LineLeft()
    {
      this.ScrollByOffset( -1 );
    }

    void IScrollInfo.LineRight()
    {
      this.ScrollByOffset( 1 );
    }

    void IScrollInfo.PageDown()
    {
      // Paging moves by SideCardsCount cards, but at least one. With SideCardsCount 0, PageDown
      // still moves one card.
      this.ScrollByOffset( Math.Max( this.SideCardsCount, 1 ) );
    }

    void IScrollInfo.PageUp()
    {
      this.ScrollByOffset( Math.Min( -this.SideCardsCount, -1 ) );
    }

    void IScrollInfo.PageLeft()
    {
      this.ScrollByOffset( Math.Min( -this.SideCardsCount, -1 ) );
    }

    void IScrollInfo.PageRight()
    {
      this.ScrollByOffset( Math.Max( this.SideCardsCount, 1 ) );
    }

    void IScrollInfo.MouseWheelDown()
    {
      // The wheel moves by the system's wheel scroll line setting, counted in cards.
      this.ScrollByOffset( SystemParameters.WheelScrollLines );
    }

    void IScrollInfo.MouseWheelUp()
    {
      this.ScrollByOffset( -SystemParameters.WheelScrollLines );
    }

    void IScrollInfo.MouseWheelLeft()
    {
      this.ScrollByOffset( -SystemParameters.WheelScrollLines );
    }

    void IScrollInfo.MouseWheelRight()
    {
      this.ScrollByOffset( SystemParameters.WheelScrollLines );
    }

    /// <summary>
    /// Does nothing until a generator and a parent grid exist. Otherwise it scrolls the index to
    /// the center.
    /// </summary>
    protected override void BringIntoViewCore( int index )
    {
      if( this.CustomItemContainerGenerator == null || this.ParentDataGridControl == null )
        return;

      this.ScrollToIndex( index );
    }

    #endregion

    #region IWeakEventListener Members

    bool IWeakEventListener.ReceiveWeakEvent( Type managerType, object sender, EventArgs e )
    {
      return this.OnReceiveWeakEvent( managerType, sender, e );
    }

    /// <summary>
    /// Returns true only for display setting events, which rebuild the viewport. Events from any
    /// other manager report false.
    /// </summary>
    protected virtual bool OnReceiveWeakEvent( Type managerType, object sender, EventArgs e )
    {
      if( managerType == typeof( DisplaySettingsChangedEventManager ) )
      {
        this.SystemEvents_DisplaySettingsChanged( sender, e );
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Rebuilding disposes every card. InvalidateMeasure then runs MeasureOverride, which recreates
    /// all cards and restarts generation.
    /// </summary>
    private void SystemEvents_DisplaySettingsChanged( object sender, EventArgs e )
    {
      UnloadViewport3D();
      LoadViewport3D();
      this.InvalidateMeasure();
    }

    #endregion

    #region class ScrollStoryboardManager : DependencyObject

    /// <summary>
    /// A DependencyObject so its animated double can be a storyboard target. Each value change goes
    /// to the callback given to the constructor.
    /// </summary>
    private class ScrollStoryboardManager : DependencyObject
    {
      /// <summary>
      /// We animate a double value going from 0.0 to 1.0, and when the new value is received, we apply
      /// an interpolation accross the operating range.
      /// </summary>
      public double ScrollRatioAnimatedValue
      {
        get { return (double)GetValue( ScrollRatioAnimatedValueProperty ); }
        set { SetValue( ScrollRatioAnimatedValueProperty, value ); }
      }

      public static readonly DependencyProperty ScrollRatioAnimatedValueProperty =
          DependencyProperty.Register( "ScrollRatioAnimatedValue", typeof( double ), typeof( ScrollStoryboardManager ),
              new PropertyMetadata( 0.0, OnScrollRatioAnimatedValueChanged ) );

      /// <summary>
      /// Runs for every change of the animated value, including the fall back to the base value
      /// when the storyboard is stopped.
      /// </summary>
      private static void OnScrollRatioAnimatedValueChanged( object sender, DependencyPropertyChangedEventArgs e )
      {
        var manager = ( (ScrollStoryboardManager)sender );

        manager.m_scrollRatioChangedCallback.Invoke( (double)e.NewValue );
      }

      private Storyboard m_storyboard;
      private DoubleAnimation m_scrollRatioAnimation;

      private Action<double> m_scrollRatioChangedCallback;

      /// <summary>
      /// The callback is required. The constructor throws ArgumentNullException when it is null.
      /// </summary>
      public ScrollStoryboardManager( Action<double> scrollRatioChangedCallback )
      {
        if( scrollRatioChangedCallback == null )
          throw new ArgumentNullException( "scrollRatioChangedCallback" );

        this.m_scrollRatioChangedCallback = scrollRatioChangedCallback;

        this.CreateStoryboard();
      }

      /// <summary>
      /// Builds the storyboard once; a second call throws. The single animation runs from 0.0 to
      /// 1.0 over AnimationDuration with the shared ease-out.
      /// </summary>
      private void CreateStoryboard()
      {
        if( m_storyboard != null )
          throw new InvalidOperationException();

        m_storyboard = new Storyboard();

        m_scrollRatioAnimation = new DoubleAnimation();
        m_scrollRatioAnimation.From = 0.0;
        m_scrollRatioAnimation.To = 1.0;
        m_scrollRatioAnimation.Duration = CardflowItemsHost.AnimationDuration;
        m_scrollRatioAnimation.EasingFunction = CardflowItemsHost.AnimationEasingFunction;

        // The animation targets this manager's own property.
        Storyboard.SetTarget( m_scrollRatioAnimation, this );
        Storyboard.SetTargetProperty( m_scrollRatioAnimation, new PropertyPath( ScrollRatioAnimatedValueProperty ) );

        m_storyboard.Children.Add( m_scrollRatioAnimation );
      }

      /// <summary>
      /// Stops then begins, so each call starts the ratio again from 0.0.
      /// </summary>
      public void Restart()
      {
        this.Stop();
        this.Begin();
      }

      public void Stop()
      {
        m_storyboard.Stop();
      }

      private void Begin()
      {
        m_storyboard.Begin();
      }
    }

    #endregion
  }
}
