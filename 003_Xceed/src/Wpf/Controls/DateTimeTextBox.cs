/*
 * A masked text box whose ValueDataType is locked to DateTime and whose input mask and
 * parse/format specifier both come from one date/time pattern. The pattern comes either from
 * DateTimeMaskMode, through the culture patterns picked by GetRectifiedDateTimePattern and joined
 * by CreateStandardFormatSpecifier, or from CustomFormatSpecifier. ValidateFormatSpecifier rejects
 * pattern letters the mask cannot represent, and GetFormatSpecifierMaskPair rewrites the pattern
 * into a fixed-width specifier plus a mask and records which date parts are absent.
 * RefreshMaskFromFormatSpecifier pushes the mask, RefreshConversionHelpers stores the specifier,
 * and QueryValueFromTextCore parses typed text with it, filling absent parts from the last
 * non-null Value through MergeDatetime.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Automation;

namespace Xceed.Wpf.Controls
{
  public class DateTimeTextBox : MaskedTextBox
  {
    /// <summary>
    /// Pairs the normalized specifier used for parsing and formatting with the MaskedTextProvider
    /// mask built from the same pattern; GetFormatSpecifierMaskPair creates it.
    /// </summary>
    private struct FormatSpecifierMaskPair
    {
      public FormatSpecifierMaskPair( string formatSpecifier, string mask )
      {
        m_formatSpecifier = formatSpecifier;
        m_mask = mask;
      }

      public string FormatSpecifier
      {
        get
        {
          return m_formatSpecifier;
        }
        set
        {
          m_formatSpecifier = value;
        }
      }
      public string Mask
      {
        get
        {
          return m_mask;
        }
        set
        {
          m_mask = value;
        }
      }

      private string m_formatSpecifier;
      private string m_mask;
    }

    /// <summary>
    /// Each value is one bit and is passed straight to the BitVector32 indexer as a mask, not as a
    /// bit index, so the seven flags address bits 0 to 6 of m_missingPartsFlags; a set bit means
    /// the pattern has no field for that part.
    /// </summary>
    [Flags]
    private enum DateTimeTextBoxMissingPartsFlags
    {
      Year = 1,
      Month = 2,
      Day = 4,
      Hours = 8,
      Minutes = 16,
      Seconds = 32,
      Milliseconds = 64
    }

    #region DateTimeMaskMode DependencyProperty

    /// <summary>
    /// Defaults to ShortDate; once the control is initialized, a change rebuilds the mask.
    /// </summary>
    public static readonly DependencyProperty DateTimeMaskModeProperty
      = DependencyProperty.Register( "DateTimeMaskMode",
      typeof( DateTimeMaskMode ),
      typeof( DateTimeTextBox ),
      new UIPropertyMetadata( DateTimeMaskMode.ShortDate, new PropertyChangedCallback( DateTimeMaskModePropertyChangedCallback ) ) );
    #endregion

    #region CustomFormatSpecifier Property

    /// <summary>
    /// Used only when DateTimeMaskMode is Custom (see GetActiveFormatSpecifier); non-null values
    /// are validated during coercion, so an unsupported pattern throws from SetValue and is never
    /// stored.
    /// </summary>
    public static readonly DependencyProperty CustomFormatSpecifierProperty
      = DependencyProperty.Register( "CustomFormatSpecifier",
      typeof( string ),
      typeof( DateTimeTextBox ),
      new UIPropertyMetadata( null,
      new PropertyChangedCallback( CustomFormatSpecifierPropertyChangedCallback ),
      new CoerceValueCallback( CustomFormatSpecifierCoerceValueCallback ) ) );
    #endregion

    /// <summary>
    /// Keeps Mask closed to callers: a value is accepted only while the base reports IsForcingMask,
    /// and this class supplies its masks through ForceMask in RefreshMaskFromFormatSpecifier; any
    /// other assignment throws.
    /// </summary>
    private static object MaskCoerceValueCallback( DependencyObject sender, object value )
    {
      DateTimeTextBox textBox = ( DateTimeTextBox )sender;

      if( !textBox.IsForcingMask )
        throw new InvalidOperationException( "An attempt was made to set the Mask property of a DateTimeTextBox. The DateMaskMode property should be used to specify a mask." );

      return value;
    }

    /// <summary>
    /// Only typeof(DateTime) passes; any other type, or null, throws, so ValueDataType stays
    /// DateTime.
    /// </summary>
    private static object ValueDataTypeCoerceValueCallback( DependencyObject sender, object value )
    {
      if( value as Type == typeof( DateTime ) )
        return value;

      throw new ArgumentException( "The ValueDataType property of a DateTimeTextBox cannot be set.", "ValueDataType" );
    }

    /// <summary>
    /// Overrides base metadata so that Mask and ValueDataType get the coercion guards above, with
    /// DateTime as the default type, and gives automation a fixed id and name.
    /// </summary>
    static DateTimeTextBox()
    {
      MaskProperty.OverrideMetadata( typeof( DateTimeTextBox ), new UIPropertyMetadata( "09/09/9900", null, new CoerceValueCallback( MaskCoerceValueCallback ) ) );

      ValueDataTypeProperty.OverrideMetadata( typeof( DateTimeTextBox ), new UIPropertyMetadata( typeof( DateTime ), null, new CoerceValueCallback( ValueDataTypeCoerceValueCallback ) ) );

      AutomationProperties.AutomationIdProperty.OverrideMetadata( typeof( DateTimeTextBox ), new UIPropertyMetadata( "DateTimeTextBox" ) );
      AutomationProperties.NameProperty.OverrideMetadata( typeof( DateTimeTextBox ), new UIPropertyMetadata( "DateTimeTextBox" ) );
    }

    public DateTimeTextBox()
    {
    }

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

    private static void DateTimeMaskModePropertyChangedCallback( object sender, DependencyPropertyChangedEventArgs e )
    {
      DateTimeTextBox textBox = ( DateTimeTextBox )sender;

      // Property callbacks do nothing until IsInitialized is true; OnInitialized then builds the
      // mask once from the final property values.
      if( !textBox.IsInitialized )
        return;

      textBox.RefreshMaskFromFormatSpecifier();
    }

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

    private static object CustomFormatSpecifierCoerceValueCallback( DependencyObject sender, object value )
    {
      if( value == null )
        return value;

      ValidateFormatSpecifier( value as string, DateTimeMaskMode.Custom );

      return value as string;
    }

    private static void CustomFormatSpecifierPropertyChangedCallback( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      DateTimeTextBox textBox = sender as DateTimeTextBox;

      if( !textBox.IsInitialized )
        return;

      // Order matters: the mask and missing-part flags are rebuilt first, then
      // RefreshConversionHelpers stores the normalized specifier that parsing uses, and only after
      // that are the text and value refreshed against the new pattern.
      textBox.RefreshMaskFromFormatSpecifier();
      textBox.RefreshConversionHelpers();
      textBox.RefreshCurrentText( true );
      textBox.RefreshValue();
    }

    /// <summary>
    /// Returns the normalized specifier the control would use for a standard mode, without needing
    /// an instance; for example, en-US short date M/d/yyyy has each run widened to give MM/dd/yyyy.
    /// Custom has no culture pattern and is rejected.
    /// </summary>
    public static string GetFullFormatSpecifier( DateTimeMaskMode dateTimeMaskMode, IFormatProvider formatProvider )
    {
      if( dateTimeMaskMode == DateTimeMaskMode.Custom )
        throw new NotSupportedException( "DateTimeMaskMode.Custom is not a supported value." );

      // A null formatProvider makes GetInstance use the current culture.
      var dateTimeFormatInfo = DateTimeFormatInfo.GetInstance( formatProvider );

      // A DateTimeFormatInfo is passed as the provider, so if its pattern fails validation, the
      // fallback in GetRectifiedDateTimePattern uses the current culture's name rather than this
      // provider's.
      var createdFormatSpecifier = CreateStandardFormatSpecifier( dateTimeMaskMode, dateTimeFormatInfo );

      // Only instances need the missing-part flags, so they are discarded here.
      BitVector32 missingParts;
      return GetFormatSpecifierMaskPair( createdFormatSpecifier, dateTimeFormatInfo, out missingParts ).FormatSpecifier;
    }

    /// <summary>
    /// Each of these accessors reads or writes one bit of m_missingPartsFlags; true means the
    /// current pattern has no field for that part, which tells MergeDatetime to keep it from the
    /// previous value.
    /// </summary>
    private bool MaskIsMissingYear
    {
      get
      {
        return m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Year ];
      }
      set
      {
        m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Year ] = value;
      }
    }
    private bool MaskIsMissingMonth
    {
      get
      {
        return m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Month ];
      }
      set
      {
        m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Month ] = value;
      }
    }
    private bool MaskIsMissingDay
    {
      get
      {
        return m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Day ];
      }
      set
      {
        m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Day ] = value;
      }
    }
    private bool MaskIsMissingHours
    {
      get
      {
        return m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Hours ];
      }
      set
      {
        m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Hours ] = value;
      }
    }
    private bool MaskIsMissingMinutes
    {
      get
      {
        return m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Minutes ];
      }
      set
      {
        m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Minutes ] = value;
      }
    }
    private bool MaskIsMissingSeconds
    {
      get
      {
        return m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Seconds ];
      }
      set
      {
        m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Seconds ] = value;
      }
    }
    /// <summary>
    /// GetFormatSpecifierMaskPair never clears this bit, because fraction letters are dropped, so
    /// it stays true and merged values keep the previous millisecond.
    /// </summary>
    private bool MaskIsMissingMilliseconds
    {
      get
      {
        return m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Milliseconds ];
      }
      set
      {
        m_missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Milliseconds ] = value;
      }
    }

    /// <summary>
    /// The property callbacks skip work before initialization, so this is where the first mask is
    /// built, before the base handler runs.
    /// </summary>
    protected override void OnInitialized( EventArgs e )
    {
      this.RefreshMaskFromFormatSpecifier();

      base.OnInitialized( e );
    }

    protected override bool QueryValueFromTextCore( string text, out object value )
    {
      // The current Value is remembered before parsing so MergeDatetime can fill the parts the
      // pattern lacks; it is updated only when Value is non-null, so a null Value leaves the
      // earlier date in place.
      var currentValue = this.Value;
      if( currentValue != null )
        m_lastValidDateTime = ( DateTime? )currentValue;

      value = null;

      var dateTimeFormatInfo = DateTimeFormatInfo.GetInstance( this.GetActiveFormatProvider() );

      // FormatSpecifier is the normalized pattern stored by RefreshConversionHelpers, and its
      // fixed two- and four-digit fields match the mask.
      var activeFormatSpecifier = this.FormatSpecifier;

      DateTime dateTime;
      // The exact parse comes first. Example: with pattern HH:mm, a previous value at 09:30:15 and
      // text 14:05, the hours and minutes come from the text and the date, seconds and
      // milliseconds from the previous value, giving 14:05:15 on the previous date.
      if( DateTime.TryParseExact( text, activeFormatSpecifier, dateTimeFormatInfo, DateTimeStyles.None, out dateTime ) )
      {
        value = m_lastValidDateTime != null
          ? this.MergeDatetime( m_lastValidDateTime.Value, dateTime )
          : dateTime;

        return true;
      }

      //Special case:
      //  When mode is ShortDateAndShortTime or ShortDateAndLongTime, you should be able to set the value
      //  only giving a date (without the time)
      var dateTimeMaskMode = this.DateTimeMaskMode;
      if( dateTimeMaskMode == DateTimeMaskMode.ShortDateAndShortTime || dateTimeMaskMode == DateTimeMaskMode.ShortDateAndLongTime )
      {
        var maskedTextProvider = this.MaskedTextProvider;

        bool makeTimeOptional = true;

        // Each position of the specifier is compared with the same position of the mask; if any
        // position holding 'm', 'h' or 's' in the specifier has been typed into, the time counts
        // as entered and the text is parsed whole.
        for( int i = 0; i < activeFormatSpecifier.Length; i++ )
        {
          char currentFormatSpecifierChar = activeFormatSpecifier[ i ];
          if( ( currentFormatSpecifierChar == 'm' || currentFormatSpecifierChar == 'h' || currentFormatSpecifierChar == 's' ) && !maskedTextProvider.IsAvailablePosition( i ) )
          {
            makeTimeOptional = false;
            break;
          }
        }

        // With no time input, the text is cut just after its first space, keeping only the date
        // part; text without a space becomes empty, and the fallback parse below then fails.
        if( makeTimeOptional )
        {
          //We simply remove everything but the date portion of the string -> the DateTimeSeparator won't get parsed
          text = text.Substring( 0, text.IndexOf( ' ' ) + 1 );
        }
      }

      //Last chance: Let the framework parse this.
      if( DateTime.TryParse( text, dateTimeFormatInfo, DateTimeStyles.None, out dateTime ) )
      {
        // The culture-aware TryParse is looser than the exact parse about field widths, and its
        // result is merged the same way.
        value = m_lastValidDateTime != null
          ? this.MergeDatetime( m_lastValidDateTime.Value, dateTime )
          : dateTime;

        return true;
      }

      // Both parses failed, so value stays null.
      return false;
    }

    /// <summary>
    /// Builds completion text for the field that contains StartPosition, meaning the run of edit
    /// positions between the nearest literal before it and the next literal after it (or the end of
    /// the mask). cancelAutoComplete works the other way round from its name: true means the
    /// completion is applied, because e.Cancel is set to its negation.
    /// </summary>
    protected override void OnAutoCompletingMask( AutoCompletingMaskEventArgs e )
    {
      var stringBuilder = new StringBuilder();
      var maskedTextProvider = e.MaskedTextProvider;

      int autoCompleteStartPosition = e.StartPosition;

      // FindNonEditPositionFrom returns -1 when no literal comes before, so the field then starts
      // at position 0.
      e.AutoCompleteStartPosition = maskedTextProvider.FindNonEditPositionFrom( autoCompleteStartPosition, false ) + 1;

      int nonEditPosition = maskedTextProvider.FindNonEditPositionFrom( autoCompleteStartPosition, true );
      if( nonEditPosition == -1 )
        nonEditPosition = maskedTextProvider.Length;

      bool cancelAutoComplete = false;
      // The year mask 0099 gives a four-position field. One typed digit is padded to two, and two
      // digits are expanded by the calendar's ToFourDigitYear (a typed 7 becomes 07, then a
      // four-digit year); with zero, three or four typed digits, the completion is cancelled.
      if( ( nonEditPosition - e.AutoCompleteStartPosition ) == 4 ) //Principally where empty year in mask
      {
        for( int i = e.AutoCompleteStartPosition; i < nonEditPosition; i++ )
        {
          if( !maskedTextProvider.IsAvailablePosition( i ) )
            stringBuilder.Append( maskedTextProvider[ i ] );
        }

        if( stringBuilder.Length == 1 )
          stringBuilder.Insert( 0, '0' ); //Insert padding if only one digit.

        if( stringBuilder.Length == 2 )
        {
          int tempYear = int.Parse( stringBuilder.ToString() );

          //At this point, only the two digits for the year were present.  Use FourDigitYear
          //to insert the right value - This is done this way to provide ROC Calendar support.
          stringBuilder = new StringBuilder( DateTimeFormatInfo.GetInstance( this.GetActiveFormatProvider() ).Calendar.ToFourDigitYear( tempYear ).ToString() );

          cancelAutoComplete = true;
        }
      }
      else
      {
        // Every empty position adds a leading '0' and every typed character is appended in order,
        // so a day field with 7 typed first and the second position empty yields 07. The
        // completion is applied only if some typed character is not '0', so an empty or all-zero
        // field is left alone.
        for( int i = e.AutoCompleteStartPosition; i < nonEditPosition; i++ )
        {
          if( maskedTextProvider.IsAvailablePosition( i ) )
          {
            stringBuilder.Insert( 0, '0' ); //Insert padding for all missing parts.

            continue;
          }

          char availablePositionChar = maskedTextProvider[ i ];

          if( availablePositionChar != '0' )
            cancelAutoComplete = true;

          stringBuilder.Append( availablePositionChar );
        }
      }

      e.AutoCompleteText = stringBuilder.ToString();
      e.Cancel = !cancelAutoComplete;

      base.OnAutoCompletingMask( e );
    }

    /// <summary>
    /// A new provider can change the separators, the AM/PM designator width and the culture
    /// patterns, so the mask is rebuilt before the base handler runs.
    /// </summary>
    internal override void OnFormatProviderChanged()
    {
      this.RefreshMaskFromFormatSpecifier();

      base.OnFormatProviderChanged();
    }

    /// <summary>
    /// Formats values with DateTime.ToString(string, IFormatProvider) and stores the normalized
    /// specifier as FormatSpecifier, the same one QueryValueFromTextCore parses with;
    /// m_missingPartsFlags is refreshed as a side effect.
    /// </summary>
    internal override void RefreshConversionHelpers()
    {
      if( this.ValueDataType != typeof( DateTime ) )
        throw new InvalidOperationException( "An attempt was made to set the ValueDataType property to a type other than DateTime." );

      this.SetValueToStringMethodInfo( typeof( DateTime ).GetMethod( "ToString", new Type[] { typeof( string ), typeof( IFormatProvider ) } ) );

      var dateTimeFormatInfo = DateTimeFormatInfo.GetInstance( this.GetActiveFormatProvider() );
      var formatSpecifierMaskPair = GetFormatSpecifierMaskPair( this.GetActiveFormatSpecifier(), dateTimeFormatInfo, out m_missingPartsFlags );

      this.FormatSpecifier = formatSpecifierMaskPair.FormatSpecifier;
    }

    internal override bool CanReplace( MaskedTextProvider provider, string text, int startPosition, int selectionLength, bool rejectInputOnFirstFailure, out int tentativeCaretIndex )
    {
      // The end position is inclusive: with no selection, the one character at startPosition is
      // removed, and a selection of 3 from position 4 removes positions 4 to 6. The range is
      // removed before the base check runs, and the caret index from RemoveAt is overwritten by
      // the base call.
      int endPosition = ( selectionLength == 0 ) ? startPosition : ( startPosition + selectionLength - 1 );

      MaskedTextResultHint resultHint;
      provider.RemoveAt( startPosition, endPosition, out tentativeCaretIndex, out resultHint );

      return base.CanReplace( provider, text, startPosition, selectionLength, rejectInputOnFirstFailure, out tentativeCaretIndex );
    }

    /// <summary>
    /// Walks the pattern once and builds a normalized specifier and a mask side by side, with one
    /// mask group per field. Every date/time field is widened to a fixed width: d, D, M, h, H, m, s
    /// and t runs become two letters, and y runs become yy or yyyy. Example with DateSeparator "/":
    /// M/d/yyyy gives specifier MM/dd/yyyy and mask 09\/09\/0099, where 0 is a required digit and 9
    /// an optional one.
    /// </summary>
    private static FormatSpecifierMaskPair GetFormatSpecifierMaskPair( string activeFormatSpecifier, DateTimeFormatInfo dateTimeFormatInfo, out BitVector32 missingPartsFlags )
    {
      int formatSpecifierLength = activeFormatSpecifier.Length;
      var formatSpecifierStringBuilder = new StringBuilder( formatSpecifierLength );
      var maskStringBuilder = new StringBuilder();

      // All bits start set, meaning every part is missing, and each field found clears its bit; no
      // case clears Milliseconds.
      missingPartsFlags = new BitVector32( int.MaxValue );

      int currentPosition = 0;
      while( currentPosition < formatSpecifierLength )
      {
        char currentCharacter = activeFormatSpecifier[ currentPosition ];

        switch( currentCharacter )
        {
          // Quoted text stays quoted in the specifier, and each of its characters is escaped as a
          // literal in the mask. An empty pair '' is dropped entirely, and a quote with no closing
          // partner becomes a single literal quote.
          case '\'':
            int nextSingleQuote = -1;

            int nextPosition = currentPosition + 1;
            if( nextPosition < formatSpecifierLength )
            {
              nextSingleQuote = activeFormatSpecifier.IndexOf( '\'', nextPosition );

              if( nextSingleQuote == -1 )
              {
                //If we did not find the next single quote, simply interpret the single quote as if was escaped.
                formatSpecifierStringBuilder.Append( currentCharacter );
                currentPosition++;

                maskStringBuilder.Append( '\\' );
                maskStringBuilder.Append( currentCharacter );
              }
              else
              {
                //Empty string?
                if( nextSingleQuote == nextPosition )
                {
                  currentPosition = nextPosition + 1;
                  break;
                }

                formatSpecifierStringBuilder.Append( currentCharacter );

                // Example: a quote at 5 whose partner is at 8 gives 8 - 5 - 1 = 2 literal
                // characters, starting at 6.
                int numberOfLiteralChars = nextSingleQuote - currentPosition - 1;
                var literalString = activeFormatSpecifier.Substring( nextPosition, numberOfLiteralChars );

                formatSpecifierStringBuilder.Append( literalString );

                for( int i = 0; i < numberOfLiteralChars; i++ )
                {
                  maskStringBuilder.Append( '\\' );
                  maskStringBuilder.Append( literalString[ i ] );
                }

                formatSpecifierStringBuilder.Append( currentCharacter );
                currentPosition = nextSingleQuote + 1;
              }
            }
            else
            {
              //If this is the last character of the string, simply interpret the single quote as if was escaped.
              formatSpecifierStringBuilder.Append( currentCharacter );
              currentPosition++;

              maskStringBuilder.Append( '\\' );
              maskStringBuilder.Append( currentCharacter );
            }

            break;

          // A backslash and the character after it pass to the specifier unchanged, and that
          // character becomes an escaped literal in the mask; a trailing backslash adds only
          // itself to the specifier.
          case '\\':
            formatSpecifierStringBuilder.Append( currentCharacter );
            currentPosition++;

            int escapedCharacterPosition = currentPosition;
            if( escapedCharacterPosition < formatSpecifierLength )
            {
              char escapedCharacter = activeFormatSpecifier[ escapedCharacterPosition ];

              formatSpecifierStringBuilder.Append( escapedCharacter );
              currentPosition = escapedCharacterPosition + 1;

              maskStringBuilder.Append( '\\' );
              maskStringBuilder.Append( escapedCharacter );
            }

            break;

          case 'D':
          case 'd':
            // The scan jumps past the last occurrence of this letter anywhere in the pattern, so a
            // run such as d or dddd is consumed whole and written as dd; since the letter sits at
            // currentPosition, LastIndexOf cannot return -1 here.
            var lastDayPosition = activeFormatSpecifier.LastIndexOf( currentCharacter );
            if( lastDayPosition > -1 )
              currentPosition = lastDayPosition + 1;
            else
              currentPosition++;

            formatSpecifierStringBuilder.Append( currentCharacter, 2 );
            // Mask 09: the first digit is required and the second is optional.
            maskStringBuilder.Append( "09" );

            missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Day ] = false;
            break;

          case 'M':
            var lastMonthPosition = activeFormatSpecifier.LastIndexOf( currentCharacter );
            if( lastMonthPosition > -1 )
              currentPosition = lastMonthPosition + 1;
            else
              currentPosition++;

            formatSpecifierStringBuilder.Append( currentCharacter, 2 );
            maskStringBuilder.Append( "09" );

            missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Month ] = false;
            break;

          case 'm':
            var lastMinutePosition = activeFormatSpecifier.LastIndexOf( currentCharacter );
            if( lastMinutePosition > -1 )
              currentPosition = lastMinutePosition + 1;
            else
              currentPosition++;

            formatSpecifierStringBuilder.Append( currentCharacter, 2 );
            // Hours, minutes and seconds use 99, so both digits are optional.
            maskStringBuilder.Append( "99" );

            missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Minutes ] = false;
            break;

          case 'H':
          case 'h':
            var lastHourPosition = activeFormatSpecifier.LastIndexOf( currentCharacter );
            if( lastHourPosition > -1 )
              currentPosition = lastHourPosition + 1;
            else
              currentPosition++;

            formatSpecifierStringBuilder.Append( currentCharacter, 2 );
            maskStringBuilder.Append( "99" );

            missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Hours ] = false;
            break;

          case 's':
            var lastSecondPosition = activeFormatSpecifier.LastIndexOf( currentCharacter );
            if( lastSecondPosition > -1 )
              currentPosition = lastSecondPosition + 1;
            else
              currentPosition++;

            formatSpecifierStringBuilder.Append( currentCharacter, 2 );
            maskStringBuilder.Append( "99" );

            missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Seconds ] = false;
            break;

          case 'y':
            // Run length from here to the last y: in MM/dd/yyyy the first y is at 6 and the last
            // at 9, giving 4. Runs of up to 2 become yy with mask 99, and longer runs become yyyy
            // with mask 0099.
            int yearFormatSpecifierLength = activeFormatSpecifier.LastIndexOf( currentCharacter ) - currentPosition + 1;
            currentPosition += yearFormatSpecifierLength;

            if( yearFormatSpecifierLength <= 2 )
            {
              formatSpecifierStringBuilder.Append( currentCharacter, 2 );
              maskStringBuilder.Append( "99" );
            }
            else
            {
              //3 or more currentCharacter
              formatSpecifierStringBuilder.Append( currentCharacter, 4 );
              maskStringBuilder.Append( "0099" );
            }

            missingPartsFlags[ ( int )DateTimeTextBoxMissingPartsFlags.Year ] = false;
            break;

          case 't':
            var lastAMPMPosition = activeFormatSpecifier.LastIndexOf( currentCharacter );
            if( lastAMPMPosition > -1 )
              currentPosition = lastAMPMPosition + 1;
            else
              currentPosition++;

            formatSpecifierStringBuilder.Append( currentCharacter, 2 );
            // AM/PM field: tt in the specifier, and one optional character position in the mask
            // for each character of the longer designator, so AM and PM give two.
            maskStringBuilder.Append( 'C', Math.Max( dateTimeFormatInfo.AMDesignator.Length, dateTimeFormatInfo.PMDesignator.Length ) );
            break;

          // The specifier keeps the / placeholder, which custom DateTime formats map to the
          // provider's DateSeparator, while the mask spells out the actual separator characters as
          // literals; a separator "." gives \. in the mask.
          case '/':
            formatSpecifierStringBuilder.Append( currentCharacter );
            currentPosition++;

            string dateSeparator = dateTimeFormatInfo.DateSeparator;
            var dateSeparatorLength = dateSeparator.Length;
            for( int i = 0; i < dateSeparatorLength; i++ )
            {
              maskStringBuilder.Append( "\\" );
              maskStringBuilder.Append( dateSeparator[ i ] );
            }

            break;

          case ':':
            formatSpecifierStringBuilder.Append( currentCharacter );
            currentPosition++;

            string timeSeparator = dateTimeFormatInfo.TimeSeparator;
            var timeSeparatorLength = timeSeparator.Length;
            for( int i = 0; i < timeSeparatorLength; i++ )
            {
              maskStringBuilder.Append( "\\" );
              maskStringBuilder.Append( timeSeparator[ i ] );
            }

            break;

          // These letters are dropped from both outputs, so the specifier ends up with no field
          // for them.
          case '%':
          case 'F':
          case 'G':
          case 'K':
          case 'f':
          case 'g':
          case 'z':
            //We just do not accept the character, and pass to the next
            currentPosition++;
            break;

          // Any other character, such as a space, is copied as-is to the specifier and escaped as
          // a literal in the mask.
          default:
            //Case of blank character or any special character
            formatSpecifierStringBuilder.Append( currentCharacter );
            currentPosition++;

            maskStringBuilder.Append( '\\' );
            maskStringBuilder.Append( currentCharacter );
            break;
        }
      }

      // Leading and trailing whitespace is trimmed from both strings, for example a pattern that
      // ends in a space.
      string formatSpecifier = formatSpecifierStringBuilder.ToString().Trim();
      string mask = maskStringBuilder.ToString().Trim();

      return new FormatSpecifierMaskPair( formatSpecifier, mask );
    }

    /// <summary>
    /// Builds the raw culture pattern for a mode; the combined modes join short date and time with
    /// a single space, which the date-only fallback in QueryValueFromTextCore cuts at. Custom, and
    /// any value not listed, yields an empty string.
    /// </summary>
    private static string CreateStandardFormatSpecifier( DateTimeMaskMode dateTimeMaskMode, IFormatProvider formatProvider )
    {
      string formatSpecifier = null;

      switch( dateTimeMaskMode )
      {
        case DateTimeMaskMode.ShortDateAndShortTime:
          formatSpecifier = GetRectifiedDateTimePattern( DateTimeMaskMode.ShortDate, formatProvider );
          formatSpecifier += " ";
          formatSpecifier += GetRectifiedDateTimePattern( DateTimeMaskMode.ShortTime, formatProvider );

          break;

        case DateTimeMaskMode.ShortDateAndLongTime:
          formatSpecifier = GetRectifiedDateTimePattern( DateTimeMaskMode.ShortDate, formatProvider );
          formatSpecifier += " ";
          formatSpecifier += GetRectifiedDateTimePattern( DateTimeMaskMode.LongTime, formatProvider );

          break;

        case DateTimeMaskMode.ShortTime:
          formatSpecifier = GetRectifiedDateTimePattern( DateTimeMaskMode.ShortTime, formatProvider );
          break;

        case DateTimeMaskMode.LongTime:
          formatSpecifier = GetRectifiedDateTimePattern( DateTimeMaskMode.LongTime, formatProvider );
          break;

        case DateTimeMaskMode.ShortDate:
          formatSpecifier = GetRectifiedDateTimePattern( DateTimeMaskMode.ShortDate, formatProvider );
          break;

        case DateTimeMaskMode.Custom:
          break;
      }

      if( formatSpecifier != null )
        return formatSpecifier;
      else
        return String.Empty;
    }

    /// <summary>
    /// Tries the provider's pattern, then the same culture's default pattern, then the invariant
    /// one, and takes the first that passes ValidateFormatSpecifier; a short date pattern
    /// containing MMM, for example, fails on the three-letter month and falls back. The invariant
    /// pattern is returned without validation.
    /// </summary>
    private static string GetRectifiedDateTimePattern( DateTimeMaskMode dateTimeMaskMode, IFormatProvider formatProvider )
    {
      string formatSpecifier = String.Empty;

      switch( dateTimeMaskMode )
      {
        case DateTimeMaskMode.ShortDate:
          formatSpecifier = DateTimeFormatInfo.GetInstance( formatProvider ).ShortDatePattern;
          break;
        case DateTimeMaskMode.ShortTime:
          formatSpecifier = DateTimeFormatInfo.GetInstance( formatProvider ).ShortTimePattern;
          break;
        case DateTimeMaskMode.LongTime:
          formatSpecifier = DateTimeFormatInfo.GetInstance( formatProvider ).LongTimePattern;
          break;
      }

      try
      {
        ValidateFormatSpecifier( formatSpecifier, dateTimeMaskMode );
      }
      catch
      {
        // A provider that is not a CultureInfo, such as the DateTimeFormatInfo passed by
        // GetFullFormatSpecifier, falls back to the current culture.
        CultureInfo culture = formatProvider as CultureInfo;
        if( culture == null )
          culture = CultureInfo.CurrentCulture;

        // GetCultureInfo returns the cached read-only culture for the name without user overrides,
        // so patterns customized in the provider or in user settings are replaced by the culture's
        // defaults.
        culture = CultureInfo.GetCultureInfo( culture.Name );

        switch( dateTimeMaskMode )
        {
          case DateTimeMaskMode.ShortDate:
            formatSpecifier = DateTimeFormatInfo.GetInstance( culture ).ShortDatePattern;
            break;
          case DateTimeMaskMode.ShortTime:
            formatSpecifier = DateTimeFormatInfo.GetInstance( culture ).ShortTimePattern;
            break;
          case DateTimeMaskMode.LongTime:
            formatSpecifier = DateTimeFormatInfo.GetInstance( culture ).LongTimePattern;
            break;
        }

        try
        {
          ValidateFormatSpecifier( formatSpecifier, dateTimeMaskMode );
        }
        catch
        {
          switch( dateTimeMaskMode )
          {
            case DateTimeMaskMode.ShortDate:
              formatSpecifier = CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern;
              break;
            case DateTimeMaskMode.ShortTime:
              formatSpecifier = CultureInfo.InvariantCulture.DateTimeFormat.ShortTimePattern;
              break;
            case DateTimeMaskMode.LongTime:
              formatSpecifier = CultureInfo.InvariantCulture.DateTimeFormat.LongTimePattern;
              break;
          }
        }
      }

      return formatSpecifier;
    }

    /// <summary>
    /// Throws NotSupportedException for patterns the mask builder cannot represent and returns
    /// normally otherwise. Outside quoted sections it rejects %, F, G, K, f, g and z, runs longer
    /// than two of H, M, d, h, m and s, and y runs of exactly 3 or more than 4. A single-character
    /// Custom pattern is rejected because .NET reads it as a standard format.
    /// </summary>
    private static void ValidateFormatSpecifier( string formatSpecifier, DateTimeMaskMode dateTimeMaskMode )
    {
      var formatSpecifierLength = formatSpecifier.Length;

      if( dateTimeMaskMode == DateTimeMaskMode.Custom && ( formatSpecifierLength == 1 ) )
        throw new NotSupportedException( "Single-character custom DateTime format specifiers are not supported." );

      bool isInLiteralSection = false;

      //Used to keep track of when we just saw a backslash, in which case
      //the next character, if there is one, should not be interpreted (even if it is a literal).
      bool justDiscardedWasBackslash = false;
      for( int i = 0; i < formatSpecifierLength; i++ )
      {
        // The character right after an unquoted backslash is skipped without checks, so \d is
        // accepted as a literal.
        if( justDiscardedWasBackslash )
        {
          //the next char is not supposed to be discarded - it must be accepted.
          justDiscardedWasBackslash = false;
          continue;
        }

        char currentChar = formatSpecifier[ i ];
        switch( currentChar )
        {
          case '\'':
            // Quotes toggle literal mode, and letters inside quotes are not checked.
            isInLiteralSection = !isInLiteralSection;
            break;

          case '\\':
            if( !isInLiteralSection )
              justDiscardedWasBackslash = !justDiscardedWasBackslash;

            break;

          case '%':
          case 'F':
          case 'G':
          case 'K':
          case 'f':
          case 'g':
          case 'z':
            if( !isInLiteralSection )
            {
              throw new NotSupportedException( "The CustomFormatSpecifier does not support the '" +
                currentChar.ToString() +
              "' format character." );
            }

            break;

          case 'H':
          case 'M':
          case 'd':
          case 'h':
          case 'm':
          case 's':
            // Example: in HH:mmm the m run is 3 long and throws; every character of a run measures
            // the whole run, so the first one already decides.
            if( ( !isInLiteralSection ) && ( GetStreakLength( formatSpecifier, currentChar, i ) > 2 ) )
            {
              throw new NotSupportedException( "The CustomFormatSpecifier does not support more than two digits for the '" +
                currentChar.ToString() +
              "' character format." );
            }

            break;

          case 'y':
            if( !isInLiteralSection )
            {
              int streakLength = GetStreakLength( formatSpecifier, currentChar, i );

              // y and yy are widened to yy, and yyyy stays as it is, so only these lengths are
              // accepted; yyy or yyyyy throws.
              if( ( streakLength == 3 ) || ( streakLength > 4 ) )
              {
                throw new NotSupportedException( "The CustomFormatSpecifier only supports single, double, or quadruple digits for the '" +
                  currentChar.ToString() +
                "' character format." );
              }
            }

            break;
        }
      }
    }

    /// <summary>
    /// Returns the length of the run of character that contains startPosition, counting forward and
    /// backward, or 0 if text[startPosition] is a different character. Example: in dd/yyyy with
    /// startPosition at the second y, the run covers all four y's, giving 4.
    /// </summary>
    private static int GetStreakLength( string text, char character, int startPosition )
    {
      int textLength = text.Length;

      if( text[ startPosition ] != character )
        return 0;

      int streakLength = 1;

      for( int i = startPosition + 1; i < textLength; i++ )
      {
        if( text[ i ] != character )
          break;

        streakLength++;
      }

      for( int i = startPosition - 1; i >= 0; i-- )
      {
        if( text[ i ] != character )
          break;

        streakLength++;
      }

      return streakLength;
    }

    /// <summary>
    /// Takes each part missing from the mask from source and the rest from target; a kept day
    /// beyond the month's length (for example, day 31 in a 30-day month) is reduced to the last day.
    /// </summary>
    private DateTime MergeDatetime( DateTime source, DateTime target )
    {
      // The year and month are merged before the day is clamped, so DaysInMonth uses the merged
      // month and year.
      var year = this.MaskIsMissingYear ? source.Year : target.Year;
      var month = this.MaskIsMissingMonth ? source.Month : target.Month;
      var day = this.MaskIsMissingDay ? source.Day : target.Day;
      day = Math.Min( day, DateTime.DaysInMonth( year, month ) );

      var hours = this.MaskIsMissingHours ? source.Hour : target.Hour;
      var minutes = this.MaskIsMissingMinutes ? source.Minute : target.Minute;
      var seconds = this.MaskIsMissingSeconds ? source.Second : target.Second;
      var milliseconds = this.MaskIsMissingMilliseconds ? source.Millisecond : target.Millisecond;

      return new DateTime( year, month, day, hours, minutes, seconds, milliseconds );
    }

    /// <summary>
    /// Custom uses CustomFormatSpecifier, treated as empty when null, which makes the mask and
    /// specifier empty; other modes build the pattern from the active provider.
    /// </summary>
    private string GetActiveFormatSpecifier()
    {
      var dateTimeMaskMode = this.DateTimeMaskMode;

      if( dateTimeMaskMode == DateTimeMaskMode.Custom )
      {
        if( this.CustomFormatSpecifier != null )
          return this.CustomFormatSpecifier;
        else
          return string.Empty;
      }

      return CreateStandardFormatSpecifier( dateTimeMaskMode, this.GetActiveFormatProvider() );
    }

    /// <summary>
    /// Rebuilds the mask and the missing-part flags from the current pattern and provider;
    /// FormatSpecifier itself is updated only by RefreshConversionHelpers.
    /// </summary>
    private void RefreshMaskFromFormatSpecifier()
    {
      var dateTimeFormatInfo = DateTimeFormatInfo.GetInstance( this.GetActiveFormatProvider() );
      var formatSpecifierMaskPair = GetFormatSpecifierMaskPair( this.GetActiveFormatSpecifier(), dateTimeFormatInfo, out m_missingPartsFlags );
      this.ForceMask( formatSpecifierMaskPair.Mask );
    }

    /// <summary>
    /// The last non-null Value seen when a parse starts, used as the merge source for parts the
    /// pattern lacks; nothing here resets it to null.
    /// </summary>
    private System.DateTime? m_lastValidDateTime;
    /// <summary>
    /// Written as an out argument by each GetFormatSpecifierMaskPair call, so it reflects the
    /// pattern most recently processed.
    /// </summary>
    private BitVector32 m_missingPartsFlags;
  }
}
