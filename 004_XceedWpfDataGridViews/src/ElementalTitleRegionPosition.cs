namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// Where the Elemental themes place a card's title: above or below its image.
  /// </summary>
  public enum ElementalTitleRegionPosition
  {
    Top,
    Bottom
  }
}
