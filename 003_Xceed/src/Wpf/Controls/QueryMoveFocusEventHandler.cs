/*
 * Public handler signature taking a sender and QueryMoveFocusEventArgs.
 */
using Xceed.Wpf.Controls;

namespace Xceed.Wpf.Controls
{
  public delegate void QueryMoveFocusEventHandler( object sender, QueryMoveFocusEventArgs e );
}
