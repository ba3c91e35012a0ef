/*
 * Public date parts where Unknown is -1, so the enum's default is Year.
 */
namespace Xceed.Wpf.Controls
{
  public enum DateComponent
  {
    Unknown = -1,
    Year = 0,
    Month = 1,
    Day = 2
  }
}
