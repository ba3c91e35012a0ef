/*
 * Changes ComboBox input so that, while the box itself has focus, the arrow keys move keyboard
 * focus to a neighbouring element instead of changing the selected item. While the drop-down is
 * closed, the mouse wheel is passed on to the visual parent in the same way.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Controls
{
  public class NavigableComboBox : ComboBox
  {
    #region Constructor

    static NavigableComboBox()
    {
      DefaultStyleKeyProperty.OverrideMetadata( typeof( NavigableComboBox ), new System.Windows.FrameworkPropertyMetadata( typeof( NavigableComboBox ) ) );

      // Gives automation clients a default id and name for every instance.
      AutomationProperties.AutomationIdProperty.OverrideMetadata( typeof( NavigableComboBox ), new System.Windows.UIPropertyMetadata( "NavigableComboBox" ) );
      AutomationProperties.NameProperty.OverrideMetadata( typeof( NavigableComboBox ), new System.Windows.UIPropertyMetadata( "NavigableComboBox" ) );
    }

    #endregion

    #region Overrides

    protected override void OnPreviewKeyDown( KeyEventArgs e )
    {
      // Only keys whose source is the box itself are redirected; keys from items in the open
      // drop-down keep their normal behaviour.
      if( ( ( e.Key == Key.Left )
      || ( e.Key == Key.Up )
      || ( e.Key == Key.Right )
      || ( e.Key == Key.Down ) )
      && ( e.OriginalSource == this ) )
      {
        e.Handled = true;
        // Left is the default, so Key.Left needs no case of its own.
        FocusNavigationDirection direction = FocusNavigationDirection.Left;

        switch( e.Key )
        {
          case Key.Up:
            direction = FocusNavigationDirection.Up;
            break;

          case Key.Down:
            direction = FocusNavigationDirection.Down;
            break;

          case Key.Right:
            direction = FocusNavigationDirection.Right;
            break;
        }
        MoveFocus( new TraversalRequest( direction ) );
        return;
      }

      base.OnPreviewKeyDown( e );
    }

    protected override void OnPreviewMouseWheel( MouseWheelEventArgs e )
    {
      base.OnPreviewMouseWheel( e );

      // With the drop-down closed, the wheel event is marked handled here, and a fresh MouseWheel
      // event is raised on the visual parent so that handlers above the box still receive it.
      if( this.IsKeyboardFocusWithin && !this.IsDropDownOpen )
      {
        e.Handled = true;

        MouseWheelEventArgs wheelArgs = new MouseWheelEventArgs( e.MouseDevice, e.Timestamp, e.Delta );
        wheelArgs.RoutedEvent = Mouse.MouseWheelEvent;

        if( this.VisualParent is UIElement )
          ( ( UIElement )this.VisualParent ).RaiseEvent( wheelArgs );
      }
    }
    #endregion
  }
}
