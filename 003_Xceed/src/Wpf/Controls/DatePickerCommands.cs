/*
 * Declares the shared routed commands for the date pickers: one group (Select…, Change…Selected…,
 * SelectToday) steps or sets the selected date by year, month, week or day, and another (Display…,
 * ChangeDisplayed…, DisplayToday) moves the displayed year or month. Each command is a
 * RoutedCommand created with no input gestures. It acts only where an element on its route
 * registers a CommandBinding for it, and any keys or buttons that raise it must be attached where
 * it is used.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Controls
{
  public static class DatePickerCommands
  {
    #region MaskedDatePicker Commands

    /// <summary>
    /// The first argument becomes the command's Name, prefixed here with "DatePickerCommands.", and
    /// the owner type is DatePickerCommands; because no gestures are passed, key bindings have to
    /// be added by whoever uses the command.
    /// </summary>
    public static readonly RoutedCommand SelectNextYear
      = new RoutedCommand( "DatePickerCommands.SelectNextYear", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand SelectNextMonth
      = new RoutedCommand( "DatePickerCommands.SelectNextMonth", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand SelectNextDay
      = new RoutedCommand( "DatePickerCommands.SelectNextDay", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand SelectPreviousYear
      = new RoutedCommand( "DatePickerCommands.SelectPreviousYear", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand SelectPreviousMonth
      = new RoutedCommand( "DatePickerCommands.SelectPreviousMonth", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand SelectPreviousDay
      = new RoutedCommand( "DatePickerCommands.SelectPreviousDay", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand ChangeSelectedYear
      = new RoutedCommand( "DatePickerCommands.ChangeSelectedYear", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand ChangeSelectedMonth
      = new RoutedCommand( "DatePickerCommands.ChangeSelectedMonth", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand ChangeSelectedDay
      = new RoutedCommand( "DatePickerCommands.ChangeSelectedDay", typeof( DatePickerCommands ) );

    /// <summary>
    /// The week commands use the same owner type and the same name prefix as the year, month and
    /// day commands, so matching on Name treats them as one family.
    /// </summary>
    public static readonly RoutedCommand SelectNextWeek
      = new RoutedCommand( "DatePickerCommands.SelectNextWeek", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand SelectPreviousWeek
      = new RoutedCommand( "DatePickerCommands.SelectPreviousWeek", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand ChangeSelectedWeek
      = new RoutedCommand( "DatePickerCommands.ChangeSelectedWeek", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand SelectToday
      = new RoutedCommand( "DatePickerCommands.SelectToday", typeof( DatePickerCommands ) );
    #endregion

    #region CalendarDatePicker Commands

    /// <summary>
    /// These names carry the prefix "CalendarDatePickerCommands." although the owner type is still
    /// DatePickerCommands, so a lookup by Name must use this prefix, while a lookup by owner type
    /// finds both groups.
    /// </summary>
    public static readonly RoutedCommand DisplayNextYear
      = new RoutedCommand( "CalendarDatePickerCommands.DisplayNextYear", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand DisplayNextMonth
      = new RoutedCommand( "CalendarDatePickerCommands.DisplayNextMonth", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand DisplayPreviousYear
      = new RoutedCommand( "CalendarDatePickerCommands.DisplayPreviousYear", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand DisplayPreviousMonth
      = new RoutedCommand( "CalendarDatePickerCommands.DisplayPreviousMonth", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand ChangeDisplayedYear
      = new RoutedCommand( "CalendarDatePickerCommands.ChangeDisplayedYear", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand ChangeDisplayedMonth
      = new RoutedCommand( "CalendarDatePickerCommands.ChangeDisplayedMonth", typeof( DatePickerCommands ) );
    public static readonly RoutedCommand DisplayToday
      = new RoutedCommand( "CalendarDatePickerCommands.DisplayToday", typeof( DatePickerCommands ) );

    #endregion
  }
}
