using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// One card of the Cardflow scene: the plane hosting the item container, the reflection under it,
  /// the transforms the host animates, and the start and target of the current scroll animation.
  /// </summary>
  internal sealed class Visual3DInfo : IDisposable
  {
    private readonly CardflowItemsHost m_host;

    /// <summary>
    /// The alpha of its colour makes the reflection translucent.
    /// </summary>
    private readonly DiffuseMaterial m_reflectionMaterial = new DiffuseMaterial { Color = Color.FromArgb( 0x60, 0xFF, 0xFF, 0xFF ) };

    public Visual3DInfo( CardflowItemsHost host, Viewport2DVisual3D visual3D, ModelVisual3D reflectionVisual3D )
    {
      m_host = host;
      this.Visual3D = visual3D;
      this.ReflectionVisual3D = reflectionVisual3D;

      // The reflection is the card's plane turned upside down. That turns its front face away from
      // the camera, so its material is the back material.
      reflectionVisual3D.Content = new GeometryModel3D
      {
        Geometry = Xceed.Utils.Wpf.Media3D.Geometries.Plane,
        BackMaterial = m_reflectionMaterial,
        Transform = new ScaleTransform3D( 1, -1, 1 )
      };
    }

    public Viewport2DVisual3D Visual3D { get; }

    public ModelVisual3D ReflectionVisual3D { get; }

    public AxisAngleRotation3D RotationX { get; } = new AxisAngleRotation3D();

    public AxisAngleRotation3D RotationY { get; } = new AxisAngleRotation3D();

    public AxisAngleRotation3D ReflectionRotationX { get; } = new AxisAngleRotation3D();

    public AxisAngleRotation3D FlipRotation { get; } = new AxisAngleRotation3D();

    public TranslateTransform3D Translation { get; } = new TranslateTransform3D();

    /// <summary>
    /// The item container drawn on the card; null leaves the empty surface.
    /// </summary>
    public UIElement Container
    {
      get
      {
        return ( UIElement )this.Visual3D.Visual;
      }
      set
      {
        this.Visual3D.Visual = value;
      }
    }

    public Point3D TranslationAnimStart { get; private set; }

    public Point3D TranslationAnimTarget { get; private set; }

    public double RotationXAnimStart { get; private set; }

    public double RotationXAnimTarget { get; private set; }

    public double RotationYAnimStart { get; private set; }

    public double RotationYAnimTarget { get; private set; }

    /// <summary>
    /// The next animation starts where the card stands now and ends at the given place and angles.
    /// </summary>
    public void InitializeAnimationParameters( Point3D target, double angleX, double angleY )
    {
      this.TranslationAnimStart = new Point3D( this.Translation.OffsetX, this.Translation.OffsetY, this.Translation.OffsetZ );
      this.TranslationAnimTarget = target;
      this.RotationXAnimStart = this.RotationX.Angle;
      this.RotationXAnimTarget = angleX;
      this.RotationYAnimStart = this.RotationY.Angle;
      this.RotationYAnimTarget = angleY;
    }

    /// <summary>
    /// Null shows no reflection.
    /// </summary>
    public void UpdateReflectionBrush( Brush brush )
    {
      m_reflectionMaterial.Brush = brush;
    }

    /// <summary>
    /// Takes the container's picture off the reflection, leaving the host's empty surface when
    /// asked and nothing otherwise.
    /// </summary>
    public void ClearReflection( bool showEmptySurface )
    {
      this.UpdateReflectionBrush( showEmptySurface ? m_host.EmptySurfaceBitmapCacheBrush : null );
    }

    /// <summary>
    /// Lets the container go, so another card can host it.
    /// </summary>
    public void Dispose()
    {
      this.Container = null;
      this.ClearReflection( false );
    }
  }
}
