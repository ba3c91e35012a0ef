/*
 * Internal date parts that share Year, Month and Day values with DateComponent, but Unknown is 4
 * here, not -1.
 */
namespace Xceed.Wpf.Controls
{
  internal enum InternalDateComponent
  {
    Year = 0,
    Month = 1,
    Day = 2,
    Separator = 3,
    Unknown = 4
  }
}
