using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// ValueRangeTextBox whose text follows Mask through a MaskedTextProvider: typed characters go to
  /// the positions the mask accepts, literals stay in place and unfilled positions show the prompt
  /// character. An empty Mask leaves the box unmasked.
  /// </summary>
  public class MaskedTextBox : ValueRangeTextBox
  {
    #region Dependency Properties

    public static readonly DependencyProperty MaskProperty = DependencyProperty.Register( "Mask", typeof( string ), typeof( MaskedTextBox ),
      new UIPropertyMetadata( string.Empty, OnMaskChanged ) );

    /// <summary>
    /// Which parts of the text make up a string Value.
    /// </summary>
    public static readonly DependencyProperty MaskFormatProperty = DependencyProperty.Register( "MaskFormat", typeof( MaskFormat ), typeof( MaskedTextBox ),
      new UIPropertyMetadata( MaskFormat.ExcludePromptAndLiterals, OnMaskFormatChanged ) );

    /// <summary>
    /// Default follows the keyboard's Insert toggle.
    /// </summary>
    public static readonly DependencyProperty InsertKeyModeProperty = DependencyProperty.Register( "InsertKeyMode", typeof( InsertKeyMode ), typeof( MaskedTextBox ),
      new UIPropertyMetadata( InsertKeyMode.Default ) );

    #endregion

    public string Mask
    {
      get
      {
        return ( string )GetValue( MaskProperty );
      }
      set
      {
        SetValue( MaskProperty, value );
      }
    }

    public MaskFormat MaskFormat
    {
      get
      {
        return ( MaskFormat )GetValue( MaskFormatProperty );
      }
      set
      {
        SetValue( MaskFormatProperty, value );
      }
    }

    public InsertKeyMode InsertKeyMode
    {
      get
      {
        return ( InsertKeyMode )GetValue( InsertKeyModeProperty );
      }
      set
      {
        SetValue( InsertKeyModeProperty, value );
      }
    }

    /// <summary>
    /// Made on first use, since a Mask that is only a metadata default raises no change; null
    /// while Mask is empty.
    /// </summary>
    public MaskedTextProvider MaskedTextProvider
    {
      get
      {
        if( ( m_maskedTextProvider == null ) && !string.IsNullOrEmpty( this.Mask ) )
          m_maskedTextProvider = new MaskedTextProvider( this.Mask, this.GetActiveFormatProvider() as CultureInfo ?? CultureInfo.CurrentCulture );

        return m_maskedTextProvider;
      }
    }

    internal bool IsForcingMask
    {
      get
      {
        return m_isForcingMask;
      }
    }

    /// <summary>
    /// Format passed to the value's ToString method set by SetValueToStringMethodInfo.
    /// </summary>
    internal string FormatSpecifier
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

    /// <summary>
    /// An instance ToString( string, IFormatProvider ) method that writes values as text.
    /// </summary>
    internal void SetValueToStringMethodInfo( MethodInfo valueToStringMethodInfo )
    {
      m_valueToStringMethodInfo = valueToStringMethodInfo;
    }

    /// <summary>
    /// Sets Mask while IsForcingMask is true, for derived boxes whose coercion refuses any other
    /// change of Mask.
    /// </summary>
    internal void ForceMask( string mask )
    {
      m_isForcingMask = true;
      try
      {
        this.Mask = mask;
      }
      finally
      {
        m_isForcingMask = false;
      }
    }

    private static void OnMaskChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      MaskedTextBox textBox = ( MaskedTextBox )sender;

      textBox.m_maskedTextProvider = null;

      if( !textBox.IsInitialized )
        return;

      textBox.RefreshConversionHelpers();
      textBox.RefreshCurrentText( false );
      textBox.SyncTextWithProvider();
    }

    private static void OnMaskFormatChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      ( ( MaskedTextBox )sender ).RefreshValue();
    }

    protected override void OnInitialized( EventArgs e )
    {
      base.OnInitialized( e );

      this.SyncTextWithProvider();
    }

    internal override void OnFormatProviderChanged()
    {
      // The mask's culture-dependent characters change with the provider.
      m_maskedTextProvider = null;

      base.OnFormatProviderChanged();

      if( this.IsInitialized )
        this.SyncTextWithProvider();
    }

    /// <summary>
    /// A string Value (or no ValueDataType) is the text in MaskFormat; other types convert the
    /// text as the base does.
    /// </summary>
    protected override bool QueryValueFromTextCore( string text, out object value )
    {
      MaskedTextProvider provider = this.MaskedTextProvider;
      Type type = this.ValueDataType;

      if( ( provider == null ) || ( ( type != null ) && ( type != typeof( string ) ) ) )
        return base.QueryValueFromTextCore( text, out value );

      MaskFormat maskFormat = this.MaskFormat;
      value = provider.ToString( ( maskFormat & MaskFormat.IncludePrompt ) != 0, ( maskFormat & MaskFormat.IncludeLiterals ) != 0 );
      return true;
    }

    /// <summary>
    /// Nothing typed gives no value; otherwise the text with its literals, unfilled positions
    /// read as spaces.
    /// </summary>
    internal override string GetValueText()
    {
      MaskedTextProvider provider = this.MaskedTextProvider;

      if( provider == null )
        return base.GetValueText();

      return ( provider.AssignedEditPositionCount == 0 ) ? string.Empty : provider.ToString( false, true );
    }

    internal override string QueryTextFromValue( object value )
    {
      if( ( value != null ) && ( m_valueToStringMethodInfo != null ) && m_valueToStringMethodInfo.DeclaringType.IsInstanceOfType( value ) )
        return ( string )m_valueToStringMethodInfo.Invoke( value, new object[] { this.FormatSpecifier, this.GetActiveFormatProvider() } );

      return base.QueryTextFromValue( value );
    }

    /// <summary>
    /// Lets a derived box fill in AutoCompleteText; without it nothing is completed.
    /// </summary>
    protected virtual void OnAutoCompletingMask( AutoCompletingMaskEventArgs e )
    {
    }

    /// <summary>
    /// Replaces the selection with text in provider, a copy the caller may drop: with no
    /// selection the text is inserted and the characters after it shift. Text is placed whole or
    /// not at all, whatever rejectInputOnFirstFailure says. tentativeCaretIndex is the position
    /// after the last character placed.
    /// </summary>
    internal virtual bool CanReplace( MaskedTextProvider provider, string text, int startPosition, int selectionLength, bool rejectInputOnFirstFailure, out int tentativeCaretIndex )
    {
      MaskedTextResultHint resultHint;
      bool replaced = ( selectionLength == 0 )
        ? provider.InsertAt( text, startPosition, out tentativeCaretIndex, out resultHint )
        : provider.Replace( text, startPosition, startPosition + selectionLength - 1, out tentativeCaretIndex, out resultHint );

      tentativeCaretIndex++;
      return replaced;
    }

    protected override void OnTextChanged( TextChangedEventArgs e )
    {
      // The text set by SyncTextWithProvider raises this again; the outer call reports it.
      if( m_isSyncingText )
        return;

      this.SyncTextWithProvider();

      base.OnTextChanged( e );
    }

    /// <summary>
    /// Typed text goes through the mask: into the selection or at the caret (overwriting in
    /// overwrite mode), and a typed separator that does not fit completes the field before it.
    /// </summary>
    protected override void OnPreviewTextInput( TextCompositionEventArgs e )
    {
      MaskedTextProvider provider = this.MaskedTextProvider;

      if( ( provider == null ) || this.IsReadOnly || string.IsNullOrEmpty( e.Text ) )
      {
        base.OnPreviewTextInput( e );
        return;
      }

      e.Handled = true;

      int startPosition = this.SelectionStart;
      if( startPosition >= provider.Length )
        return;

      MaskedTextProvider newProvider = ( MaskedTextProvider )provider.Clone();
      MaskedTextResultHint resultHint;
      int caretIndex;
      bool placed;

      if( ( this.SelectionLength == 0 ) && this.IsOverwriting )
      {
        placed = newProvider.Replace( e.Text, startPosition, out caretIndex, out resultHint );
        caretIndex++;
      }
      else
      {
        placed = this.CanReplace( newProvider, e.Text, startPosition, this.SelectionLength, true, out caretIndex );
      }

      if( !placed )
      {
        newProvider = ( MaskedTextProvider )provider.Clone();
        if( !this.TryAutoComplete( newProvider, e.Text, startPosition, out caretIndex ) )
          return;
      }

      // The caret skips the literals that follow what was typed.
      int nextEditPosition = newProvider.FindEditPositionFrom( caretIndex, true );
      this.ApplyProvider( newProvider, ( nextEditPosition < 0 ) ? caretIndex : nextEditPosition );
    }

    /// <summary>
    /// Back and Delete clear the selection, or the edit position before or after the caret, in
    /// place: the other characters keep their positions.
    /// </summary>
    protected override void OnPreviewKeyDown( KeyEventArgs e )
    {
      MaskedTextProvider provider = this.MaskedTextProvider;

      if( ( provider == null ) || this.IsReadOnly || e.Handled || ( ( e.Key != Key.Back ) && ( e.Key != Key.Delete ) ) )
      {
        base.OnPreviewKeyDown( e );
        return;
      }

      e.Handled = true;

      int startPosition = this.SelectionStart;
      int length = this.SelectionLength;

      if( length == 0 )
      {
        startPosition = ( e.Key == Key.Back ) ? provider.FindEditPositionFrom( startPosition - 1, false ) : provider.FindEditPositionFrom( startPosition, true );
        length = 1;
      }

      if( startPosition < 0 )
        return;

      MaskedTextProvider newProvider = ( MaskedTextProvider )provider.Clone();
      for( int i = startPosition; i < Math.Min( startPosition + length, newProvider.Length ); i++ )
      {
        int testPosition;
        MaskedTextResultHint resultHint;

        if( newProvider.IsEditPosition( i ) )
          newProvider.Replace( newProvider.PromptChar, i, out testPosition, out resultHint );
      }

      this.ApplyProvider( newProvider, startPosition );
    }

    private bool IsOverwriting
    {
      get
      {
        InsertKeyMode insertKeyMode = this.InsertKeyMode;

        return ( insertKeyMode == InsertKeyMode.Overwrite ) || ( ( insertKeyMode == InsertKeyMode.Default ) && Keyboard.IsKeyToggled( Key.Insert ) );
      }
    }

    /// <summary>
    /// Only a typed literal found after the caret triggers the completion; the caret then goes past
    /// that literal.
    /// </summary>
    private bool TryAutoComplete( MaskedTextProvider provider, string text, int startPosition, out int caretIndex )
    {
      caretIndex = provider.FindNonEditPositionFrom( startPosition, true );
      if( ( caretIndex < 0 ) || ( text[ 0 ] != provider[ caretIndex ] ) )
        return false;

      AutoCompletingMaskEventArgs e = new AutoCompletingMaskEventArgs( provider, startPosition );
      this.OnAutoCompletingMask( e );

      int testPosition;
      MaskedTextResultHint resultHint;
      if( e.Cancel || string.IsNullOrEmpty( e.AutoCompleteText )
        || !provider.Replace( e.AutoCompleteText, e.AutoCompleteStartPosition, out testPosition, out resultHint ) )
        return false;

      caretIndex++;
      return true;
    }

    private void ApplyProvider( MaskedTextProvider provider, int caretIndex )
    {
      m_maskedTextProvider = provider;
      this.Text = provider.ToDisplayString();
      this.CaretIndex = Math.Min( caretIndex, this.Text.Length );
    }

    /// <summary>
    /// Puts the text through the mask: the provider takes it if it fits, and keeps its content
    /// otherwise; the text then becomes the provider's display string.
    /// </summary>
    private void SyncTextWithProvider()
    {
      MaskedTextProvider provider = this.MaskedTextProvider;

      if( provider == null )
        return;

      provider.Set( this.Text ?? string.Empty );

      string displayText = provider.ToDisplayString();
      if( this.Text == displayText )
        return;

      int caretIndex = this.CaretIndex;

      m_isSyncingText = true;
      try
      {
        this.Text = displayText;
      }
      finally
      {
        m_isSyncingText = false;
      }

      this.CaretIndex = Math.Min( caretIndex, displayText.Length );
    }

    private MaskedTextProvider m_maskedTextProvider;
    private MethodInfo m_valueToStringMethodInfo;
    private string m_formatSpecifier;
    private bool m_isForcingMask;
    private bool m_isSyncingText;
  }
}
