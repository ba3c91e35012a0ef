using System.ComponentModel;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// Lets a MaskedTextBox complete the field holding StartPosition when a typed separator does
  /// not fit there. AutoCompleteText is written from AutoCompleteStartPosition unless Cancel is
  /// set.
  /// </summary>
  public class AutoCompletingMaskEventArgs : CancelEventArgs
  {
    public AutoCompletingMaskEventArgs( MaskedTextProvider maskedTextProvider, int startPosition )
    {
      m_maskedTextProvider = maskedTextProvider;
      m_startPosition = startPosition;
      m_autoCompleteStartPosition = startPosition;
    }

    public MaskedTextProvider MaskedTextProvider
    {
      get
      {
        return m_maskedTextProvider;
      }
    }

    public int StartPosition
    {
      get
      {
        return m_startPosition;
      }
    }

    public int AutoCompleteStartPosition
    {
      get
      {
        return m_autoCompleteStartPosition;
      }
      set
      {
        m_autoCompleteStartPosition = value;
      }
    }

    public string AutoCompleteText
    {
      get
      {
        return m_autoCompleteText;
      }
      set
      {
        m_autoCompleteText = value;
      }
    }

    private MaskedTextProvider m_maskedTextProvider;
    private int m_startPosition;
    private int m_autoCompleteStartPosition;
    private string m_autoCompleteText;
  }
}
