using System.Windows;
using System.Windows.Input;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// Asks the ancestors of an AutoSelectTextBox whether focus may leave it. A handler clears
  /// CanMoveFocus to keep the focus where it is.
  /// </summary>
  public class QueryMoveFocusEventArgs : RoutedEventArgs
  {
    internal QueryMoveFocusEventArgs( FocusNavigationDirection direction, bool reachedMaxLength )
      : base( AutoSelectTextBox.QueryMoveFocusEvent )
    {
      m_navigationDirection = direction;
      m_reachedMaxLength = reachedMaxLength;
    }

    public FocusNavigationDirection FocusNavigationDirection
    {
      get
      {
        return m_navigationDirection;
      }
    }

    /// <summary>
    /// True when the query comes from the text box being filled, false when it comes from the
    /// caret being moved past its first or last character.
    /// </summary>
    public bool ReachedMaxLength
    {
      get
      {
        return m_reachedMaxLength;
      }
    }

    public bool CanMoveFocus
    {
      get
      {
        return m_canMoveFocus;
      }
      set
      {
        m_canMoveFocus = value;
      }
    }

    private FocusNavigationDirection m_navigationDirection;
    private bool m_reachedMaxLength;
    private bool m_canMoveFocus = true;
  }
}
