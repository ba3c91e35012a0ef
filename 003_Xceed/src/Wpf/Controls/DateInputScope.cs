/*
 * Holds a date as three editable strings (Year, Month, Day) and a nullable DateOutput, and keeps
 * the two forms in step in both directions. Setting DateOutput rewrites the strings as zero-padded
 * text. The strings are parsed back into DateOutput only when keyboard focus leaves the
 * decorator's subtree or an unhandled Enter reaches it. Input that does not form a valid date
 * leaves DateOutput at its previous value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Input;

namespace Xceed.Wpf.Controls
{
  public class DateInputScope : Decorator
  {
    public static readonly DependencyProperty YearProperty = DependencyProperty.Register("Year", typeof( string ), typeof( DateInputScope ), new UIPropertyMetadata(string.Empty));
    public static readonly DependencyProperty MonthProperty = DependencyProperty.Register("Month", typeof( string ), typeof( DateInputScope ), new UIPropertyMetadata(string.Empty));
    public static readonly DependencyProperty DayProperty = DependencyProperty.Register("Day", typeof( string ), typeof( DateInputScope ), new UIPropertyMetadata(string.Empty));

    /// <summary>
    /// The change callback runs only when the stored value actually changes. A commit that produces
    /// the same date therefore leaves the strings exactly as they were typed.
    /// </summary>
    public static readonly DependencyProperty DateOutputProperty = DependencyProperty.Register( "DateOutput", typeof( DateTime? ), typeof( DateInputScope ),
                                                           new UIPropertyMetadata(null, DateOutputChanged) );

    public String Year
    {
      get
      {
        return ( string )GetValue( DateInputScope.YearProperty );
      }
      set
      {
        SetValue( DateInputScope.YearProperty, value );
      }
    }

    public String Month
    {
      get
      {
        return ( string )GetValue( DateInputScope.MonthProperty );
      }
      set
      {
        SetValue( DateInputScope.MonthProperty, value );
      }
    }

    public String Day
    {
      get
      {
        return ( string )GetValue( DateInputScope.DayProperty );
      }
      set
      {
        SetValue( DateInputScope.DayProperty, value );
      }
    }

    public DateTime? DateOutput
    {
      get
      {
        return ( DateTime? )GetValue( DateInputScope.DateOutputProperty );
      }

      set
      {
        SetValue( DateInputScope.DateOutputProperty, value );
      }
    }

    /// <summary>
    /// Pushes DateOutput back into the strings. For example, 5 March 2024 gives Year "2024", Month
    /// "03" and Day "05", and null clears all three. After a commit this normalizes what was typed,
    /// so Month "3" comes back as "03".
    /// </summary>
    private static void DateOutputChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      DateInputScope scope = ( DateInputScope )sender;

      if( !scope.DateOutput.HasValue )
      {
        scope.Year = string.Empty;
        scope.Month = string.Empty;
        scope.Day = string.Empty;
      }
      else
      {
        scope.Year = string.Format("{0:D4}", scope.DateOutput.Value.Year);
        scope.Month = string.Format("{0:D2}", scope.DateOutput.Value.Month);
        scope.Day = string.Format("{0:D2}", scope.DateOutput.Value.Day);
      }
    }

    protected override void OnIsKeyboardFocusWithinChanged( DependencyPropertyChangedEventArgs e )
    {
      base.OnIsKeyboardFocusWithinChanged( e );
      // Commits only when focus leaves the whole subtree, not when it moves between the child
      // fields.
      if( !( bool )e.NewValue )
        UpdateDateOuput();
    }

    protected override void OnKeyDown( KeyEventArgs e )
    {
      base.OnKeyDown( e );
      // Enter commits only if no element in the subtree has already handled the key.
      if( !e.Handled && e.Key == Key.Enter )
        UpdateDateOuput();
    }

    /// <summary>
    /// Clears DateOutput when all three strings are empty. Otherwise it parses each string, and any
    /// text that is not an integer becomes 0.
    /// </summary>
    private void UpdateDateOuput()
    {
      if( string.IsNullOrEmpty( this.Year ) &&
          string.IsNullOrEmpty( this.Month ) &&
          string.IsNullOrEmpty( this.Day ) )
      {
        this.DateOutput = null;
      }
      else
      {
        int year;
        int.TryParse( this.Year, out year );

        int month;
        int.TryParse( this.Month, out month );

        int day;
        int.TryParse( this.Day, out day );

        // A year below 100 is expanded by the current calendar's ToFourDigitYear. The DateTime
        // constructor throws for an impossible date, such as month 0 or 31 February, and the empty
        // catch then keeps the earlier DateOutput.
        try
        {
          int y;
          y = CultureInfo.CurrentCulture.Calendar.ToFourDigitYear( year );

          DateTime result = new DateTime(y, month, day);
          this.DateOutput = result;
        }
        catch
        {
        }
      }
    }
  }
}
