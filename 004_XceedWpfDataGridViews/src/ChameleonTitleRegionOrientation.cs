namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// The way the Chameleon theme's side title reads: from bottom to top, or from top to bottom.
  /// </summary>
  public enum ChameleonTitleRegionOrientation
  {
    Upward,
    Downward
  }
}
