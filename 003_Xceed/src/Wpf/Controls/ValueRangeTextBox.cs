using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// Text box holding a typed Value: typed text is converted to ValueDataType, and a Value set from
  /// outside is written back as text. Text that does not convert (HasParsingError) or whose value
  /// lies outside MinValue..MaxValue (IsValueOutOfRange) leaves Value unchanged; empty text is a
  /// null Value.
  /// </summary>
  public class ValueRangeTextBox : AutoSelectTextBox
  {
    #region Dependency Properties

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register( "Value", typeof( object ), typeof( ValueRangeTextBox ),
      new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged ) );

    public static readonly DependencyProperty ValueDataTypeProperty = DependencyProperty.Register( "ValueDataType", typeof( Type ), typeof( ValueRangeTextBox ),
      new UIPropertyMetadata( null, OnValueDataTypeChanged ) );

    public static readonly DependencyProperty FormatProviderProperty = DependencyProperty.Register( "FormatProvider", typeof( IFormatProvider ), typeof( ValueRangeTextBox ),
      new UIPropertyMetadata( null, OnFormatProviderChanged ) );

    /// <summary>
    /// A null bound is no bound. A bound of another type than the value (such as text from XAML)
    /// is converted to the value's type before comparing.
    /// </summary>
    public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register( "MinValue", typeof( object ), typeof( ValueRangeTextBox ),
      new UIPropertyMetadata( null, OnRangeChanged ) );

    public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register( "MaxValue", typeof( object ), typeof( ValueRangeTextBox ),
      new UIPropertyMetadata( null, OnRangeChanged ) );

    private static readonly DependencyPropertyKey HasParsingErrorPropertyKey = DependencyProperty.RegisterReadOnly( "HasParsingError",
      typeof( bool ), typeof( ValueRangeTextBox ), new UIPropertyMetadata( false ) );
    public static readonly DependencyProperty HasParsingErrorProperty = HasParsingErrorPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey IsValueOutOfRangePropertyKey = DependencyProperty.RegisterReadOnly( "IsValueOutOfRange",
      typeof( bool ), typeof( ValueRangeTextBox ), new UIPropertyMetadata( false ) );
    public static readonly DependencyProperty IsValueOutOfRangeProperty = IsValueOutOfRangePropertyKey.DependencyProperty;

    /// <summary>
    /// True when either HasParsingError or IsValueOutOfRange is.
    /// </summary>
    private static readonly DependencyPropertyKey HasValidationErrorPropertyKey = DependencyProperty.RegisterReadOnly( "HasValidationError",
      typeof( bool ), typeof( ValueRangeTextBox ), new UIPropertyMetadata( false ) );
    public static readonly DependencyProperty HasValidationErrorProperty = HasValidationErrorPropertyKey.DependencyProperty;

    #endregion

    public ValueRangeTextBox()
    {
      Licenser.UnlockInDesignMode();
      Licenser.VerifyLicenseSilently();

      this.Loaded += delegate
      {
        this.Dispatcher.BeginInvoke( new Action( Licenser.VerifyLicense ), DispatcherPriority.Send );
      };
    }

    public object Value
    {
      get
      {
        return GetValue( ValueProperty );
      }
      set
      {
        SetValue( ValueProperty, value );
      }
    }

    public Type ValueDataType
    {
      get
      {
        return ( Type )GetValue( ValueDataTypeProperty );
      }
      set
      {
        SetValue( ValueDataTypeProperty, value );
      }
    }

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

    public object MinValue
    {
      get
      {
        return GetValue( MinValueProperty );
      }
      set
      {
        SetValue( MinValueProperty, value );
      }
    }

    public object MaxValue
    {
      get
      {
        return GetValue( MaxValueProperty );
      }
      set
      {
        SetValue( MaxValueProperty, value );
      }
    }

    public bool HasParsingError
    {
      get
      {
        return ( bool )GetValue( HasParsingErrorProperty );
      }
    }

    public bool IsValueOutOfRange
    {
      get
      {
        return ( bool )GetValue( IsValueOutOfRangeProperty );
      }
    }

    public bool HasValidationError
    {
      get
      {
        return ( bool )GetValue( HasValidationErrorProperty );
      }
    }

    private static void OnValueChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      ValueRangeTextBox textBox = ( ValueRangeTextBox )sender;

      if( textBox.m_isUpdatingValue )
        return;

      textBox.SetErrors( false, !textBox.IsInRange( e.NewValue ) );
      textBox.RefreshCurrentText( false );
    }

    private static void OnValueDataTypeChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      ValueRangeTextBox textBox = ( ValueRangeTextBox )sender;

      if( !textBox.IsInitialized )
        return;

      textBox.RefreshConversionHelpers();
      textBox.RefreshValue();
    }

    private static void OnFormatProviderChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      ( ( ValueRangeTextBox )sender ).OnFormatProviderChanged();
    }

    private static void OnRangeChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      ( ( ValueRangeTextBox )sender ).RefreshValue();
    }

    /// <summary>
    /// Sets up the conversions once the properties set in markup are all known, then shows Value,
    /// or, when only Text was given, takes Value from it.
    /// </summary>
    protected override void OnInitialized( EventArgs e )
    {
      base.OnInitialized( e );

      this.RefreshConversionHelpers();

      if( ( this.Value == null ) && !string.IsNullOrEmpty( this.Text ) )
        this.RefreshValue();
      else
        this.RefreshCurrentText( false );
    }

    protected override void OnTextChanged( TextChangedEventArgs e )
    {
      if( !m_isUpdatingText )
        this.RefreshValue();

      base.OnTextChanged( e );
    }

    internal IFormatProvider GetActiveFormatProvider()
    {
      IFormatProvider formatProvider = this.FormatProvider;

      return ( formatProvider != null ) ? formatProvider : CultureInfo.CurrentCulture;
    }

    internal virtual void OnFormatProviderChanged()
    {
      if( !this.IsInitialized )
        return;

      this.RefreshConversionHelpers();
      this.RefreshCurrentText( false );
    }

    /// <summary>
    /// Conversions are made on the fly here; derived boxes that prepare them override this.
    /// </summary>
    internal virtual void RefreshConversionHelpers()
    {
    }

    /// <summary>
    /// Writes Value as text without converting that text back.
    /// </summary>
    internal void RefreshCurrentText( bool preserveCurrentCaretPosition )
    {
      if( !this.IsInitialized )
        return;

      int caretIndex = this.CaretIndex;

      m_isUpdatingText = true;
      try
      {
        this.Text = this.QueryTextFromValue( this.Value );
      }
      finally
      {
        m_isUpdatingText = false;
      }

      if( preserveCurrentCaretPosition )
        this.CaretIndex = Math.Min( caretIndex, this.Text.Length );
    }

    /// <summary>
    /// Converts the text to Value and updates the error flags. SetCurrentValue keeps a binding on
    /// Value in place and still updates a two-way source.
    /// </summary>
    internal void RefreshValue()
    {
      if( !this.IsInitialized )
        return;

      string text = this.GetValueText();
      object value = null;
      bool parsed = string.IsNullOrEmpty( text ) || this.QueryValueFromTextCore( text, out value );
      bool outOfRange = parsed && !this.IsInRange( value );

      this.SetErrors( !parsed, outOfRange );

      if( !parsed || outOfRange || object.Equals( value, this.Value ) )
        return;

      m_isUpdatingValue = true;
      try
      {
        this.SetCurrentValue( ValueProperty, value );
      }
      finally
      {
        m_isUpdatingValue = false;
      }
    }

    /// <summary>
    /// The text that gives Value; empty text means a null Value.
    /// </summary>
    internal virtual string GetValueText()
    {
      return this.Text;
    }

    internal virtual string QueryTextFromValue( object value )
    {
      return Convert.ToString( value, this.GetActiveFormatProvider() );
    }

    /// <summary>
    /// With no ValueDataType, or string, the text is the value. Other types go through
    /// Convert.ChangeType with the active format provider; a failed conversion returns false.
    /// </summary>
    protected virtual bool QueryValueFromTextCore( string text, out object value )
    {
      value = text;
      Type type = this.ValueDataType;

      if( ( type == null ) || ( type == typeof( string ) ) )
        return true;

      try
      {
        value = Convert.ChangeType( text, Nullable.GetUnderlyingType( type ) ?? type, this.GetActiveFormatProvider() );
        return true;
      }
      catch( Exception exception ) when ( ( exception is FormatException ) || ( exception is InvalidCastException ) || ( exception is OverflowException ) )
      {
        value = null;
        return false;
      }
    }

    private bool IsInRange( object value )
    {
      if( value == null )
        return true;

      object minValue = this.ConvertBound( this.MinValue, value );
      object maxValue = this.ConvertBound( this.MaxValue, value );

      return ( ( minValue == null ) || ( Comparer.Default.Compare( value, minValue ) >= 0 ) )
        && ( ( maxValue == null ) || ( Comparer.Default.Compare( value, maxValue ) <= 0 ) );
    }

    private object ConvertBound( object bound, object value )
    {
      if( ( bound == null ) || ( bound.GetType() == value.GetType() ) )
        return bound;

      return Convert.ChangeType( bound, value.GetType(), this.GetActiveFormatProvider() );
    }

    private void SetErrors( bool hasParsingError, bool isValueOutOfRange )
    {
      this.SetValue( HasParsingErrorPropertyKey, hasParsingError );
      this.SetValue( IsValueOutOfRangePropertyKey, isValueOutOfRange );
      this.SetValue( HasValidationErrorPropertyKey, hasParsingError || isValueOutOfRange );
    }

    private bool m_isUpdatingText;
    private bool m_isUpdatingValue;
  }
}
