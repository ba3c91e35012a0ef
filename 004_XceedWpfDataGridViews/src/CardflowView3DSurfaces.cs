using System;

namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// The card faces a surface configuration serves, as flags so a theme can combine them.
  /// </summary>
  [Flags]
  public enum CardflowView3DSurfaces
  {
    Left = 1,
    Right = 2,
    Center = 4,
    Back = 8
  }
}
