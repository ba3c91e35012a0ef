using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Xceed.Utils.Wpf.Media3D
{
  internal static class Geometries
  {
    /// <summary>
    /// A frozen 1×1 square centred on the origin in the XY plane, facing +Z. Its texture
    /// coordinates put a 2D visual on it upright, with (0,0) at the top left.
    /// </summary>
    public static MeshGeometry3D Plane { get; } = CreatePlane();

    private static MeshGeometry3D CreatePlane()
    {
      var plane = new MeshGeometry3D
      {
        Positions = Point3DCollection.Parse( "-0.5,0.5,0 -0.5,-0.5,0 0.5,-0.5,0 0.5,0.5,0" ),
        TextureCoordinates = PointCollection.Parse( "0,0 0,1 1,1 1,0" ),
        TriangleIndices = Int32Collection.Parse( "0 1 2 0 2 3" )
      };

      plane.Freeze();
      return plane;
    }
  }
}
