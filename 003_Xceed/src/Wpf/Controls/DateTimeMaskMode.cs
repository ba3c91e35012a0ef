/*
 * Six mask modes; Custom is zero and so the default value.
 */
namespace Xceed.Wpf.Controls
{
  public enum DateTimeMaskMode
  {
    Custom = 0,
    ShortDate = 1,
    ShortDateAndShortTime = 2,
    ShortDateAndLongTime = 3,
    ShortTime = 4,
    LongTime = 5
  }
}
