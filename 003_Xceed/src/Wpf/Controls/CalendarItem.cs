using System;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// One cell of the DatePicker's drop-down calendar. Padding cells hold days of the previous or
  /// next month that fill the first and last weeks.
  /// </summary>
  public class CalendarItem
  {
    public CalendarItem( DateTime date, bool isPadding )
    {
      m_date = date;
      m_isPadding = isPadding;
    }

    public DateTime Date
    {
      get
      {
        return m_date;
      }
    }

    public bool IsPadding
    {
      get
      {
        return m_isPadding;
      }
    }

    private DateTime m_date;
    private bool m_isPadding;
  }
}
