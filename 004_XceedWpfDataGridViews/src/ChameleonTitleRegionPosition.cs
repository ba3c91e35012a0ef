namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// The side of the card on which the Chameleon theme places the title.
  /// </summary>
  public enum ChameleonTitleRegionPosition
  {
    Left,
    Right
  }
}
