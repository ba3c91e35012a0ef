/*
 * Three insert-key modes; Default is zero, the value of unset fields.
 */
namespace Xceed.Wpf.Controls
{
  public enum InsertKeyMode
  {
    Default = 0,
    Insert = 1,
    Overwrite = 2
  }
}
