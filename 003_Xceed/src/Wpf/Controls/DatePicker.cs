/*
 * A WPF control that holds a nullable SelectedDate and offers routed commands to set it or step it
 * by day, week, month or year. Steps wrap between year 1 and year 9999 and clamp the day when the
 * target month is shorter. When UseCalendarDisplay is on, it also builds a one-month grid of
 * CalendarItem objects in a collection view, and that view's current item and SelectedDate drive
 * each other; m_inhibitSelectedItemChange stops the feedback while the code itself moves the
 * current item. It finds the DateTimeTextBox named PART_DatePickerFocusRoot in the template, on
 * OnApplyTemplate or Loaded, and sends keyboard focus to it. It mirrors that text box's three
 * error flags as read-only properties until Unloaded detaches them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Calendar = System.Globalization.Calendar;

namespace Xceed.Wpf.Controls
{
	/// <summary>
	/// Tells style tools that a Style assigned to CalendarItemContainerStyle targets ComboBoxItem
	/// containers.
	/// </summary>
	[StyleTypedProperty( Property = "CalendarItemContainerStyle", StyleTargetType = typeof( ComboBoxItem ) )]
	public class DatePicker : Control
	{
		#region Members

		/// <summary>
		/// The view wraps an ObservableCollection that RefreshCalendar and
		/// UseCalendarDisplayChanged clear and refill through SourceCollection. Its CurrentItem is
		/// the selected grid cell.
		/// </summary>
		private ListCollectionView m_calendarItems = new ListCollectionView( new ObservableCollection<CalendarItem>() );
		/// <summary>
		/// Set to true while RefreshCalendar or ChangeSelectedItem moves the view's current item,
		/// so CalendarDatePicker_PropertyChanged does not write that move back into SelectedDate.
		/// </summary>
		private bool m_inhibitSelectedItemChange = false;
		/// <summary>
		/// The template text box whose error flags are mirrored. It is null when no handlers are
		/// attached, and Add/RemoveDateTimeTextBoxHandlers rely on that to decide whether there is
		/// anything to do.
		/// </summary>
		private DateTimeTextBox m_storedDateTimeTextBox = null;

		#endregion Members

		#region DependencyProperties

		#region DateTimeMaskMode Property

		public DateTimeMaskMode DateTimeMaskMode
		{
			get
			{
				return ( DateTimeMaskMode )GetValue( DateTimeMaskModeProperty );
			}
			set
			{
				SetValue( DateTimeMaskModeProperty, value );
			}
		}

		public static readonly DependencyProperty DateTimeMaskModeProperty =
			DependencyProperty.Register(
				"DateTimeMaskMode",
				typeof( DateTimeMaskMode ),
				typeof( DatePicker ),
				new UIPropertyMetadata( DateTimeMaskMode.ShortDate ) );

		#endregion DateTimeMaskMode Property

		#region FormatProvider Property

		public IFormatProvider FormatProvider
		{
			get
			{
				return ( IFormatProvider )GetValue( FormatProviderProperty );
			}
			set
			{
				SetValue( FormatProviderProperty, value );
			}
		}

		public static readonly DependencyProperty FormatProviderProperty =
			DependencyProperty.Register(
				"FormatProvider",
				typeof( IFormatProvider ),
				typeof( DatePicker ),
				new UIPropertyMetadata( null ) );

		#endregion FormatProvider Property

		#region CustomFormatSpecifier Property

		public string CustomFormatSpecifier
		{
			get
			{
				return ( string )GetValue( CustomFormatSpecifierProperty );
			}
			set
			{
				SetValue( CustomFormatSpecifierProperty, value );
			}
		}

		public static readonly DependencyProperty CustomFormatSpecifierProperty =
			DependencyProperty.Register(
				"CustomFormatSpecifier",
				typeof( string ),
				typeof( DatePicker ),
				new UIPropertyMetadata( null ) );

		#endregion CustomFormatSpecifier Property

		#region HasValidationError Property

		public bool HasValidationError
		{
			get
			{
				return ( bool )GetValue( HasValidationErrorProperty );
			}
		}

		private static readonly DependencyPropertyKey HasValidationErrorPropertyKey =
			DependencyProperty.RegisterReadOnly(
				"HasValidationError",
				typeof( bool ),
				typeof( DatePicker ),
				new UIPropertyMetadata( false ) );
		public static readonly DependencyProperty HasValidationErrorProperty = HasValidationErrorPropertyKey.DependencyProperty;

		/// <summary>
		/// Internal setter, because the public property is read-only and only the key can change
		/// it.
		/// </summary>
		internal void SetHasValidationError( bool value )
		{
			SetValue( HasValidationErrorPropertyKey, value );
		}

		/// <summary>
		/// The sender is the stored DateTimeTextBox these handlers were attached to, so the cast
		/// matches. The same holds for the two sibling handlers below.
		/// </summary>
		private void DateTimeTextBox_HasValidationErrorChanged( object sender, EventArgs e )
		{
			DateTimeTextBox dateTimeTextBox = sender as DateTimeTextBox;
			SetHasValidationError( dateTimeTextBox.HasValidationError );
		}

		#endregion HasValidationError Property

		#region HasParsingError Property

		public bool HasParsingError
		{
			get
			{
				return ( bool )GetValue( HasParsingErrorProperty );
			}
		}

		private static readonly DependencyPropertyKey HasParsingErrorPropertyKey =
		DependencyProperty.RegisterReadOnly(
			"HasParsingError",
			typeof( bool ),
			typeof( DatePicker ),
			new UIPropertyMetadata( false ) );
		public static readonly DependencyProperty HasParsingErrorProperty = HasParsingErrorPropertyKey.DependencyProperty;

		internal void SetHasParsingError( bool value )
		{
			SetValue( HasParsingErrorPropertyKey, value );
		}

		private void DateTimeTextBox_HasParsingErrorChanged( object sender, EventArgs e )
		{
			DateTimeTextBox dateTimeTextBox = sender as DateTimeTextBox;
			SetHasParsingError( dateTimeTextBox.HasParsingError );
		}

		#endregion HasParsingError Property

		#region IsValueOutOfRange Property

		public bool IsValueOutOfRange
		{
			get
			{
				return ( bool )GetValue( IsValueOutOfRangeProperty );
			}
		}

		private static readonly DependencyPropertyKey IsValueOutOfRangePropertyKey =
			DependencyProperty.RegisterReadOnly(
				"IsValueOutOfRange",
				typeof( bool ),
				typeof( DatePicker ),
				new UIPropertyMetadata( false ) );
		public static readonly DependencyProperty IsValueOutOfRangeProperty = IsValueOutOfRangePropertyKey.DependencyProperty;

		internal void SetIsValueOutOfRange( bool value )
		{
			SetValue( IsValueOutOfRangePropertyKey, value );
		}

		private void DateTimeTextBox_IsValueOutOfRangeChanged( object sender, EventArgs e )
		{
			DateTimeTextBox dateTimeTextBox = sender as DateTimeTextBox;
			SetIsValueOutOfRange( dateTimeTextBox.IsValueOutOfRange );
		}

		#endregion IsValueOutOfRange Property

		#region SelectedDate Property

		public DateTime? SelectedDate
		{
			get
			{
				return ( DateTime? )GetValue( SelectedDateProperty );
			}
			set
			{
				SetValue( SelectedDateProperty, value );
			}
		}

		/// <summary>
		/// The default DateTime.Now.Date is evaluated once, when the static field initializes, so
		/// every instance created later in the process defaults to that same day.
		/// </summary>
		public static readonly DependencyProperty SelectedDateProperty =
			DependencyProperty.Register(
				"SelectedDate",
				typeof( DateTime? ),
				typeof( DatePicker ),
				new PropertyMetadata( DateTime.Now.Date, OnDateChanged ) );

		/// <summary>
		/// The getter returns null when SelectedDate is null. The setter rebuilds the date with the
		/// new year and keeps month and day, starting from January 1 of year 1 when nothing is
		/// selected.
		/// </summary>
		private int? SelectedYear
		{
			get
			{
				DateTime? selectedDate = this.SelectedDate;
				return ( selectedDate == null ) ? ( int? )null : selectedDate.Value.Year;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException( "SelectedYear",
					"A null year can be provided by setting the SelectedDate property to null (Nothing in Visual Basic)." );

				// Example: SelectedDate null and value 2024 gives dt = 0001-01-01, then
				// SelectedDate becomes 2024-01-01.
				DateTime? dt = this.SelectedDate;
				if( dt == null )
					dt = System.DateTime.MinValue.Date;

				// An impossible combination, such as moving February 29 2024 to year 2023, throws
				// inside the DateTime constructor and is swallowed, so SelectedDate keeps its old
				// value. The month and day setters below behave the same way.
				try
				{
					this.SelectedDate = new DateTime(
						value.Value, dt.Value.Month, dt.Value.Day );
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Same pattern as SelectedYear, but replaces the month. Example: 2023-01-31 with month 2
		/// throws and leaves the date unchanged, which is why callers clamp with
		/// SetSelectedYearMonth instead.
		/// </summary>
		private int? SelectedMonth
		{
			get
			{
				DateTime? selectedDate = this.SelectedDate;
				return ( selectedDate == null ) ? ( int? )null : selectedDate.Value.Month;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException( "SelectedMonth",
					"A null month can be provided by setting the SelectedDate property to null (Nothing in Visual Basic)." );

				DateTime? dt = this.SelectedDate;
				if( dt == null )
					dt = System.DateTime.MinValue.Date;

				try
				{
					this.SelectedDate = new DateTime(
						dt.Value.Year, value.Value, dt.Value.Day );
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Same pattern, replacing the day. A day of 0 or one past the end of the month leaves
		/// SelectedDate unchanged.
		/// </summary>
		private int? SelectedDay
		{
			get
			{
				DateTime? selectedDate = this.SelectedDate;
				return ( selectedDate == null ) ? ( int? )null : selectedDate.Value.Day;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException( "SelectedDay",
					"A null day can be provided by setting the SelectedDate property to null (Nothing in Visual Basic)." );

				DateTime? dt = this.SelectedDate;
				if( dt == null )
					dt = System.DateTime.MinValue.Date;

				try
				{
					this.SelectedDate = new DateTime(
						dt.Value.Year, dt.Value.Month, value.Value );
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Rotates the culture's day names so the list starts on the culture's first day of the
		/// week. It reads CurrentCulture on each access and returns a new array.
		/// </summary>
		public IEnumerable<string> DayNames
		{
			get
			{
				DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
				int dayNamesLength = format.DayNames.Length;
				int firstDayOfWeek = ( int )format.FirstDayOfWeek;
				string[] originalNames = format.DayNames;
				string[] shiftedNames = new string[ dayNamesLength ];

				// Example: FirstDayOfWeek Monday (1) gives index 0 = DayNames[1] (Monday) and
				// index 6 = DayNames[(1+6)%7] = DayNames[0] (Sunday).
				for( int i = 0; i < dayNamesLength; i++ )
					shiftedNames[ i ] = originalNames[ ( firstDayOfWeek + i ) % dayNamesLength ];

				return shiftedNames;
			}
		}
		/// <summary>
		/// Same rotation as DayNames, applied to the shortest names.
		/// </summary>
		public IEnumerable<string> ShortestDayNames
		{
			get
			{
				DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
				int dayNamesLength = format.ShortestDayNames.Length;
				int firstDayOfWeek = ( int )format.FirstDayOfWeek;
				string[] originalNames = format.ShortestDayNames;
				string[] shiftedNames = new string[ dayNamesLength ];

				for( int i = 0; i < dayNamesLength; i++ )
					shiftedNames[ i ] = originalNames[ ( firstDayOfWeek + i ) % dayNamesLength ];

				return shiftedNames;
			}
		}
		/// <summary>
		/// Plain CLR property computed on every read. Nothing here raises a change notification for
		/// it when SelectedDate or the day changes.
		/// </summary>
		public bool IsSelectedDateToday
		{
			get
			{
				return ( this.SelectedDate != null && this.SelectedDate.Value.Date == DateTime.Now.Date );
			}
		}

		#endregion SelectedDate Property

		#region TodayContent

		/// <summary>
		/// Identifies the TodayContent dependency property.
		/// </summary>
		public static readonly DependencyProperty TodayContentProperty =
		  DependencyProperty.Register(
			"TodayContent",
			typeof( object ),
			typeof( DatePicker ),
			new FrameworkPropertyMetadata( "Today" ) );

		public object TodayContent
		{
			get
			{
				return GetValue( TodayContentProperty );
			}
			set
			{
				SetValue( TodayContentProperty, value );
			}
		}

		#endregion TodayContent

		#region DisplayedMonth Property

		/// <summary>
		/// Month shown in the calendar grid, starting at 1. Setting it updates DisplayedMonthName
		/// through DisplayedMonthChanged, but it does not rebuild the grid; the display commands
		/// call RefreshCalendar afterwards.
		/// </summary>
		public int DisplayedMonth
		{
			get
			{
				return ( int )GetValue( DisplayedMonthProperty );
			}
			set
			{
				SetValue( DisplayedMonthProperty, value );
			}
		}

		/// <summary>
		/// The default is 1, which is also what the constructor uses to set the initial month name.
		/// </summary>
		public static readonly DependencyProperty DisplayedMonthProperty =
			DependencyProperty.Register(
				"DisplayedMonth",
				typeof( int ),
				typeof( DatePicker ),
				new PropertyMetadata( DateTime.MinValue.Month, DisplayedMonthChanged ) );

		#endregion DisplayedMonth Property

		#region DisplayedMonthName Property

		/// <summary>
		/// Read-only text set only by DisplayedMonthChanged from the current culture's month names.
		/// </summary>
		public string DisplayedMonthName
		{
			get
			{
				return ( string )GetValue( DisplayedMonthNameProperty );
			}
		}

		private static readonly DependencyPropertyKey DisplayedMonthNamePropertyKey =
			DependencyProperty.RegisterReadOnly( "DisplayedMonthName", typeof( string ),
			typeof( DatePicker ), new PropertyMetadata() );

		public static readonly DependencyProperty DisplayedMonthNameProperty =
			DisplayedMonthNamePropertyKey.DependencyProperty;

		#endregion DisplayedMonthName Property

		#region DisplayedYear Property

		/// <summary>
		/// Year shown in the grid. It has no change callback, so a new value only takes effect at
		/// the next RefreshCalendar.
		/// </summary>
		public int DisplayedYear
		{
			get
			{
				return ( int )GetValue( DisplayedYearProperty );
			}
			set
			{
				SetValue( DisplayedYearProperty, value );
			}
		}

		/// <summary>
		/// The default is year 1, so the grid starts in January of year 1 until a display command
		/// or SynchronizeCalendar moves it.
		/// </summary>
		public static readonly DependencyProperty DisplayedYearProperty =
			DependencyProperty.Register(
				"DisplayedYear",
				typeof( int ),
				typeof( DatePicker ),
				new PropertyMetadata( DateTime.MinValue.Year ) );

		#endregion DisplayedYear Property

		#region CalendarItemTemplate Property

		public DataTemplate CalendarItemTemplate
		{
			get
			{
				return ( DataTemplate )GetValue( CalendarItemTemplateProperty );
			}
			set
			{
				SetValue( CalendarItemTemplateProperty, value );
			}
		}

		public static readonly DependencyProperty CalendarItemTemplateProperty =
			DependencyProperty.Register(
				"CalendarItemTemplate",
				typeof( DataTemplate ),
				typeof( DatePicker ),
				new PropertyMetadata( new PropertyChangedCallback( CalendarItemTemplate_Changed ) ) );

		#endregion CalendarItemTemplate Property

		#region CalendarItemTemplateSelector Property

		public DataTemplateSelector CalendarItemTemplateSelector
		{
			get
			{
				return ( DataTemplateSelector )GetValue( CalendarItemTemplateSelectorProperty );
			}
			set
			{
				SetValue( CalendarItemTemplateSelectorProperty, value );
			}
		}

		public static readonly DependencyProperty CalendarItemTemplateSelectorProperty =
			DependencyProperty.Register(
				"CalendarItemTemplateSelector",
				typeof( DataTemplateSelector ),
				typeof( DatePicker ),
				new PropertyMetadata( new PropertyChangedCallback( CalendarItemTemplateSelector_Changed ) ) );

		#endregion CalendarItemTemplateSelector Property

		#region CalendarItemContainerStyle Property

		public Style CalendarItemContainerStyle
		{
			get
			{
				return ( Style )GetValue( CalendarItemContainerStyleProperty );
			}
			set
			{
				SetValue( CalendarItemContainerStyleProperty, value );
			}
		}

		public static readonly DependencyProperty CalendarItemContainerStyleProperty =
			DependencyProperty.Register(
				"CalendarItemContainerStyle",
				typeof( Style ),
				typeof( DatePicker ),
				new PropertyMetadata( new PropertyChangedCallback( CalendarItemContainerStyle_Changed ) ) );

		#endregion CalendarItemContainerStyle Property

		#region CalendarItemContainerStyleSelector Property

		public StyleSelector CalendarItemContainerStyleSelector
		{
			get
			{
				return ( StyleSelector )GetValue( CalendarItemContainerStyleSelectorProperty );
			}
			set
			{
				SetValue( CalendarItemContainerStyleSelectorProperty, value );
			}
		}

		public static readonly DependencyProperty CalendarItemContainerStyleSelectorProperty =
			DependencyProperty.Register(
				"CalendarItemContainerStyleSelector",
				typeof( StyleSelector ),
				typeof( DatePicker ),
				new PropertyMetadata( new PropertyChangedCallback( CalendarItemContainerStyleSelector_Changed ) ) );

		#endregion CalendarItemContainerStyleSelector Property

		#region CalendarUsePadding Property

		/// <summary>
		/// When false, the grid holds only the days of the displayed month. When true, days from
		/// the adjacent months fill the first and last week rows.
		/// </summary>
		internal bool CalendarUsePadding
		{
			get
			{
				return ( bool )GetValue( CalendarUsePaddingProperty );
			}
			set
			{
				SetValue( CalendarUsePaddingProperty, value );
			}
		}

		internal static readonly DependencyProperty CalendarUsePaddingProperty =
			DependencyProperty.Register(
				"CalendarUsePadding",
				typeof( bool ),
				typeof( DatePicker ),
				new PropertyMetadata( false ) );

		#endregion CalendarUsePadding Property

		#region CalendarItems (readonly)

		/// <summary>
		/// Exposed as a CollectionView, but its source is always the
		/// ObservableCollection&lt;CalendarItem&gt; created with the field, which the casts
		/// elsewhere depend on.
		/// </summary>
		public CollectionView CalendarItems
		{
			get
			{
				return m_calendarItems;
			}
		}

		#endregion CalendarItems (readonly)

		#region UseCalendarDisplay Property

		/// <summary>
		/// Turns the calendar grid on or off, and gates the display commands through
		/// OnCanExecuteCalendarCommand.
		/// </summary>
		internal bool UseCalendarDisplay
		{
			get
			{
				return ( bool )GetValue( UseCalendarDisplayProperty );
			}
			set
			{
				SetValue( UseCalendarDisplayProperty, value );
			}
		}

		/// <summary>
		/// The change callback rebuilds the grid when the value turns true and empties it when it
		/// turns false.
		/// </summary>
		internal static readonly DependencyProperty UseCalendarDisplayProperty =
			DependencyProperty.Register(
				"UseCalendarDisplay",
				typeof( bool ),
				typeof( DatePicker ),
				new PropertyMetadata( false, UseCalendarDisplayChanged ) );

		#endregion UseCalendarDisplay Property

		#region SyncCalendarWithSelectedDate Property

		/// <summary>
		/// When true, changes to SelectedDate also move the displayed month to the selected date,
		/// but only while UseCalendarDisplay is on.
		/// </summary>
		public bool SyncCalendarWithSelectedDate
		{
			get
			{
				return ( bool )GetValue( SyncCalendarWithSelectedDateProperty );
			}
			set
			{
				SetValue( SyncCalendarWithSelectedDateProperty, value );
			}
		}

		/// <summary>
		/// Turning it on syncs immediately; turning it off leaves the displayed month where it is.
		/// </summary>
		public static readonly DependencyProperty SyncCalendarWithSelectedDateProperty =
			DependencyProperty.Register(
				"SyncCalendarWithSelectedDate",
				typeof( bool ),
				typeof( DatePicker ),
				new PropertyMetadata( false, SyncCalendarWithSelectedDateChanged ) );

		#endregion SyncCalendarWithSelectedDate Property

		#endregion DependencyProperties

		#region Constructors

		static DatePicker()
		{
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof( DatePicker ), new FrameworkPropertyMetadata( typeof( DatePicker ) ) );

			AutomationProperties.AutomationIdProperty.OverrideMetadata(
				typeof( DatePicker ), new UIPropertyMetadata( "DatePicker" ) );

			AutomationProperties.NameProperty.OverrideMetadata(
				typeof( DatePicker ), new UIPropertyMetadata( "DatePicker" ) );
		}

		/// <summary>
		/// Instances get the DatePicker default style key and an automation id and name of
		/// "DatePicker" from the static constructor above.
		/// </summary>
		public DatePicker()
			: base()
		{
			Licenser.UnlockInDesignMode();
			Licenser.VerifyLicenseSilently();


			// Command bindings go in first. Next, the view's PropertyChanged is subscribed so
			// CurrentItem changes reach SelectedDate. DisplayedMonthChanged is called by hand
			// because the default DisplayedMonth of 1 never raises the change callback, so
			// DisplayedMonthName would otherwise stay unset.
			this.InitializeCommandBindings();

			// Subscribe to Property changed event to get changes on Collection View CurrentItem property.
			( ( INotifyPropertyChanged )this.CalendarItems ).PropertyChanged += this.CalendarDatePicker_PropertyChanged;

			// Initialize Displayed year and calendar items.
			DisplayedMonthChanged( this, new DependencyPropertyChangedEventArgs() );

			this.Loaded += new RoutedEventHandler( DatePicker_Loaded );
			this.Unloaded += new RoutedEventHandler( DatePicker_Unloaded );
		}

		/// <summary>
		/// Selection commands can always execute, while the Display* and ChangeDisplayed* commands
		/// run only when UseCalendarDisplay is true. Commands that read e.Parameter require a boxed
		/// int; anything else fails the unboxing cast.
		/// </summary>
		private void InitializeCommandBindings()
		{
			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.ChangeSelectedDay, OnChangeDay, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.ChangeSelectedMonth, OnChangeMonth, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.ChangeSelectedWeek, OnChangeWeek, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.ChangeSelectedYear, OnChangeYear, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectToday, OnGoToToday, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectNextDay, OnNextDay, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectNextMonth, OnNextMonth, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectNextWeek, OnNextWeek, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectNextYear, OnNextYear, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectPreviousDay, OnPreviousDay, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectPreviousMonth, OnPreviousMonth, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectPreviousWeek, OnPreviousWeek, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.SelectPreviousYear, OnPreviousYear, OnCanExecuteCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.ChangeDisplayedMonth, OnChangeDisplayedMonth, OnCanExecuteCalendarCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.ChangeDisplayedYear, OnChangeDisplayedYear, OnCanExecuteCalendarCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.DisplayNextMonth, OnDisplayNextMonth, OnCanExecuteCalendarCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.DisplayNextYear, OnDisplayNextYear, OnCanExecuteCalendarCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.DisplayPreviousMonth, OnDisplayPreviousMonth, OnCanExecuteCalendarCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.DisplayPreviousYear, OnDisplayPreviousYear, OnCanExecuteCalendarCommand ) );

			this.CommandBindings.Add( new CommandBinding(
				DatePickerCommands.DisplayToday, OnDisplayToday, OnCanExecuteCalendarCommand ) );
		}

		private void DatePicker_Loaded( object sender, RoutedEventArgs e )
		{
			this.Dispatcher.BeginInvoke( new Action( Licenser.VerifyLicense ), DispatcherPriority.Send );

			// Unloaded clears the stored text box, so a control that is loaded again finds the
			// template text box and reattaches its handlers here. If OnApplyTemplate already
			// attached them, this is skipped.
			if( m_storedDateTimeTextBox == null )
			{
				m_storedDateTimeTextBox = this.DatePickerFocusRoot as DateTimeTextBox;

				if( m_storedDateTimeTextBox != null )
				{
					this.AddDateTimeTextBoxHandlers();
				}
			}
		}

		/// <summary>
		/// Detaches the error-flag handlers and drops the text box reference. The three mirrored
		/// flags keep their last values.
		/// </summary>
		private void DatePicker_Unloaded( object sender, RoutedEventArgs e )
		{
			this.RemoveDateTimeTextBoxHandlers();
		}
		#endregion Constructors

		#region Commands

		private void OnCanExecuteCommand( object sender, CanExecuteRoutedEventArgs e )
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Keeps the current day unless the target month is shorter. Example: day 31 moved to
		/// February 2023 becomes 28. It requires SelectedDate to be non-null, which every caller
		/// ensures first.
		/// </summary>
		private void SetSelectedYearMonth( int year, int month )
		{
			int day = Math.Min( this.SelectedDate.Value.Day, DateTime.DaysInMonth( year, month ) );
			this.SelectedDate = new DateTime( year, month, day );
		}

		/// <summary>
		/// With no selection, the first step only selects January 1 of year 1. Otherwise it moves
		/// one year forward, wrapping from 9999 to 1.
		/// </summary>
		private void OnNextYear( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
				return;
			}

			// Example: 2024-02-29 gives newYear 2025, and SetSelectedYearMonth clamps the date to
			// 2025-02-28.
			int newYear = ( int )this.SelectedYear + 1;

			if( newYear > DateTime.MaxValue.Year )
				newYear = DateTime.MinValue.Year;

			// If the new year makes the day invalid, for example February 29 in a non-leap year,
			// the day is clamped to the last day of the month.
			this.SetSelectedYearMonth( newYear, ( int )this.SelectedMonth );

			// These extra clamps use the culture calendar's month and day counts, while
			// SetSelectedYearMonth uses the Gregorian counts from DateTime.
			int yearMonthsLength = calendarNative.GetMonthsInYear( newYear );
			if( ( int )this.SelectedMonth > yearMonthsLength )
				this.SelectedMonth = yearMonthsLength;

			int monthDaysLength = calendarNative.GetDaysInMonth( newYear, ( int )this.SelectedMonth );
			if( ( int )this.SelectedDay > monthDaysLength )
				this.SelectedDay = monthDaysLength;
		}
		/// <summary>
		/// Moves one month forward. From the culture calendar's last month it goes to month 1 of
		/// the next year, wrapping from year 9999 to year 1.
		/// </summary>
		private void OnNextMonth( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
				return;
			}

			// The year is set first, keeping month and day, and then the month is set to 1.
			// Example: 2023-12-15 becomes 2024-12-15 and then 2024-01-15.
			if( this.SelectedMonth == calendarNative.GetMonthsInYear( ( int )this.SelectedYear ) )
			{
				int newYear = ( int )this.SelectedYear + 1;

				if( newYear > DateTime.MaxValue.Year )
					newYear = DateTime.MinValue.Year;

				this.SelectedYear = newYear;
				this.SelectedMonth = 1;
			}
			else
			{
				this.SetSelectedYearMonth( ( int )this.SelectedYear, ( int )this.SelectedMonth + 1 );
			}

			int monthDaysLength = calendarNative.GetDaysInMonth( ( int )this.SelectedYear, ( int )this.SelectedMonth );
			if( this.SelectedDay > monthDaysLength )
				this.SelectedDay = monthDaysLength;
		}
		/// <summary>
		/// Moves one day forward. On the last day of the month it goes to day 1 of the next month
		/// through OnNextMonth.
		/// </summary>
		private void OnNextDay( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
				return;
			}

			// The day is reset to 1 before OnNextMonth runs, so the result is the first of the
			// next month and not a clamped end of month. Example: January 31 becomes January 1,
			// then February 1.
			if( this.SelectedDay == calendarNative.GetDaysInMonth(
				( int )this.SelectedYear, ( int )this.SelectedMonth ) )
			{
				this.SelectedDay = 1;
				this.OnNextMonth( sender, e );
				return;
			}

			this.SelectedDay = ( this.SelectedDay + 1 );
		}
		/// <summary>
		/// Repeats OnNextDay once per day name (7 times). Each step is a separate SelectedDate
		/// assignment, so the date-change callback runs for every step.
		/// </summary>
		private void OnNextWeek( object sender, ExecutedRoutedEventArgs e )
		{
			for( int i = CultureInfo.CurrentCulture.DateTimeFormat.DayNames.Length; i > 0; i-- )
				this.OnNextDay( sender, e );
		}
		/// <summary>
		/// Mirror of OnNextYear. It moves one year back, wraps from year 1 to 9999, and clamps day
		/// and month the same way.
		/// </summary>
		private void OnPreviousYear( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
				return;
			}

			int newYear = ( int )this.SelectedYear - 1;

			if( newYear < DateTime.MinValue.Year )
				newYear = DateTime.MaxValue.Year;

			this.SetSelectedYearMonth( newYear, ( int )this.SelectedMonth );

			int yearMonthsLength = calendarNative.GetMonthsInYear( newYear );
			if( ( int )this.SelectedMonth > yearMonthsLength )
				this.SelectedMonth = yearMonthsLength;

			int monthDaysLength = calendarNative.GetDaysInMonth( newYear, ( int )this.SelectedMonth );
			if( ( int )this.SelectedDay > monthDaysLength )
				this.SelectedDay = monthDaysLength;
		}
		/// <summary>
		/// Moves one month back. From month 1 it goes to the last month of the previous year,
		/// wrapping from year 1 to year 9999.
		/// </summary>
		private void OnPreviousMonth( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
				return;
			}

			// Example: 2024-01-15 becomes 2023-01-15 when the year is set, then 2023-12-15 when
			// the month is set to the year's last month.
			if( this.SelectedMonth == 1 )
			{
				int newYear = ( int )this.SelectedYear - 1;

				if( newYear < DateTime.MinValue.Year )
					newYear = DateTime.MaxValue.Year;

				this.SelectedYear = newYear;

				// Set the month to the latest month of this year
				this.SelectedMonth = calendarNative.GetMonthsInYear( ( int )this.SelectedYear );
			}
			else
			{
				this.SetSelectedYearMonth( ( int )this.SelectedYear, ( int )this.SelectedMonth - 1 );
			}

			int monthDaysLength = calendarNative.GetDaysInMonth( ( int )this.SelectedYear, ( int )this.SelectedMonth );
			if( this.SelectedDay > monthDaysLength )
				this.SelectedDay = monthDaysLength;
		}
		/// <summary>
		/// Moves one day back. From day 1 it steps to the previous month and then jumps to that
		/// month's last day.
		/// </summary>
		private void OnPreviousDay( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
				return;
			}

			// Example: 2024-03-01 becomes 2024-02-01 through OnPreviousMonth, then the day is set
			// to 29, the days in February 2024.
			if( this.SelectedDay == 1 )
			{
				this.OnPreviousMonth( sender, e );
				this.SelectedDay = calendarNative.GetDaysInMonth(
					( int )this.SelectedYear, ( int )this.SelectedMonth );
				return;
			}

			this.SelectedDay = ( this.SelectedDay - 1 );
		}
		/// <summary>
		/// Repeats OnPreviousDay once per day name, with one SelectedDate change per step.
		/// </summary>
		private void OnPreviousWeek( object sender, ExecutedRoutedEventArgs e )
		{
			for( int i = CultureInfo.CurrentCulture.DateTimeFormat.DayNames.Length; i > 0; i-- )
				this.OnPreviousDay( sender, e );
		}
		/// <summary>
		/// Sets the year from the command parameter and keeps month and day where they fit. A null
		/// selection is first replaced by January 1 of year 1.
		/// </summary>
		private void OnChangeYear( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;

			// The parameter must be a boxed int. The month count is read before any change is made
			// to SelectedDate.
			int newYear = ( int )e.Parameter;
			int yearMonthsLength = calendarNative.GetMonthsInYear( newYear );

			// If the current Selected Date is null, set it to default value
			// so one of the subsequent assignement set a year value
			if( this.SelectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
			}

			// Set year
			this.SetSelectedYearMonth( newYear, ( int )this.SelectedMonth );

			// The day is clamped again only when the month was clamped. Otherwise an invalid
			// February 29 was already clamped when the year was set.
			if( this.SelectedMonth > yearMonthsLength )
			{
				// Set the latest month for the new year selected
				this.SelectedMonth = yearMonthsLength;

				// Set the latest day for the new month/year
				int dayMonthLength = calendarNative.GetDaysInMonth( newYear, yearMonthsLength );
				if( this.SelectedDay > dayMonthLength )
					this.SelectedDay = dayMonthLength;
			}
		}
		/// <summary>
		/// Sets the month from the command parameter and clamps the day. Example: 2023-03-31 with
		/// parameter 2 becomes 2023-02-28.
		/// </summary>
		private void OnChangeMonth( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;

			// A value outside 1 to 12 makes DateTime.DaysInMonth inside SetSelectedYearMonth
			// throw, and nothing in this method catches it.
			int newMonth = ( int )e.Parameter;

			// If the current Selected Date is null, set it to default value
			// so one of the subsequent assignement set a month value
			if( this.SelectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
			}

			// Set month
			this.SetSelectedYearMonth( ( int )this.SelectedYear, newMonth );

			// Set the latest day for the new month/year
			int dayMonthLength = calendarNative.GetDaysInMonth( ( int )this.SelectedYear, newMonth );
			if( this.SelectedDay > dayMonthLength )
				this.SelectedDay = dayMonthLength;
		}
		/// <summary>
		/// Sets only the day. Through the SelectedDay setter, a day that does not exist in the
		/// current month leaves SelectedDate unchanged.
		/// </summary>
		private void OnChangeDay( object sender, ExecutedRoutedEventArgs e )
		{
			int newDay = ( int )e.Parameter;

			// If the current Selected Date is null, set it to default value
			// so one of the subsequent assignement set a day value
			if( this.SelectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
			}

			// Set day
			this.SelectedDay = newDay;
		}
		/// <summary>
		/// Moves the selection by whole weeks so that it falls in the week number given as the
		/// parameter, keeping the weekday. It uses the culture's week rule and first day of week.
		/// </summary>
		private void OnChangeWeek( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			int daysInWeek = CultureInfo.CurrentCulture.DateTimeFormat.DayNames.Length;

			// If the current Selected Date is null, set it to default value
			// so one of the subsequent assignement set a week value
			if( this.SelectedDate == null )
			{
				this.SelectedDate = DateTime.MinValue.Date;
			}

			int currentWeek = calendarNative.GetWeekOfYear(
				this.SelectedDate.Value,
				CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule,
				CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek );
			// Example: current week 10, parameter 12 and 7 day names give (12 - 10) * 7 = 14 days
			// forward. A smaller parameter gives a negative offset and moves backward.
			int newWeek = ( ( int )e.Parameter - currentWeek ) * daysInWeek;

			// Set week
			this.SelectedDate = calendarNative.AddDays( this.SelectedDate.Value, newWeek );
		}
		/// <summary>
		/// Uses the local date with the time set to midnight, matching the date-only values the
		/// other commands produce.
		/// </summary>
		private void OnGoToToday( object sender, ExecutedRoutedEventArgs e )
		{
			// Go to Today's date
			this.SelectedDate = DateTime.Today;
		}
		/// <summary>
		/// Display commands are disabled while the grid is off, so the displayed month can only
		/// change while CalendarItems is in use.
		/// </summary>
		private void OnCanExecuteCalendarCommand( object sender, CanExecuteRoutedEventArgs e )
		{
			if( this.UseCalendarDisplay )
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}
		/// <summary>
		/// Moves the displayed year forward with wrap from 9999 to 1, clamps the month to the new
		/// year's month count, and rebuilds the grid. SelectedDate is not changed.
		/// </summary>
		private void OnDisplayNextYear( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;
			int newYear = this.DisplayedYear + 1;

			if( newYear > DateTime.MaxValue.Year )
				newYear = DateTime.MinValue.Year;

			this.DisplayedYear = newYear;

			int yearMonthsLength = calendarNative.GetMonthsInYear( newYear );
			if( this.DisplayedMonth > yearMonthsLength )
				this.DisplayedMonth = yearMonthsLength;

			this.RefreshCalendar();
		}
		/// <summary>
		/// Moves the displayed month forward, rolling over into month 1 of the next year after the
		/// last month, then rebuilds the grid.
		/// </summary>
		private void OnDisplayNextMonth( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;

			if( this.DisplayedMonth == calendarNative.GetMonthsInYear( this.DisplayedYear ) )
			{
				int newYear = this.DisplayedYear + 1;

				if( newYear > DateTime.MaxValue.Year )
					newYear = DateTime.MinValue.Year;

				this.DisplayedYear = newYear;
				this.DisplayedMonth = 1;
			}
			else
			{
				this.DisplayedMonth++;
			}

			this.RefreshCalendar();
		}
		/// <summary>
		/// Moves the displayed year back with wrap from 1 to 9999, keeps the month where it fits,
		/// and rebuilds the grid.
		/// </summary>
		private void OnDisplayPreviousYear( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;

			int newYear = this.DisplayedYear - 1;

			if( newYear < DateTime.MinValue.Year )
				newYear = DateTime.MaxValue.Year;

			this.DisplayedYear = newYear;

			// Refresh Displayed month if needed
			int yearMonthsLength = calendarNative.GetMonthsInYear( newYear );
			if( this.DisplayedMonth > yearMonthsLength )
				this.DisplayedMonth = yearMonthsLength;

			this.RefreshCalendar();
		}
		/// <summary>
		/// Moves the displayed month back, rolling to the previous year's last month from month 1,
		/// then rebuilds the grid.
		/// </summary>
		private void OnDisplayPreviousMonth( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;

			if( this.DisplayedMonth == 1 )
			{
				int newYear = this.DisplayedYear - 1;

				if( newYear < DateTime.MinValue.Year )
					newYear = DateTime.MaxValue.Year;

				this.DisplayedYear = newYear;

				// Set the month to the latest month of this year
				this.DisplayedMonth = calendarNative.GetMonthsInYear( this.DisplayedYear );
			}
			else
			{
				this.DisplayedMonth--;
			}

			this.RefreshCalendar();
		}
		/// <summary>
		/// Sets the displayed year from the parameter, clamps the month, and rebuilds the grid. The
		/// year itself is not range-checked here.
		/// </summary>
		private void OnChangeDisplayedYear( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;

			int newYear = ( int )e.Parameter;
			int yearMonthsLength = calendarNative.GetMonthsInYear( newYear );

			// Set year
			this.DisplayedYear = newYear;

			if( this.DisplayedMonth > yearMonthsLength )
			{
				// Set the latest month for the new year selected
				this.DisplayedMonth = yearMonthsLength;
			}

			this.RefreshCalendar();
		}
		/// <summary>
		/// A month outside 1 and the displayed year's month count is ignored, but the grid is still
		/// rebuilt.
		/// </summary>
		private void OnChangeDisplayedMonth( object sender, ExecutedRoutedEventArgs e )
		{
			Calendar calendarNative = CultureInfo.CurrentCulture.Calendar;

			int newMonth = ( int )e.Parameter;

			// Set month
			if( newMonth <= ( calendarNative.GetMonthsInYear( this.DisplayedYear ) ) && ( newMonth > 0 ) )
				this.DisplayedMonth = newMonth;

			this.RefreshCalendar();
		}
		/// <summary>
		/// Shows the current month without touching SelectedDate. The month is assigned before the
		/// year, and RefreshCalendar uses both.
		/// </summary>
		private void OnDisplayToday( object sender, ExecutedRoutedEventArgs e )
		{
			DateTime todayDate = DateTime.Now;
			this.DisplayedMonth = todayDate.Month;
			this.DisplayedYear = todayDate.Year;

			this.RefreshCalendar();
		}

		/// <summary>
		/// The sync is queued on the dispatcher instead of called directly, so it runs after the
		/// current handler returns. A command that assigns SelectedDate several times, such as
		/// OnNextWeek, queues one sync per assignment.
		/// </summary>
		private static void OnDateChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			// Ensure we keep the calendar in sync
			DatePicker datepicker = ( DatePicker )d;
			if( datepicker.UseCalendarDisplay && datepicker.SyncCalendarWithSelectedDate )
				datepicker.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new GenericHandler( datepicker.SynchronizeCalendar ) );
		}
		#endregion Commands

		#region Dependency properties Callbacks

		/// <summary>
		/// These four callbacks enforce that a template and a template selector, or a style and a
		/// style selector, are never both set. Setting the second one throws
		/// InvalidOperationException, and null counts as not set.
		/// </summary>
		private static void CalendarItemTemplate_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			if( DatePicker.AreBothDPDefined( sender, CalendarItemTemplateProperty, CalendarItemTemplateSelectorProperty ) == true )
			{
				throw new InvalidOperationException( "Cannot define both the CalendarItemTemplate and the CalendarItemTemplateSelector properties." );
			}
		}

		private static void CalendarItemTemplateSelector_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			if( DatePicker.AreBothDPDefined( sender, CalendarItemTemplateProperty, CalendarItemTemplateSelectorProperty ) == true )
			{
				throw new InvalidOperationException( "Cannot define both the CalendarItemTemplate and the CalendarItemTemplateSelector properties." );
			}
		}

		private static void CalendarItemContainerStyle_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			if( DatePicker.AreBothDPDefined( sender, CalendarItemContainerStyleProperty, CalendarItemContainerStyleSelectorProperty ) == true )
			{
				throw new InvalidOperationException( "Cannot define both the CalendarItemContainerStyle and the CalendarItemContainerStyleSelector properties." );
			}
		}

		private static void CalendarItemContainerStyleSelector_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			if( DatePicker.AreBothDPDefined( sender, CalendarItemContainerStyleProperty, CalendarItemContainerStyleSelectorProperty ) == true )
			{
				throw new InvalidOperationException( "Cannot define both the CalendarItemContainerStyle and the CalendarItemContainerStyleSelector properties." );
			}
		}

		#endregion Dependency properties Callbacks

		#region DependencyPropertyChanged callback
		/// <summary>
		/// Turns DisplayedMonth into the culture's month name. It ignores e, which is why the
		/// constructor can call it with empty event args.
		/// </summary>
		private static void DisplayedMonthChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			DatePicker datePicker = ( DatePicker )sender;

			string monthName = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName( datePicker.DisplayedMonth );

			datePicker.SetValue( DisplayedMonthNamePropertyKey, monthName );
		}

		/// <summary>
		/// Syncs immediately when the flag turns on. Later changes to SelectedDate are synced
		/// through the queued call in OnDateChanged.
		/// </summary>
		private static void SyncCalendarWithSelectedDateChanged(
			DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			DatePicker datePicker = ( DatePicker )sender;

			if( datePicker.SyncCalendarWithSelectedDate == true )
			{
				datePicker.SynchronizeCalendar();
			}
		}

		private static void UseCalendarDisplayChanged(
			DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			DatePicker datePicker = ( DatePicker )sender;

			if( datePicker.UseCalendarDisplay == true )
			{
				datePicker.RefreshCalendar();
			}
			else
			{
				// This cast is valid because m_calendarItems is always built over an
				// ObservableCollection<CalendarItem>.
				ObservableCollection<CalendarItem> calendarItems =
					( ObservableCollection<CalendarItem> )datePicker.CalendarItems.SourceCollection;

				calendarItems.Clear();
			}
		}
		#endregion DependencyPropertyChanged callback

		#region Base Class Overrides

		/// <summary>
		/// Focus that lands on the DatePicker itself is forwarded instead of kept. Focus aimed at
		/// inner elements is left alone.
		/// </summary>
		protected override void OnPreviewGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
		{
			base.OnPreviewGotKeyboardFocus( e );

			if( e.Handled == true )
				return;

			if( e.OriginalSource == this )
			{
				// If focus is already inside the control, the request is handled and focus moves
				// on to the next element in tab order. Otherwise it goes to the template's focus
				// root, and with no focus root the control takes focus normally.
				if( this.IsKeyboardFocusWithin )
				{
					e.Handled = true;
					this.MoveFocus( new TraversalRequest( FocusNavigationDirection.Next ) );
				}
				else
				{
					FrameworkElement focusRoot = this.DatePickerFocusRoot;
					if( focusRoot != null )
					{
						e.Handled = true;
						focusRoot.Focus();
					}
				}
			}
} 

		/// <summary>
		/// Rewrites the event source so that handlers further up the tree see the DatePicker as the
		/// source, even when an inner element received focus.
		/// </summary>
		protected override void OnGotFocus( RoutedEventArgs e )
		{
			base.OnGotFocus( e );
			e.Source = this;
		}

		/// <summary>
		/// Searches the visual tree on every read. It returns null before the template is applied
		/// or when no element named PART_DatePickerFocusRoot exists.
		/// </summary>
		internal FrameworkElement DatePickerFocusRoot
		{
			get
			{
				return this.GetDatePickerFocusRoot( this );
			} 
		}

		/// <summary>
		/// Depth-first, pre-order search that returns the first FrameworkElement with the part
		/// name. Children that are not FrameworkElements are skipped along with their subtrees.
		/// </summary>
		private FrameworkElement GetDatePickerFocusRoot( FrameworkElement frameworkElement )
		{
			int numVisualChildren = VisualTreeHelper.GetChildrenCount( frameworkElement );

			for( int i = 0; i < numVisualChildren; i++ )
			{
				FrameworkElement child = VisualTreeHelper.GetChild( frameworkElement, i ) as FrameworkElement;

				if( child != null )
				{
					if( child.Name == "PART_DatePickerFocusRoot" )
						return child;

					FrameworkElement scanResult = GetDatePickerFocusRoot(
						child );

					if( scanResult != null )
						return scanResult;
				}
			}

			return null;
		}

		/// <summary>
		/// Handlers on the old template's text box are removed before the new one is looked up, so
		/// a re-applied template never leaves handlers on a discarded text box.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Remove the references and handlers for the current DateTimeTextBox
			this.RemoveDateTimeTextBoxHandlers();

			// Store a reference to the DateTimeTextBox created from the template
			// and add the handlers
			m_storedDateTimeTextBox = this.DatePickerFocusRoot as DateTimeTextBox;

			if( m_storedDateTimeTextBox != null )
			{
				this.AddDateTimeTextBoxHandlers();
			}
		}
		#endregion

		/// <summary>
		/// Parameterless delegate used to queue SynchronizeCalendar through Dispatcher.BeginInvoke.
		/// </summary>
		private delegate void GenericHandler( ); 

		/// <summary>
		/// Turns a change of the view's CurrentItem, such as a click on a grid cell, into a new
		/// SelectedDate. Padding cells carry adjacent-month dates, so selecting one selects that
		/// date.
		/// </summary>
		private void CalendarDatePicker_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			try
			{
				if( e.PropertyName == "CurrentItem" )
				{
					CalendarItem item = ( CalendarItem )this.CalendarItems.CurrentItem;

					// Skipped while RefreshCalendar or ChangeSelectedItem move the current item,
					// and when the current item becomes null, so a null selection is never written
					// back.
					if(!m_inhibitSelectedItemChange && item != null )
					{
						this.SelectedDate = item.Date;
					}
				}
			}
			catch( Exception )
			{
				throw;
			}
		}

		/// <summary>
		/// Returns true only when both properties hold a value that is neither null nor UnsetValue.
		/// </summary>
		private static bool AreBothDPDefined( DependencyObject d, DependencyProperty first, DependencyProperty second )
		{
			object firstDPValue = d.GetValue( first );
			bool firstDPisDefined = true;

			object secondDPValue = d.GetValue( second );
			bool secondDPisDefined = true;

			if( ( firstDPValue == DependencyProperty.UnsetValue ) || ( firstDPValue == null ) )
				firstDPisDefined = false;

			if( ( secondDPValue == DependencyProperty.UnsetValue ) || ( secondDPValue == null ) )
				secondDPisDefined = false;

			bool result = false;

			if( firstDPisDefined == true )
			{
				if( secondDPisDefined == true )
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Rebuilds the grid for DisplayedYear and DisplayedMonth: leading cells from the previous
		/// month, every day of the month, then trailing cells until the last row is full.
		/// Afterwards it re-selects the cell for SelectedDate. The inhibit flag stays set the whole
		/// time, so clearing and refilling never changes SelectedDate.
		/// </summary>
		private void RefreshCalendar()
		{
			m_inhibitSelectedItemChange = true;
			ObservableCollection<CalendarItem> calendarItems =
				( ObservableCollection<CalendarItem> )this.CalendarItems.SourceCollection;

			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			calendarItems.Clear();

			// Get Displayed date, the current first day in the calendar row
			// to check the number of days it requires to entirely fill this row, 
			// from the previous month, in case of right padding
			DateTime dt = new DateTime( this.DisplayedYear, this.DisplayedMonth, 1 );
			DayOfWeek firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			// Counts the days between the week's first day and the first of the month. Example:
			// the month starts on Wednesday (3) and the week starts on Monday (1), giving 2
			// leading cells; a month starting on Sunday (0) with Monday first gives -1 + 7 = 6.
			int numPaddedDay = ( int )calendar.GetDayOfWeek( dt ) - ( int )firstDayOfWeek;
			if( numPaddedDay < 0 )
				numPaddedDay += 7;

			// Go back in time the amount of day needed to retrieve
			// the previous month to pad the right side of the calendar
			dt = GetDateWithDayOffset( dt, -numPaddedDay );

			// Pad the right side of the calendar with "non computable" dates
			if( this.CalendarUsePadding == true )
			{
				// Example continued: GetDateWithDayOffset moved day 1 back 2 days to the 30th of
				// the previous 31-day month, so the cells are the 30th and 31st. The date only
				// advances inside this loop, which is enough because dt is reassigned before the
				// trailing padding.
				for( int i = 0; i < numPaddedDay; i++ )
				{
					CalendarItem item = GenerateCalendarItem( dt, true ); 
					calendarItems.Add( item );

					// Avoid DateTime overflow
					if( dt != DateTime.MaxValue.Date )
						dt = calendar.AddDays( dt, 1 );
				}
			}

			// Generate all calendar items of this month
			int monthDaysLength = calendar.GetDaysInMonth( this.DisplayedYear, this.DisplayedMonth );
			// Month cells use the culture calendar's day count for the month, while the dates are
			// built as Gregorian DateTime values.
			for( int i = 1; i <= monthDaysLength; i++ )
			{
				CalendarItem item = GenerateCalendarItem( new DateTime( this.DisplayedYear, this.DisplayedMonth, i ), false ); 
				calendarItems.Add( item );
			}

			// Get Displayed date, the last day in the current row of this week
			// to check the number of days it requires to entirely fill this cells, 
			// with the next month
			dt = new DateTime( this.DisplayedYear, this.DisplayedMonth, monthDaysLength );
			DayOfWeek lastDayOfWeek = calendar.GetDayOfWeek( dt ); ;
			// Counts the days left in the last row after the final day of the month. Example: with
			// Sunday (0) first, (0 + 6) % 7 = 6 is the last weekday, so a month ending on
			// Wednesday (3) needs 3 trailing cells; one ending on Saturday needs 0.
			numPaddedDay = ( ( int )firstDayOfWeek + 6 ) % 7 - ( int )lastDayOfWeek;
			if( numPaddedDay < 0 )
				numPaddedDay += 7;

			// Go forward in time the amount of day needed to retrieve
			// the next month to pad the left side of the calendar
			dt = GetDateWithDayOffset( dt, 1 );

			// Pad the left side of the calendar with "non computable" dates
			if( this.CalendarUsePadding == true )
			{
				// Starts from the day after the month's last day, as computed just above. At the
				// very top of the DateTime range the date stops advancing instead of overflowing.
				for( int i = 0; i < numPaddedDay; i++ )
				{
					CalendarItem item = GenerateCalendarItem( dt, true ); 
					calendarItems.Add( item );

					// Avoid DateTime overflow
					if( dt != DateTime.MaxValue.Date )
						dt = calendar.AddDays( dt, 1 );
				}
			}
			// The flag is cleared before ChangeSelectedItem, which sets and clears it again
			// itself.
			m_inhibitSelectedItemChange = false;
			this.ChangeSelectedItem();
		}

		/// <summary>
		/// The padding flag marks cells that belong to an adjacent month.
		/// </summary>
		private static CalendarItem GenerateCalendarItem( DateTime _date, bool padding )
		{
			return new CalendarItem( _date, padding );
		}

		/// <summary>
		/// Moves the view's current item to every cell dated SelectedDate, so the last match wins.
		/// With no selection it clears the current item; the loop then looks only for January 1 of
		/// year 1.
		/// </summary>
		private void ChangeSelectedItem()
		{
			m_inhibitSelectedItemChange = true;
			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
			{
				this.CalendarItems.MoveCurrentTo( null );
				selectedDate = DateTime.MinValue.Date;
			}

			// If no cell matches, because the selected date is in another month, the current item
			// is not moved.
			foreach( CalendarItem item in this.CalendarItems.SourceCollection )
			{
				if( item.Date == selectedDate.Value.Date )
				{
					this.CalendarItems.MoveCurrentTo( item );
				}
			}
			m_inhibitSelectedItemChange = false;
		}

		/// <summary>
		/// Brings the displayed month and year to SelectedDate, or to today when nothing is
		/// selected, and rebuilds the grid only when either changed. Example: displayed March 2024
		/// with 2023-03-05 selected changes only the year, which still triggers a rebuild.
		/// </summary>
		private void SynchronizeCalendar()
		{
			bool calendarRefreshed = false;

			DateTime? selectedDate = this.SelectedDate;
			if( selectedDate == null )
				selectedDate = DateTime.Now.Date;

			// Check if the calendar should display a new month
			if( selectedDate.Value.Year != this.DisplayedYear )
			{
				this.DisplayedYear = selectedDate.Value.Year;
				calendarRefreshed = true;
			}
			if( selectedDate.Value.Month != this.DisplayedMonth )
			{
				this.DisplayedMonth = selectedDate.Value.Month;
				calendarRefreshed = true;
			}

			// When the month is already shown, a rebuild is skipped and only the highlighted cell
			// is moved.
			if( calendarRefreshed == true )
			{
				this.RefreshCalendar();
			}
			else
			{
				this.ChangeSelectedItem();
			}		
		}

		/// <summary>
		/// Offsets a date by a number of days, crossing into the previous or next month as needed
		/// and wrapping years between 1 and 9999. The callers only pass offsets from -6 to 0 and
		/// +1, so the result never lands more than one month away.
		/// </summary>
		private static DateTime GetDateWithDayOffset( DateTime startDate, int numDay )
		{
			DateTime result;
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;

			int daysInMonth = calendar.GetDaysInMonth( startDate.Year, startDate.Month );
			// Example: January 31 plus 1 gives newDay 32, which is more than 31, so the result is
			// February 1.
			int newDay = startDate.Day + numDay;
			
			// If the past is too old or too recent, go to the next or previous month
			// ex if newDay is (-5)  -5 + 31 = 26 
			if( newDay > daysInMonth )
			{	
				int newToDay = newDay - daysInMonth;
				int newMonth = startDate.Month + 1;
				int newYear = startDate.Year;

				if( newMonth > calendar.GetMonthsInYear( newYear ) )
				{
					newMonth = 1;
					newYear++;

					if( newYear > DateTime.MaxValue.Year )
						newYear = DateTime.MinValue.Year;
				}

				result = new DateTime( newYear, newMonth, newToDay );
			}
			else if( newDay < 1 )
			{
				// Example: day 1 minus 2 gives newDay -1, so the result is the previous month's
				// day count plus -1, for instance day 30 of a 31-day month.
				int newMonth = startDate.Month - 1;
				int newYear = startDate.Year;

				if( newMonth < 1 )
				{
					newYear--;

					if( newYear < DateTime.MinValue.Year )
						newYear = DateTime.MaxValue.Year;

					newMonth = calendar.GetMonthsInYear( newYear );
				}
				daysInMonth = calendar.GetDaysInMonth( newYear, newMonth );
				int newTotalDay = daysInMonth + newDay;

				result = new DateTime( newYear, newMonth, newTotalDay );
			}
			else
			{
				// An offset of 0, which happens when the month already starts on the first day of
				// the week, falls here and returns the same date.
				result = startDate.AddDays( numDay );
			}

			return result;
		}

		/// <summary>
		/// The DatePicker flags are first copied from the text box's current values, so they are
		/// right before any change event fires. Then one value-changed handler per flag is attached
		/// through DependencyPropertyDescriptor.
		/// </summary>
		private void AddDateTimeTextBoxHandlers()
		{
			if( m_storedDateTimeTextBox != null )
			{
				DependencyPropertyDescriptor DPD_HasParsingError =
					DependencyPropertyDescriptor.FromProperty(
						ValueRangeTextBox.HasParsingErrorProperty, typeof( DateTimeTextBox ) );

				DependencyPropertyDescriptor DPD_IsValueOutOfRange =
					DependencyPropertyDescriptor.FromProperty(
						ValueRangeTextBox.IsValueOutOfRangeProperty, typeof( DateTimeTextBox ) );

				DependencyPropertyDescriptor DPD_HasValidationError =
					DependencyPropertyDescriptor.FromProperty(
						ValueRangeTextBox.HasValidationErrorProperty, typeof( DateTimeTextBox ) );

				SetHasParsingError( m_storedDateTimeTextBox.HasParsingError );
				SetIsValueOutOfRange( m_storedDateTimeTextBox.IsValueOutOfRange );
				SetHasValidationError( m_storedDateTimeTextBox.HasValidationError );

				DPD_HasParsingError.AddValueChanged( m_storedDateTimeTextBox, DateTimeTextBox_HasParsingErrorChanged );
				DPD_IsValueOutOfRange.AddValueChanged( m_storedDateTimeTextBox, DateTimeTextBox_IsValueOutOfRangeChanged );
				DPD_HasValidationError.AddValueChanged( m_storedDateTimeTextBox, DateTimeTextBox_HasValidationErrorChanged );
			}
		}

		/// <summary>
		/// Removes the same three handlers and clears the stored reference, so a second call does
		/// nothing until a text box is stored again.
		/// </summary>
		private void RemoveDateTimeTextBoxHandlers()
		{
			if( m_storedDateTimeTextBox != null )
			{
				DependencyPropertyDescriptor DPD_HasParsingError =
					DependencyPropertyDescriptor.FromProperty(
						ValueRangeTextBox.HasParsingErrorProperty, typeof( DateTimeTextBox ) );

				DependencyPropertyDescriptor DPD_IsValueOutOfRange =
					DependencyPropertyDescriptor.FromProperty(
						ValueRangeTextBox.IsValueOutOfRangeProperty, typeof( DateTimeTextBox ) );

				DependencyPropertyDescriptor DPD_HasValidationError =
					DependencyPropertyDescriptor.FromProperty(
						ValueRangeTextBox.HasValidationErrorProperty, typeof( DateTimeTextBox ) );
					
				DPD_HasParsingError.RemoveValueChanged( m_storedDateTimeTextBox, DateTimeTextBox_HasParsingErrorChanged );
				DPD_IsValueOutOfRange.RemoveValueChanged( m_storedDateTimeTextBox, DateTimeTextBox_IsValueOutOfRangeChanged );
				DPD_HasValidationError.RemoveValueChanged( m_storedDateTimeTextBox, DateTimeTextBox_HasValidationErrorChanged );

				m_storedDateTimeTextBox = null;
			}
		}
	}
}
