/*
 * Two auto-select options; Never is zero, so unset values mean Never.
 */
namespace Xceed.Wpf.Controls
{
  public enum AutoSelectBehavior
  {
    Never = 0,
    OnFocus = 1
  }
}
