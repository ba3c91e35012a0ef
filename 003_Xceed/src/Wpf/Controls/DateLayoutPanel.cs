/*
 * Lays out date-entry children in a single row, ordered by the current culture's short date
 * pattern. Each child declares its role through the DateComponent attached property, and the panel
 * adds one separator presenter, built from SeparatorTemplate, for each date separator in the
 * pattern. Measure rebuilds those separators when the template has changed and sums the children's
 * widths. Arrange walks the pattern token by token, places the matching child from left to right,
 * remembers the first focusable child and flags the last placed one. Keyboard focus entering the
 * panel is redirected to that first focusable child, and auto-advance out of the last component
 * stops once its text reaches maximum length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Controls
{
  public class DateLayoutPanel : Panel
  {
    /// <summary>
    /// The longest forms come first, so "yyyy" is consumed as one token rather than as four single
    /// "y" matches; the month and day arrays follow the same order.
    /// </summary>
    private static string[] m_YearFormatStrings = new string[]
    {
      "yyyyy", "yyyy", "yyy", "yy", "y"
    };

    private static string[] m_MonthFormatStrings = new string[]
    {
      "MM", "M"
    };

    private static string[] m_DayFormatStrings = new string[]
    {
      "dd", "d"
    };

    public static readonly DependencyProperty DateComponentProperty =
        DependencyProperty.RegisterAttached( "DateComponent", typeof( DateComponent ), typeof( DateLayoutPanel ),
                                     new PropertyMetadata( DateComponent.Unknown ) );

    /// <summary>
    /// A private flag that arrange sets on the rightmost placed child; OnQueryMoveFocus reads it.
    /// </summary>
    private static readonly DependencyProperty IsLastDateComponentProperty =
        DependencyProperty.RegisterAttached( "IsLastDateComponent", typeof( bool ),
                                     typeof( DateLayoutPanel ), new UIPropertyMetadata( false ) );

    public static readonly DependencyProperty SeparatorTemplateProperty =
      DependencyProperty.Register( "SeparatorTemplate", typeof( DataTemplate ), typeof( DateLayoutPanel ),
                                   new PropertyMetadata( new PropertyChangedCallback( SeparatorTemplateChanged ) ) );


    /// <summary>
    /// The first focusable child in arrange order; it stays null until the first arrange.
    /// </summary>
    private UIElement m_firstFocusable;
    private List<UIElement> m_SeparatorList = new List<UIElement>();
    /// <summary>
    /// Starts true so that the first measure creates the separators; SeparatorTemplateChanged sets
    /// it to true again.
    /// </summary>
    private bool m_SeparatorTemplateChanged=true;

    public static DateComponent GetDateComponent( DependencyObject d )
    {
      if( d == null )
        throw new ArgumentNullException("d");

      return ( DateComponent )d.GetValue( DateComponentProperty );
    }

    public static void SetDateComponent( DependencyObject d, DateComponent value )
    {
      if( d == null )
        throw new ArgumentNullException("d");

      d.SetValue( DateComponentProperty, value );
    }

    static DateLayoutPanel()
    {
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata( typeof( DateLayoutPanel ), new FrameworkPropertyMetadata( typeof( DateLayoutPanel ) ) );
      // This class handler sees the focus-move queries that bubble up from AutoSelectTextBox
      // children.
      EventManager.RegisterClassHandler( typeof( DateLayoutPanel ), AutoSelectTextBox.QueryMoveFocusEvent, new QueryMoveFocusEventHandler( OnQueryMoveFocus ) );
    }

    private static bool GetIsLastDateComponent( DependencyObject obj )
    {
      return ( bool )obj.GetValue( IsLastDateComponentProperty );
    }

    private static void SetIsLastDateComponent( DependencyObject obj, bool value )
    {
      obj.SetValue( IsLastDateComponentProperty, value );
    }

    public DataTemplate SeparatorTemplate
    {
      get
      {
        return ( DataTemplate )GetValue( DateLayoutPanel.SeparatorTemplateProperty );
      }
      set
      {
        SetValue( DateLayoutPanel.SeparatorTemplateProperty, value );
      }
    }

    /// <summary>
    /// Counts how often DateSeparator occurs in ShortDatePattern, resuming the search one character
    /// after each match. For example, "M/d/yyyy" with "/" gives 2.
    /// </summary>
    private int SeparatorCount
    {
      get
      {
        string datepattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        string separator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;

        // count the occurrences of the date separator in the date pattern
        int index = 0;
        int separatorCount = 0;
        index = datepattern.IndexOf( separator, index );
        while( index != -1 )
        {
          separatorCount++;
          index = datepattern.IndexOf( separator, index + 1 );
        }

        return separatorCount;
      }
    }

    protected override Size MeasureOverride( Size availableSize )
    {
      if( m_SeparatorTemplateChanged )
      {
        // The old separator presenters are removed before new ones are added, so the child
        // collection never holds two generations of separators.
        lock( this.InternalChildren.SyncRoot )
        {
          foreach( UIElement child in m_SeparatorList )
            this.InternalChildren.Remove( child );

          m_SeparatorList.Clear();

          int separatorCount = this.SeparatorCount;
          for( int i = 0; i < separatorCount; ++i )
          {
            ContentPresenter presenter = new ContentPresenter();
            presenter.ContentTemplate = this.SeparatorTemplate;
            // Separators cannot take focus, so they never become m_firstFocusable.
            presenter.Focusable = false;

            m_SeparatorList.Add( presenter );

            this.InternalChildren.Add( presenter );
          }
          m_SeparatorTemplateChanged = false;
        }
      }

      double width = 0.0;
      double height = 0.0;
      // Each child is measured against the full available size. The desired size is the sum of the
      // widths and the tallest height, which matches the single row built in arrange.
      foreach( UIElement child in this.InternalChildren )
      {
        child.Measure( availableSize );

        if( child.DesiredSize.Height > height )
          height = child.DesiredSize.Height;

        width += child.DesiredSize.Width;
      }

      Size size = new Size( width, height );
      return size;
    }


    protected override Size ArrangeOverride( System.Windows.Size finalSize )
    {
      // GetNextDateComponent consumes this string from the front as children are placed.
      String format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

      // A working copy of the children; each placed child is removed from it. The loop ends when
      // the copy is empty or when the pattern is used up with nothing left to place.
      ArrayList elementList = new ArrayList( this.InternalChildren );

      double left = 0.0;
      m_firstFocusable = null;
      Rect rect = new Rect( finalSize );
      UIElement lastDateComponent = null;

      while( elementList.Count > 0 )
      {
        // find the element with the next date component
        InternalDateComponent c = GetNextDateComponent( ref format );
        // For example, "d.M.yyyy" with separator "." yields Day, Separator, Month, Separator and
        // Year, and each token is paired with the first remaining child that has that role.
        UIElement element = GetNextElement( c, elementList );

        if( element == null )
        {
          // Skip a pattern character that matches no token, and stop once the pattern is used up.
          if( c == InternalDateComponent.Unknown )
          {
            // Once the pattern is empty, any children still in the list that are not tagged -1 are
            // not arranged.
            if( format.Length == 0 )
              break;
            format = format.Substring( 1 );
          }
          // A recognized token with no matching child has already been stripped from the pattern,
          // so the loop simply moves on.
          continue;
        }

        // Each placed child is cleared first, so only the final one keeps the flag after the loop.
        SetIsLastDateComponent( element, false );

        rect.X = left;
        rect.Width = element.DesiredSize.Width;
        // Children keep their desired width and stretch to at least the panel's height.
        rect.Height = Math.Max( element.DesiredSize.Height, finalSize.Height );
        element.Arrange( rect );
        if( ( element.Focusable ) && ( m_firstFocusable == null ) )
          m_firstFocusable = element;

        left = rect.Right;
        lastDateComponent = element;
      }

      if( lastDateComponent != null )
        SetIsLastDateComponent( lastDateComponent, true );

      return finalSize;
    }

    protected override void OnPreviewGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
    {
      base.OnPreviewGotKeyboardFocus( e );
      // When focus arrives from outside the panel on any child other than the first focusable one,
      // it is moved to that child instead. This relies on arrange having already set
      // m_firstFocusable.
      if( !e.Handled && !this.IsKeyboardFocusWithin && ( e.OriginalSource != m_firstFocusable ) )
      {
        e.Handled = true;
        m_firstFocusable.Focus();
      }
    }

    /// <summary>
    /// Reads one token from the start of the pattern and strips it, checking the date separator
    /// first and then the day, month and year forms. Any other character, or an empty pattern,
    /// gives Unknown and leaves the string unchanged.
    /// </summary>
    private static InternalDateComponent GetNextDateComponent( ref string _format_str )
    {
      InternalDateComponent c = InternalDateComponent.Unknown;

      if( _format_str.Length > 0 )
      {
        String separator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;

        // is there a separator at the start of the format string?
        if( _format_str.StartsWith( separator ) )
        {
          c = InternalDateComponent.Separator;
          _format_str = _format_str.Substring( separator.Length );
        }

        if( c == InternalDateComponent.Unknown )
        {
          // is there a day format string at the start of the format string?
          foreach( String day in m_DayFormatStrings )
          {
            if( _format_str.StartsWith( day ) )
            {
              c = InternalDateComponent.Day;
              _format_str = _format_str.Substring( day.Length );
              break;
            }
          }
        }

        if( c == InternalDateComponent.Unknown )
        {
          // is there a month format string at the start of the format string?
          foreach( String month in m_MonthFormatStrings )
          {
            if( _format_str.StartsWith( month ) )
            {
              c = InternalDateComponent.Month;
              _format_str = _format_str.Substring( month.Length );
              break;
            }
          }
        }

        if( c == InternalDateComponent.Unknown )
        {
          // is there a year format string at the start of the format string?
          foreach( String year in m_YearFormatStrings )
          {
            if( _format_str.StartsWith( year ) )
            {
              c = InternalDateComponent.Year;
              _format_str = _format_str.Substring( year.Length );
              break;
            }
          }
        }
      }
      return c;
    }

    /// <summary>
    /// Takes the first child in the list that fits the token and removes it from the list.
    /// Separators are looked up in m_SeparatorList. Unknown matches children whose DateComponent
    /// holds -1, so those children fill the positions of unrecognized pattern characters or trail
    /// after the end of the pattern.
    /// </summary>
    private System.Windows.UIElement GetNextElement( InternalDateComponent component, ArrayList list )
    {
      UIElement element = null;

      if( component == InternalDateComponent.Separator )
      {
        foreach( UIElement e in m_SeparatorList )
        {
          if( list.Contains( e ) )
          {
            element = e;
            list.Remove( e );
            break;
          }
        }
      }
      else if( component == InternalDateComponent.Unknown )
      {
        // find an unknown element
        foreach( UIElement e in list )
        {
          if( ( int )e.GetValue( DateComponentProperty ) == -1 )
          {
            element = e;
            list.Remove( e );
            break;
          }
        }
      }
      else
      {
        foreach( UIElement e in list )
        {
          // The stored DateComponent value is compared as an InternalDateComponent, so the two
          // enums are matched by their underlying values.
          if( ( InternalDateComponent )e.GetValue( DateComponentProperty ) == component )
          {
            element = e;
            list.Remove( e );
            break;
          }
        }
      }
      return element;
    }

    private static void SeparatorTemplateChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      DateLayoutPanel panel = ( DateLayoutPanel )d;
      // Only a flag is set here; the rebuild happens in the next measure pass.
      panel.m_SeparatorTemplateChanged = true;
      panel.InvalidateMeasure();
    }

    private static void OnQueryMoveFocus( object sender, QueryMoveFocusEventArgs e )
    {
      DateLayoutPanel panel = sender as DateLayoutPanel;


      if( panel != null )
      {
        AutoSelectTextBox textBox = e.OriginalSource as AutoSelectTextBox;
        // Only direct children are handled, and marking the event handled stops it from bubbling
        // past the panel.
        if( ( textBox != null ) && ( panel.InternalChildren.Contains( textBox ) ) )
        {
          e.Handled = true;
          // On the last component, filling the field does not move focus out of the panel.
          if( GetIsLastDateComponent( textBox ) && e.ReachedMaxLength )
            e.CanMoveFocus = false;
        }
      }
    }
  }
}
