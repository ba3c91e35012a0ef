using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// TextBox that can select its whole text when it gets the focus and, with AutoMoveFocus, hands
  /// the focus on when typing fills it up to MaxLength or when an arrow key leaves its text. Before
  /// moving, it raises QueryMoveFocus so that an ancestor can keep the focus in place.
  /// </summary>
  public class AutoSelectTextBox : TextBox
  {
    public static readonly RoutedEvent QueryMoveFocusEvent = EventManager.RegisterRoutedEvent( "QueryMoveFocus",
      RoutingStrategy.Bubble, typeof( QueryMoveFocusEventHandler ), typeof( AutoSelectTextBox ) );

    public static readonly DependencyProperty AutoSelectBehaviorProperty = DependencyProperty.Register( "AutoSelectBehavior",
      typeof( AutoSelectBehavior ), typeof( AutoSelectTextBox ), new UIPropertyMetadata( AutoSelectBehavior.Never ) );

    public static readonly DependencyProperty AutoMoveFocusProperty = DependencyProperty.Register( "AutoMoveFocus",
      typeof( bool ), typeof( AutoSelectTextBox ), new UIPropertyMetadata( false ) );

    public AutoSelectBehavior AutoSelectBehavior
    {
      get
      {
        return ( AutoSelectBehavior )GetValue( AutoSelectBehaviorProperty );
      }
      set
      {
        SetValue( AutoSelectBehaviorProperty, value );
      }
    }

    public bool AutoMoveFocus
    {
      get
      {
        return ( bool )GetValue( AutoMoveFocusProperty );
      }
      set
      {
        SetValue( AutoMoveFocusProperty, value );
      }
    }

    protected override void OnGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
    {
      base.OnGotKeyboardFocus( e );

      if( this.AutoSelectBehavior == AutoSelectBehavior.OnFocus )
        this.SelectAll();
    }

    /// <summary>
    /// A click that brings the focus only focuses, so it does not collapse the selection made on
    /// focus.
    /// </summary>
    protected override void OnPreviewMouseLeftButtonDown( MouseButtonEventArgs e )
    {
      base.OnPreviewMouseLeftButtonDown( e );

      if( ( this.AutoSelectBehavior == AutoSelectBehavior.OnFocus ) && !this.IsKeyboardFocusWithin )
      {
        e.Handled = true;
        this.Focus();
      }
    }

    /// <summary>
    /// Left and Up leave from the first position, Right and Down from the last one.
    /// </summary>
    protected override void OnPreviewKeyDown( KeyEventArgs e )
    {
      if( this.AutoMoveFocus && !e.Handled && ( this.SelectionLength == 0 ) )
      {
        if( ( ( e.Key == Key.Left ) || ( e.Key == Key.Up ) ) && ( this.CaretIndex == 0 ) )
          e.Handled = this.TryMoveFocus( ( e.Key == Key.Left ) ? FocusNavigationDirection.Left : FocusNavigationDirection.Up, false );
        else if( ( ( e.Key == Key.Right ) || ( e.Key == Key.Down ) ) && ( this.CaretIndex == this.Text.Length ) )
          e.Handled = this.TryMoveFocus( ( e.Key == Key.Right ) ? FocusNavigationDirection.Right : FocusNavigationDirection.Down, false );
      }

      base.OnPreviewKeyDown( e );
    }

    protected override void OnTextChanged( TextChangedEventArgs e )
    {
      base.OnTextChanged( e );

      // Only typing that leaves the caret at the end of a full box moves on.
      if( this.AutoMoveFocus && this.IsKeyboardFocused && ( this.MaxLength > 0 )
        && ( this.Text.Length >= this.MaxLength ) && ( this.CaretIndex == this.Text.Length ) )
        this.TryMoveFocus( FocusNavigationDirection.Right, true );
    }

    private bool TryMoveFocus( FocusNavigationDirection direction, bool reachedMaxLength )
    {
      QueryMoveFocusEventArgs e = new QueryMoveFocusEventArgs( direction, reachedMaxLength );
      this.RaiseEvent( e );

      return e.CanMoveFocus && this.MoveFocus( new TraversalRequest( direction ) );
    }
  }
}
