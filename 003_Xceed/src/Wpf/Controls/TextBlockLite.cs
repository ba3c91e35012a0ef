/*
 * Draws text as glyph runs from a resolved GlyphTypeface, and hosts an ordinary TextBlock child as
 * a fallback whenever that path can't be used: the typeface doesn't resolve, a character has no
 * glyph, or FlowDirection isn't LeftToRight. MeasureOverride builds four caches in order: the
 * glyph typeface, an unconstrained source block of lines split at line breaks, a one-line block
 * holding the ellipsis, and a render block that cuts the source to the available size by wrapping,
 * truncating or trimming. Property-change callbacks drop only the caches a property affects, and
 * the AffectsMeasure and AffectsRender flags trigger the rebuild. OnRender re-fits the render
 * block to the arranged size, and draws nothing itself while the fallback child exists. The nested
 * types are small read-only list views, so lines can share slices of glyph data instead of copying
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Windows.Automation.Peers;
using System.Windows.Markup;
using Xceed.Wpf.Controls.Automation;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// Has at most one visual child, the fallback TextBlock. On the glyph path it has no children and
  /// paints in OnRender.
  /// </summary>
  public sealed class TextBlockLite : FrameworkElement
  {
    /// <summary>
    /// Each property reuses TextBlock's registration through AddOwner, so defaults and value
    /// inheritance match TextBlock. The new metadata attaches callbacks that invalidate this
    /// element's caches. The font properties carry Inherits, so fonts set on an ancestor apply
    /// here.
    /// </summary>
    static TextBlockLite()
    {
      BackgroundProperty = TextBlock.BackgroundProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.BackgroundProperty.DefaultMetadata.DefaultValue, FrameworkPropertyMetadataOptions.AffectsRender ) );
      FontFamilyProperty = TextBlock.FontFamilyProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.FontFamilyProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits,
          OnFontFamilyChanged ) );
      FontSizeProperty = TextBlock.FontSizeProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.FontSizeProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits,
          OnFontSizeChanged ) );
      FontStyleProperty = TextBlock.FontStyleProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.FontStyleProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits,
          OnFontStyleChanged ) );
      FontWeightProperty = TextBlock.FontWeightProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.FontWeightProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits,
          OnFontWeightChanged ) );
      FontStretchProperty = TextBlock.FontStretchProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.FontStretchProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits,
          OnFontStretchChanged ) );
      // Foreground only affects painting, so it has no callback and drops no cache; the glyph
      // layout stays valid when the brush changes.
      ForegroundProperty = TextBlock.ForegroundProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.ForegroundProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender ) );
      // Text changes rebuild the glyphs and the layout, and its coercion keeps the value non-null.
      TextProperty = TextBlock.TextProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.TextProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
          OnTextChanged, CoerceText ) );
      TextTrimmingProperty = TextBlock.TextTrimmingProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.TextTrimmingProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
          OnTextTrimmingChanged ) );
      TextWrappingProperty = TextBlock.TextWrappingProperty.AddOwner(
        typeof( TextBlockLite ),
        new FrameworkPropertyMetadata( TextBlock.TextWrappingProperty.DefaultMetadata.DefaultValue,
          FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
          OnTextWrappingChanged ) );

      DefaultStyleKeyProperty.OverrideMetadata( typeof( TextBlockLite ), new FrameworkPropertyMetadata( typeof( TextBlockLite ) ) );

      // These are only default values; a local or styled value overrides them.
      AutomationProperties.AutomationIdProperty.OverrideMetadata( typeof( TextBlockLite ), new UIPropertyMetadata( "TextBlockLite" ) );
      AutomationProperties.NameProperty.OverrideMetadata( typeof( TextBlockLite ), new UIPropertyMetadata( "TextBlockLite" ) );
      // Flow direction chooses between the glyph path (LeftToRight only) and the TextBlock
      // fallback, so a change must remeasure and repaint.
      FlowDirectionProperty.OverrideMetadata( typeof( TextBlockLite ), new FrameworkPropertyMetadata( OnFlowDirectionChanged ) );
    }

    public Brush Background
    {
      get
      {
        return ( Brush )this.GetValue( TextBlockLite.BackgroundProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.BackgroundProperty, value );
      }
    }

    public FontFamily FontFamily
    {
      get
      {
        return ( FontFamily )this.GetValue( TextBlockLite.FontFamilyProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.FontFamilyProperty, value );
      }
    }
    /// <summary>
    /// A new family can resolve to a different GlyphTypeface, so the typeface and every block built
    /// from it are dropped. The AffectsMeasure flag then makes MeasureOverride rebuild them in
    /// order.
    /// </summary>
    private static void OnFontFamilyChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      text.ClearTypeface();
      text.ClearSourceBlock();
      text.ClearRenderBlock();
      text.ClearEllipsisBlock();
    }

    public double FontSize
    {
      get
      {
        return ( double )this.GetValue( TextBlockLite.FontSizeProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.FontSizeProperty, value );
      }
    }
    /// <summary>
    /// Glyph widths and line heights in the blocks are multiplied by the font size when they are
    /// built, so all three blocks go stale. The typeface itself doesn't depend on size and is kept.
    /// </summary>
    private static void OnFontSizeChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      // Don't reload the glyphs as the size changes.
      text.ClearSourceBlock();
      text.ClearRenderBlock();
      text.ClearEllipsisBlock();
    }

    public FontStyle FontStyle
    {
      get
      {
        return ( FontStyle )this.GetValue( TextBlockLite.FontStyleProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.FontStyleProperty, value );
      }
    }
    /// <summary>
    /// Style, weight and stretch are part of the Typeface lookup in UpdateTypeface, so they
    /// invalidate the same caches as the family.
    /// </summary>
    private static void OnFontStyleChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      text.ClearTypeface();
      text.ClearSourceBlock();
      text.ClearRenderBlock();
      text.ClearEllipsisBlock();
    }

    public FontWeight FontWeight
    {
      get
      {
        return ( FontWeight )this.GetValue( TextBlockLite.FontWeightProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.FontWeightProperty, value );
      }
    }
    /// <summary>
    /// Same invalidation as for style, for the same reason.
    /// </summary>
    private static void OnFontWeightChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      text.ClearTypeface();
      text.ClearSourceBlock();
      text.ClearRenderBlock();
      text.ClearEllipsisBlock();
    }

    public FontStretch FontStretch
    {
      get
      {
        return ( FontStretch )this.GetValue( TextBlockLite.FontStretchProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.FontStretchProperty, value );
      }
    }
    /// <summary>
    /// Same invalidation as for style, for the same reason.
    /// </summary>
    private static void OnFontStretchChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      text.ClearTypeface();
      text.ClearSourceBlock();
      text.ClearRenderBlock();
      text.ClearEllipsisBlock();
    }

    public Brush Foreground
    {
      get
      {
        return ( Brush )this.GetValue( TextBlockLite.ForegroundProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.ForegroundProperty, value );
      }
    }

    public string Text
    {
      get
      {
        return ( string )this.GetValue( TextBlockLite.TextProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.TextProperty, value );
      }
    }
    /// <summary>
    /// Only the glyphs of the text change. The typeface stays valid, and so does the ellipsis,
    /// which depends on font and size only. The automation peer is invalidated so that automation
    /// clients see the new text.
    /// </summary>
    private static void OnTextChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      // Don't clear the typeface.
      text.ClearSourceBlock();
      text.ClearRenderBlock();
      text.InvalidatePeer();
    }

    /// <summary>
    /// Coercion sets the effective value before OnTextChanged runs, so the cached blocks are always
    /// built from a non-null string.
    /// </summary>
    private static object CoerceText( DependencyObject sender, object baseValue )
    {
      return baseValue ?? string.Empty;
    }

    public TextTrimming TextTrimming
    {
      get
      {
        return ( TextTrimming )this.GetValue( TextBlockLite.TextTrimmingProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.TextTrimmingProperty, value );
      }
    }
    /// <summary>
    /// Trimming and wrapping only decide how the source lines are cut to the constraint. The source
    /// block and the ellipsis are kept, and only the render block is rebuilt.
    /// </summary>
    private static void OnTextTrimmingChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      // Don't reload glyphs.
      text.ClearRenderBlock();
    }

    public TextWrapping TextWrapping
    {
      get
      {
        return ( TextWrapping )this.GetValue( TextBlockLite.TextWrappingProperty );
      }
      set
      {
        this.SetValue( TextBlockLite.TextWrappingProperty, value );
      }
    }
    /// <summary>
    /// Like trimming, wrapping only changes how the source lines are cut.
    /// </summary>
    private static void OnTextWrappingChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var text = sender as TextBlockLite;
      if( text == null )
        return;

      // Don't reload glyphs.
      text.ClearRenderBlock();
    }

    /// <summary>
    /// The fallback TextBlock is the only possible child, so the count is 1 exactly while it
    /// exists.
    /// </summary>
    protected override int VisualChildrenCount
    {
      get
      {
        if( m_textBlock == null )
          return 0;

        return 1;
      }
    }

    /// <summary>
    /// Tries the glyph path first: resolve the typeface, then build the source block, then the
    /// ellipsis block. The render block comes last because it reads m_ellipsisBlock. On success any
    /// fallback child is removed, so OnRender paints again. On any failure the blocks are dropped,
    /// and a TextBlock copy of this element's properties is measured instead.
    /// </summary>
    protected override Size MeasureOverride( Size constraint )
    {
      this.UpdateTypeface();

      // A null typeface means the font gave no GlyphTypeface. Any flow direction other than
      // LeftToRight also forces the fallback.
      if( ( m_typeface != null ) && ( this.FlowDirection == FlowDirection.LeftToRight ) )
      {
        this.UpdateSourceBlock();
        this.UpdateEllipsisBlock();
        this.UpdateRenderBlock( constraint );
        // The render block stays null when the source block couldn't be built, for example when a
        // character has no entry in the typeface's character map.
        if( m_renderBlock != null )
        {
          this.ClearTextBlock();
          var dpi = this.GetDpi();
          // Sums the line heights and, with UseLayoutRounding on, rounds the size up to whole
          // device pixels.
          return Measure( m_renderBlock, constraint, this.UseLayoutRounding, dpi );
        }
      }

      // Dropping the blocks means none of them outlives a switch to the fallback; the next measure
      // rebuilds them if the glyph path applies again.
      this.ClearSourceBlock();
      this.ClearEllipsisBlock();
      this.ClearRenderBlock();

      // CreateTextBlock does nothing when the child already exists, and UpdateTextBlock copies the
      // current property values into the child on every measure.
      this.CreateTextBlock();
      this.UpdateTextBlock();

      m_textBlock.Measure( constraint );
      return m_textBlock.DesiredSize;
    }

    /// <summary>
    /// Only the fallback child needs arranging, and it gets the whole final rectangle. On the glyph
    /// path nothing is arranged here; OnRender lays the text out again for the final size.
    /// </summary>
    protected override Size ArrangeOverride( Size finalSize )
    {
      this.UpdateTextBlock();

      if( m_textBlock != null )
        m_textBlock.Arrange( new Rect( finalSize ) );

      return base.ArrangeOverride( finalSize );
    }

    /// <summary>
    /// Paints nothing until measure and arrange are both valid, and nothing while the fallback
    /// child draws the text. The render block is re-fitted to RenderSize, which can differ from the
    /// measure constraint. UpdateRenderBlock keeps the cached block when the size is unchanged or
    /// when the uncut source block still fits.
    /// </summary>
    protected override void OnRender( DrawingContext dc )
    {
      if( !this.IsMeasureValid || !this.IsArrangeValid || ( m_textBlock != null ) )
        return;

      var constraint = this.RenderSize;

      this.UpdateRenderBlock( constraint );

      TextBlockLite.Render( dc, m_renderBlock, constraint, this.Background, this.Foreground, this.Language );
    }

    protected override AutomationPeer OnCreateAutomationPeer()
    {
      return new TextBlockLiteAutomationPeer( this );
    }

    /// <summary>
    /// Only index 0 is valid, and only while the fallback child exists. Otherwise
    /// VisualChildrenCount is 0 and any index throws.
    /// </summary>
    protected override Visual GetVisualChild( int index )
    {
      if( ( index < 0 ) || ( index >= this.VisualChildrenCount ) )
      {
        throw new ArgumentOutOfRangeException( "index", "The value must be greater than or equal to zero and lesser than VisualChildrenCount." );
      }

      return m_textBlock;
    }

    /// <summary>
    /// Builds the unconstrained block for a string: one line per line break, nothing wrapped or
    /// cut. It returns null when any character lacks a glyph, which sends MeasureOverride to the
    /// fallback. The infinite constraint marks the block as the full, uncut layout.
    /// </summary>
    private static GlyphBlock CreateBlock( string text, GlyphTypefaceLite typeface, double fontSize )
    {
      if( typeface == null )
        throw new ArgumentNullException( "typeface" );

      IList<GlyphLine> lines = null;
      Size size = new Size();
      if( !TryCreateGlyphLines( text, typeface, fontSize, out lines, out size ) )
        return null;

      return new GlyphBlock( lines, size, new Size( double.PositiveInfinity, double.PositiveInfinity ) );
    }

    /// <summary>
    /// Fits an unconstrained block into a constraint. The block itself is returned when it already
    /// fits, when it has no lines, or when it has one line whose width fits, even if its height
    /// doesn't. Otherwise the lines are wrapped and cut, with an ellipsis only when trimming is on.
    /// The new block records the constraint so that UpdateRenderBlock can reuse it for the same
    /// size.
    /// </summary>
    private static GlyphBlock CreateBlock( GlyphBlock block, Size constraint, TextTrimming trimming, TextWrapping wrapping, GlyphBlock ellipsis )
    {
      if( block == null )
        return null;

      Size size = block.Size;
      if( ( size.Width <= constraint.Width ) && ( size.Height <= constraint.Height ) )
        return block;

      IList<GlyphLine> sourceLines = block.Lines;
      if( sourceLines.Count <= 0 )
        return block;

      if( ( size.Width <= constraint.Width ) && ( sourceLines.Count <= 1 ) )
        return block;

      IList<GlyphLine> targetLines = null;
      Size targetSize = new Size();
      if( trimming == TextTrimming.None )
      {
        TruncateGlyphLines( sourceLines, constraint, wrapping, out targetLines, out targetSize );
      }
      else
      {
        TrimGlyphLines( sourceLines, constraint, trimming, wrapping, ellipsis, out targetLines, out targetSize );
      }

      return new GlyphBlock( targetLines, targetSize, constraint );
    }

    /// <summary>
    /// Turns each text line into a GlyphLine by mapping every character through the typeface's
    /// combined glyph-id and advance-width lookup. Advance widths are in em units and are
    /// multiplied by the font size here: an advance of 0.5 at size 12 becomes 6. The block's width
    /// is the widest line and its height the sum of the line heights. Returns false at the first
    /// unmapped character, and the caller discards the lines built so far.
    /// </summary>
    private static bool TryCreateGlyphLines( string text, GlyphTypefaceLite typeface, double fontSize, out IList<GlyphLine> lines, out Size size )
    {
      lines = new List<GlyphLine>( 1 );
      size = new Size( 0.0, 0.0 );

      var map = typeface.CharToGlyph;

      foreach( var range in GetTextLines( text ) )
      {
        GlyphLine line = null;

        var length = range.Length;
        // An empty text line still becomes a line with no glyphs. It keeps the full line height,
        // so blank lines take vertical space.
        if( length <= 0 )
        {
          line = CreateGlyphLine( fontSize, typeface );
        }
        else
        {
          var glyphs = new Glyph[ length ];
          var whitespaces = new BitArray( length, false );

          for( int i = 0; i < length; i++ )
          {
            // Each UTF-16 code unit is looked up on its own; the char converts to the int key of
            // the map.
            var character = text[ range.Start + i ];

            var glyph = default( Glyph );
            if( !map.TryGetValue( character, out glyph ) )
              return false;
            glyphs[ i ] = new Glyph( glyph.Id, glyph.Width * fontSize );
            // These whitespace flags decide the break and trim positions in GetRanges and
            // TrimGlyphLine.
            whitespaces.Set( i, Char.IsWhiteSpace( character ) );
          }

          line = CreateGlyphLine( fontSize, typeface, glyphs, new BitArrayWrapper( whitespaces ) );
        }

        lines.Add( line );

        size.Width = Math.Max( size.Width, line.Size.Width );
        size.Height += line.Size.Height;
      }

      return true;
    }

    private static void TruncateGlyphLines( IList<GlyphLine> lines, Size constraint, TextWrapping wrapping, out IList<GlyphLine> newLines, out Size newSize )
    {
      newLines = new List<GlyphLine>( lines.Count );
      newSize = new Size( 0.0, 0.0 );

      if( ( constraint.Width <= 0.0 ) || ( constraint.Height <= 0.0 ) )
        return;

      for( int i = 0; i < lines.Count; i++ )
      {
        if( newSize.Height >= constraint.Height )
          break;

        foreach( var item in TruncateGlyphLine( lines[ i ], wrapping, constraint.Width ) )
        {
          var lineSize = item.Size;
          newSize.Width = Math.Max( newSize.Width, lineSize.Width );
          newSize.Height += lineSize.Height;
          newLines.Add( item );

          if( newSize.Height >= constraint.Height )
            break;
        }
      }
    }

    /// <summary>
    /// Cuts lines and marks the cut with the ellipsis, falling back to plain truncation when there
    /// is no usable ellipsis line. Source lines are split one wrapped segment at a time. The queue
    /// keeps the last two remainders passed to TruncateGlyphLine. So when a segment pushes the
    /// height over the constraint, the remainder that produced the previous kept line is still at
    /// hand to be re-trimmed with the ellipsis.
    /// </summary>
    private static void TrimGlyphLines( IList<GlyphLine> lines, Size constraint, TextTrimming trimming, TextWrapping wrapping, GlyphBlock ellipsis, out IList<GlyphLine> newLines, out Size newSize )
    {
      var ellipsisLine = default( GlyphLine );
      var wordEllipsis = false;
      if( ellipsis != null )
      {
        if( trimming != TextTrimming.None )
        {
          var items = ellipsis.Lines;
          if( items != null )
          {
            if( items.Count > 0 )
            {
              // Single expects exactly one line, which holds for the ellipsis block because its
              // text has no line break.
              ellipsisLine = items.Single();
              wordEllipsis = ( trimming == TextTrimming.WordEllipsis );
            }
          }
        }
      }

      if( ellipsisLine == null )
      {
        TruncateGlyphLines( lines, constraint, wrapping, out newLines, out newSize );
        return;
      }

      newLines = new List<GlyphLine>();
      newSize = new Size();

      if( ( constraint.Width <= 0.0 ) || ( constraint.Height <= 0.0 ) )
        return;

      var height = 0.0;
      var trimmer = new Queue<GlyphLine>( 3 );

      for( int i = 0; i < lines.Count; i++ )
      {
        var remaining = lines[ i ];
        // Keeps cutting the same source line while the height stays within the constraint. rest is
        // the text left after the wrapped segment, or null when the line is used up or wrapping is
        // off.
        while( height <= constraint.Height )
        {
          // Truncate the line.
          GlyphLine rest;
          var truncated = TruncateGlyphLine( remaining, wrapping, constraint.Width, out rest );
          if( truncated == null )
            break;

          // The remainder is enqueued before it is replaced. With at most two entries, the front
          // is the remainder from which the previous kept line was cut.
          trimmer.Enqueue( remaining );
          if( trimmer.Count > 2 )
            trimmer.Dequeue();

          remaining = rest;

          height += truncated.Size.Height;
          newLines.Add( truncated );

          // Should we stop?
          if( rest == null )
            break;
        }

        // The newest segment overflowed. It is removed unless it's the only line, and the line
        // before it is rebuilt from its full remainder with the ellipsis. The last visible line
        // then ends with the ellipsis, and everything after it is dropped.
        if( height > constraint.Height )
        {
          // Remove the partial line.
          if( newLines.Count > 1 )
            newLines.RemoveAt( newLines.Count - 1 );

          var previousLine = trimmer.Dequeue();

          // Trim the previous line.
          newLines[ newLines.Count - 1 ] = TrimGlyphLine( previousLine, ellipsisLine, wordEllipsis, false, constraint.Width ).First();
          break;
        }
      }

      // Force line trimming.
      if( ( trimming != TextTrimming.None ) && ( height <= constraint.Height ) )
      {
        if( newLines.Count > 0 )
        {
          // Force ellipsis.
          newLines[ newLines.Count - 1 ] = TrimGlyphLine( newLines[ newLines.Count - 1 ], ellipsisLine, wordEllipsis, false, constraint.Width ).First();
        }
      }

      // The size is recomputed from the final lines, because a trimmed line's width differs from
      // the segment it replaced.
      for( int i = 0; i < newLines.Count; i++ )
      {
        var lineSize = newLines[ i ].Size;
        newSize.Width = Math.Max( newSize.Width, lineSize.Width );
        newSize.Height += lineSize.Height;
      }
    }

    /// <summary>
    /// Cuts off the first wrapped segment of a line. With wrapping on, rest starts at the first
    /// non-whitespace glyph after the segment, so spaces at the break are dropped. rest stays null
    /// when only whitespace follows or wrapping is off, and an empty line is returned as is.
    /// Example: glyphs a, b, space, c, d each 5 wide, a width of 12 and Wrap give the segment ab
    /// and the rest cd.
    /// </summary>
    private static GlyphLine TruncateGlyphLine( GlyphLine line, TextWrapping wrapping, double maxWidth, out GlyphLine rest )
    {
      rest = null;

      // Values.
      var range = GetRanges( line, wrapping, maxWidth ).FirstOrDefault();
      if( range.Length <= 0 )
        return line;

      var fontSize = line.FontSize;
      var typeface = line.Typeface;
      var glyphs = line.Glyphs;
      var whitespaces = line.IsWhiteSpace;

      // Truncated
      {
        var newGlyphs = new ListView<Glyph>( glyphs, range.Start, range.Length );
        var newWhitepaces = new ListView<bool>( whitespaces, range.Start, range.Length );

        // Should we find the rest of the glyphs.
        if( wrapping != TextWrapping.NoWrap )
        {
          var start = range.Start + range.Length;

          for( int i = start; i < line.Length; i++ )
          {
            if( whitespaces[ i ] == false )
            {
              var offset = line.Length - i;

              var oldGlyphs = new ListView<Glyph>( glyphs, i, offset );
              var oldWhitespaces = new ListView<bool>( whitespaces, i, offset );

              rest = CreateGlyphLine( fontSize, typeface, oldGlyphs, oldWhitespaces );
              break;
            }
          }
        }

        return CreateGlyphLine( fontSize, typeface, newGlyphs, newWhitepaces );
      }
    }

    /// <summary>
    /// Lazily yields every wrapped segment of a line as a new line that shares the source glyph
    /// lists through ListView. With NoWrap there is exactly one segment.
    /// </summary>
    private static IEnumerable<GlyphLine> TruncateGlyphLine( GlyphLine line, TextWrapping wrapping, double maxWidth )
    {
      var fontSize = line.FontSize;
      var typeface = line.Typeface;
      var glyphs = line.Glyphs;
      var whitespaces = line.IsWhiteSpace;
      foreach( var range in GetRanges( line, wrapping, maxWidth ) )
      {
        var offset = range.Start;
        var count = range.Length;

        var newGlyps = new ListView<Glyph>( glyphs, offset, count );
        var newWhitespaces = new ListView<bool>( whitespaces, offset, count );

        yield return CreateGlyphLine( fontSize, typeface, newGlyps, newWhitespaces );
      }
    }

    /// <summary>
    /// Builds the line to show with an ellipsis. It scans glyphs while they fit in maxWidth and
    /// tracks trimPosition, the number of glyphs to keep so that they plus the ellipsis still fit.
    /// CharacterEllipsis moves it past each non-whitespace glyph, and WordEllipsis moves it to the
    /// end of each word. If the whole line fits and no ellipsis is forced, the line comes back
    /// unchanged. Otherwise the kept glyphs are followed by the ellipsis glyphs, and callers take
    /// the single yielded line with First().
    /// </summary>
    private static IEnumerable<GlyphLine> TrimGlyphLine( GlyphLine line, GlyphLine ellipsis, bool wordEllipsis, bool forceEllipsis, double maxWidth )
    {
      var ellipsisLength = 0;
      var ellipsisWidth = 0.0;
      if( ellipsis != null )
      {
        ellipsisLength = ellipsis.Length;
        ellipsisWidth = ellipsis.Size.Width;
      }

      var trimPosition = 0;
      var trimWidth = ellipsisWidth;
      var offset = 0;
      var totalWidth = 0.0;
      var limit = false;

      var glyphs = line.Glyphs;
      var whitespaces = line.IsWhiteSpace;
      for( int i = 0; i < glyphs.Count; i++ )
      {
        var glyphWidth = glyphs[ i ].Width;

        // If we reached the maximum allowed width, stop.
        if( ( totalWidth + glyphWidth ) > maxWidth )
          break;

        if( !limit )
        {
          // If ellipsis reached the maximum allowed width, stop but first.
          if( ( trimWidth + glyphWidth ) > maxWidth )
          {
            // From here on trimPosition is fixed. Scanning continues only to count how many glyphs
            // fit without the ellipsis.
            limit = true;

            // First iteration and ellipsis reached the maximum allowed width,
            // offset by one.
            if( trimPosition <= 0 )
              trimPosition = i;
          }
          else
          {
            if( wordEllipsis )
            {
              // A word ends where a whitespace follows a non-whitespace glyph, and the cut then
              // falls before that space.
              if( ( i > 0 ) && ( whitespaces[ i ] && ( whitespaces[ i - 1 ] == false ) ) )
                trimPosition = i;
            }
            else
            {
              // Spaces don't advance the cut, so no spaces are left before the ellipsis.
              if( !whitespaces[ i ] )
                trimPosition = i + 1;
            }

          }

          trimWidth += glyphWidth;
        }

        totalWidth += glyphWidth;
        offset = i + 1;
      }

      // Example: glyphs a to f each 5 wide, an ellipsis 8 wide, maxWidth 20 and CharacterEllipsis.
      // trimWidth goes 13, 18, then 23 would exceed 20, so trimPosition stays 2. Four glyphs fit
      // without the ellipsis, so offset is 4, not 6, and the result is ab followed by the
      // ellipsis, 18 wide.
      if( ( offset == line.Length ) && ( forceEllipsis == false ) )
      {
        // If the whole line fit.
        yield return line;
      }
      else
      {
        // Views over the first trimPosition glyphs and the whole ellipsis are joined without
        // copying, and CreateGlyphLine sums their widths.
        IList<Glyph> source = new ListView<Glyph>( glyphs, trimPosition );
        IList<bool> white = new ListView<bool>( line.IsWhiteSpace, trimPosition );

        if( ellipsisLength > 0 )
        {
          source = new ConcatView<Glyph>( source, new ListView<Glyph>( ellipsis.Glyphs, ellipsisLength ) );
          white = new ConcatView<bool>( white, new ListView<bool>( ellipsis.IsWhiteSpace, ellipsisLength ) );
        }

        yield return CreateGlyphLine( line.FontSize, line.Typeface, source, white );
      }
    }

    /// <summary>
    /// Splits a line into glyph index ranges, End exclusive, one per displayed line; an empty line
    /// yields a single empty range. Wrap breaks at the last whitespace, or inside a word when a
    /// segment has none. WrapWithOverflow breaks only at whitespace, so long words can exceed
    /// maxWidth. NoWrap yields one range.
    /// </summary>
    private static IEnumerable<Range> GetRanges( GlyphLine line, TextWrapping wrapping, double maxWidth )
    {
      // Source data.
      var glyphs = line.Glyphs;
      if( glyphs.Count <= 0 )
      {
        yield return new Range( 0, 0 );
        yield break;
      }

      if( wrapping == TextWrapping.Wrap )
      {
        // The index of the last blank character that is less than or equal to
        // the maximum width before wrap.
        var endAt = 0;

        // The current index in the glyph list.
        var current = 0;

        // The total width of the glyphs currently processed from start index
        // to end index.
        var width = 0.0;

        // The start index of the first glyph on the current line.
        var start = 0;

        // Tracks whether each character is a white space.
        var whitespaces = line.IsWhiteSpace;

        // Scan the text from start index.
        while( start < glyphs.Count )
        {
          // If the current index is less than the length of the string.
          if( current < glyphs.Count )
          {
            // Retrieve the width of the current character and add it to the
            // total width of the current line.
            width += glyphs[ current ].Width;

            // Keep track of the last blank character that is less than the
            // maximum width.
            if( whitespaces[ current ] )
              endAt = current;

            // If the width of the current line exceeds the maximum width
            // allowed, wrap the line on endAt.
            if( ( width > maxWidth ) && ( current > start ) )
            {
              // If there are no blank characters available less than the
              // maximum width, wrap the line at current index.
              if( endAt <= start )
              {
                // Set endAt to current character value to wrap at the next
                // break or initialize start value.
                endAt = current;
              }

              // The range stops before the whitespace at endAt, so that space isn't part of the
              // line. Each segment gets at least one glyph because a break needs current > start:
              // with maxWidth 3 and glyphs 5 wide, each glyph lands on its own line.
              yield return new Range( start, endAt );
              start = endAt;

              // Trim any trailing spaces.
              while( start < glyphs.Count )
              {
                if( !whitespaces[ start ] )
                  break;

                start++;
              }

              current = start;
              // The glyph at the new start already counts toward the next line's width, because
              // current is incremented right after this.
              width = ( start < glyphs.Count ) ? glyphs[ current ].Width : 0.0;
            }

            // Increment the index.
            current++;
            continue;
          }

          yield return new Range( start, current );
          start = current;
        }
      }
      else if( wrapping == TextWrapping.WrapWithOverflow )
      {
        // Here endAt is the scan index and current is the last whitespace seen. When there is no
        // whitespace past offset, no break happens and the line runs past maxWidth.
        var offset = 0;
        var current = 0;
        var endAt = 0;
        var width = 0.0;

        var whitespaces = line.IsWhiteSpace;
        while( offset < glyphs.Count )
        {
          if( endAt < glyphs.Count )
          {
            width += glyphs[ endAt ].Width;
            if( whitespaces[ endAt ] )
              current = endAt;

            if( ( width > maxWidth ) && ( current > offset ) )
            {
              yield return new Range( offset, current );

              offset = current;

              // Trim any trailing spaces.
              while( offset < glyphs.Count )
              {
                if( !whitespaces[ offset ] )
                  break;

                offset++;
              }

              endAt = offset;
              width = ( offset < glyphs.Count ) ? glyphs[ endAt ].Width : 0.0;
            }

            endAt++;
            continue;
          }

          yield return new Range( offset, endAt );
          offset = endAt;
        }
      }
      else
      {
        // Keeps the glyphs up to and including the one at which the running width reaches
        // maxWidth, so the segment may be wider than maxWidth. With widths of 5 and maxWidth 12 it
        // keeps three glyphs, 15 wide; later glyphs are dropped.
        var width = 0.0;
        var start = 0;
        var end = glyphs.Count; // TextWrapping.NoWrap
        for( int i = 0; i < glyphs.Count; i++ )
        {
          width += glyphs[ i ].Width;

          if( width >= maxWidth )
          {
            end = i + 1;
            break;
          }
        }

        yield return new Range( start, end );
      }
    }

    /// <summary>
    /// Splits text at \n, \r and \r\n, yielding character ranges without the break characters.
    /// Empty or null text gives one empty range, and a trailing break gives a final empty line: for
    /// a followed by \n the ranges are (0,1) and (2,2).
    /// </summary>
    private static IEnumerable<Range> GetTextLines( string text )
    {
      if( string.IsNullOrEmpty( text ) )
      {
        yield return new Range( 0, 0 );
        yield break;
      }

      var start = 0;
      var end = 0;
      do
      {
        var character = text[ end ];
        switch( character )
        {
        case '\n':
        case '\r':
          yield return new Range( start, end );
          {
            // Skip line feed and carriage return.
            var position = end + 1;

            // The following should be done to support windows line endings
            // composed of two characters (0x0D and 0x0A) and not the classic
            // single line feed characters used on Unix operating systems.
            if( character == '\r' )
            {
              if( position < text.Length && text[ position ] == '\n' )
              {
                start = position + 1;
              }
              else
              {
                start = position;
              }
            }
            else
            {
              start = position;
            }

            end = start;
          }
          break;
        default:
          end++;
          break;
        }
      } while( end < text.Length );

      yield return new Range( start, end );
    }

    /// <summary>
    /// An empty line built on the shared zero-length arrays; it still gets the typeface's line
    /// height.
    /// </summary>
    private static GlyphLine CreateGlyphLine( double fontSize, GlyphTypefaceLite typeface )
    {
      return CreateGlyphLine( fontSize, typeface, NoGlyph, NoWhiteSpace );
    }

    /// <summary>
    /// The width is the sum of the glyph advance widths. Returns null only when there is no
    /// typeface.
    /// </summary>
    private static GlyphLine CreateGlyphLine( double fontSize, GlyphTypefaceLite typeface, IList<Glyph> glyphs, IList<bool> isWhiteSpace )
    {
      if( typeface == null )
        return null;

      var width = glyphs.Sum( item => item.Width );

      return new GlyphLine( width, fontSize, typeface, glyphs, isWhiteSpace );
    }

    /// <summary>
    /// Field selectors passed to GlyphFieldAccessor when a GlyphRun is built.
    /// </summary>
    private static ushort GetGlyphId( Glyph glyph )
    {
      return glyph.Id;
    }

    private static double GetGlyphWidth( Glyph glyph )
    {
      return glyph.Width;
    }

    /// <summary>
    /// Measures a block as its widest line and its summed line heights, stopping once the height
    /// reaches the constraint. The crossing line is included, which matches where Render stops. A
    /// null or empty block measures as zero.
    /// </summary>
    private static Size Measure( GlyphBlock block, Size constraint, bool round, DpiScale dpi )
    {
      var desired = new Size();

      if( block == null )
        return desired;

      var lines = block.Lines;
      if( lines.Count <= 0 )
        return desired;

      foreach( var item in lines )
      {
        Size itemSize = item.Size;
        desired.Width = Math.Max( desired.Width, itemSize.Width );
        desired.Height += itemSize.Height;

        if( desired.Height >= constraint.Height )
          break;
      }

      if( round )
      {
        // must round RenderSize here. This is because, if the RenderSize is not rounded,
        // and we do not clip rendering outside the bounds, and there is a rect of equal size to
        // the TextBlockLite sharing its left edge, this TextBlockLite's bounds get rounded down during render
        // and result in the last pixel of text not being drawn.
        return RoundLayoutSize( desired, dpi );
      }

      return desired;
    }

    /// <summary>
    /// Fills the whole constraint with the background, then draws each line at x 0, one below
    /// another. It stops once the next line would start at or beyond the constraint height. Only
    /// the background is drawn when the foreground is missing or fully transparent.
    /// </summary>
    private static void Render( DrawingContext dc, GlyphBlock block, Size constraint, Brush background, Brush foreground, XmlLanguage language )
    {
      if( dc == null )
        return;

      dc.DrawRectangle( background, null, new Rect( constraint ) );

      if( ( block == null ) || ( foreground == null ) || ( foreground.Opacity <= 0.0 ) )
        return;

      var lines = block.Lines;
      var offset = new Size();
      for( int i = 0; i < lines.Count; i++ )
      {
        var line = lines[ i ];
        TextBlockLite.Render( dc, line, offset, foreground, language );

        offset.Height = offset.Height + line.Size.Height;
        if( offset.Height >= constraint.Height )
          break;
      }
    }

    /// <summary>
    /// Draws one line as a single GlyphRun. A translation is pushed only for a non-zero offset.
    /// Both the translation and the guideline set are popped in finally blocks, so pushes and pops
    /// on the context stay balanced even if drawing throws.
    /// </summary>
    private static void Render( DrawingContext dc, GlyphLine line, Size offset, Brush foreground, XmlLanguage language )
    {
      if( line.Length <= 0 )
        return;

      var size = line.Size;
      if( size.IsEmpty || ( size.Width <= 0.0 ) || ( size.Height <= 0.0 ) )
        return;

      var changed = ( offset.IsEmpty == false ) && ( ( offset.Width != 0.0 ) || ( offset.Height != 0.0 ) );
      if( changed )
      {
        var transform = new TranslateTransform( offset.Width, offset.Height );
        if( transform.CanFreeze )
          transform.Freeze();

        dc.PushTransform( transform );
      }

      try
      {
        var fontSize = line.FontSize;

        var typeface = line.Typeface.Typeface;
        // Baseline and underline position are in em units, so they are scaled by the font size.
        // Guidelines at both help snap them to pixels.
        var baseline = typeface.Baseline * fontSize;
        var underline = typeface.UnderlinePosition * fontSize;

        dc.PushGuidelineSet( TextBlockLite.CreateGuidelineSet( baseline, underline ) );

        try
        {
          // The glyph list is exposed as lists of ids and widths without copying. The widths are
          // already scaled to the font size, which is the unit AdvanceWidths expects.
          var indices = new GlyphFieldAccessor<ushort>( line.Glyphs, TextBlockLite.GetGlyphId );
          var widths = new GlyphFieldAccessor<double>( line.Glyphs, TextBlockLite.GetGlyphWidth );

          // BeginInit and EndInit let all properties be set before the run is validated as a
          // whole.
          GlyphRun run = new GlyphRun();
          ( ( ISupportInitialize )run ).BeginInit();
          run.GlyphTypeface = typeface;
          run.FontRenderingEmSize = fontSize;
          run.GlyphIndices = indices;
          run.BaselineOrigin = new Point( 0.0, baseline );
          run.AdvanceWidths = widths;
          run.Language = language;
          ( ( ISupportInitialize )run ).EndInit();

          dc.DrawGlyphRun( foreground, run );
        }
        finally
        {
          dc.Pop();
        }
      }
      finally
      {
        if( changed )
          dc.Pop();
      }
    }

    /// <summary>
    /// Horizontal guidelines at the baseline and underline; the set is frozen when possible.
    /// </summary>
    private static GuidelineSet CreateGuidelineSet( double baseline, double underline )
    {
      var guidelines = new GuidelineSet();
      var direction = guidelines.GuidelinesY;
      direction.Add( baseline );
      direction.Add( underline );

      if( guidelines.CanFreeze )
        guidelines.Freeze();

      return guidelines;
    }

    private static Size RoundLayoutSize( Size value, DpiScale dpi )
    {
      return new Size( RoundLayoutValue( value.Width, dpi.ScaleX ), RoundLayoutValue( value.Height, dpi.ScaleY ) );
    }

    /// <summary>
    /// Rounds up to whole device pixels; at scale 1 it is a plain ceiling. At other scales, a value
    /// of 10.3 at scale 1.5 becomes ceil(15.45) / 1.5 = 16 / 1.5, about 10.667. A NaN, infinite or
    /// near-maximum result returns the input unrounded.
    /// </summary>
    private static double RoundLayoutValue( double value, double dpiScale )
    {
      // If DPI == 1, don't use DPI-aware rounding.
      if( TextBlockLite.AreClose( dpiScale, 1.0 ) )
        return Math.Ceiling( value );

      var newValue = Math.Ceiling( value * dpiScale ) / dpiScale;

      // If we're rounding an infinity (invalid) value, then just return the original "value" unrounded.
      if( double.IsNaN( newValue ) || double.IsInfinity( newValue ) || AreClose( newValue, double.MaxValue ) )
        return value;

      return newValue;
    }

    /// <summary>
    /// True when the values are equal or differ by less than a fixed small absolute tolerance in
    /// either direction.
    /// </summary>
    private static bool AreClose( double x, double y )
    {
      if( x == y )
        return true;

      var delta = y - x;
      return ( ( delta < 0.000001530000000 ) && ( delta > -0.000001530000000 ) );
    }

    private static void OnFlowDirectionChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
    {
      var element = sender as TextBlockLite;
      if( element == null )
        return;

      element.InvalidateMeasure();
      element.InvalidateVisual();
    }

    /// <summary>
    /// Reads device pixels per unit from the composition target's transform. An element not
    /// connected to a presentation source is treated as scale 1.
    /// </summary>
    private DpiScale GetDpi()
    {
      var presentation = PresentationSource.FromVisual( this );
      var target = ( ( presentation != null ) ? presentation.CompositionTarget : null );
      if( target == null )
        return new DpiScale( 1.0, 1.0 );

      return new DpiScale( target.TransformToDevice.M11, target.TransformToDevice.M22 );
    }

    /// <summary>
    /// Resolves the GlyphTypeface once and keeps it until a font property other than size clears
    /// it; font size isn't part of the lookup. On failure m_typeface stays null and MeasureOverride
    /// uses the fallback.
    /// </summary>
    private void UpdateTypeface()
    {
      if( m_typeface != null )
        return;

      var typeface = new Typeface( this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch );

      var glyph = default( GlyphTypeface );
      if( typeface.TryGetGlyphTypeface( out glyph ) )
      {
        m_typeface = new GlyphTypefaceLite( glyph );
      }
      else
      {
        this.ClearTypeface();
      }
    }

    /// <summary>
    /// Built once per text, font and size. It stays null when a character has no glyph, and each
    /// later measure then tries to build it again.
    /// </summary>
    private void UpdateSourceBlock()
    {
      if( m_sourceBlock != null )
        return;

      if( m_typeface != null )
      {
        m_sourceBlock = TextBlockLite.CreateBlock( this.Text, m_typeface, this.FontSize );
      }
      else
      {
        this.ClearSourceBlock();
      }
    }

    /// <summary>
    /// Keeps the cached block when it was cut for exactly this constraint, or when it is the uncut
    /// source block and still fits. Otherwise the source is cut again, or the block is cleared when
    /// there is no source.
    /// </summary>
    private void UpdateRenderBlock( Size constraint )
    {
      if( m_renderBlock != null )
      {
        if( m_renderBlock.Constraint == constraint )
          return;

        if( ( m_renderBlock == m_sourceBlock ) && ( m_renderBlock.Size.Width <= constraint.Width ) && ( m_renderBlock.Size.Height <= constraint.Height ) )
          return;
      }

      if( m_sourceBlock != null )
      {
        m_renderBlock = TextBlockLite.CreateBlock( m_sourceBlock, constraint, this.TextTrimming, this.TextWrapping, m_ellipsisBlock );
      }
      else
      {
        this.ClearRenderBlock();
      }
    }

    /// <summary>
    /// The ellipsis is laid out with the same typeface and size as the text. It is null when the
    /// font has no glyph for it, and trimming then degrades to plain truncation.
    /// </summary>
    private void UpdateEllipsisBlock()
    {
      if( m_ellipsisBlock != null )
        return;

      if( m_typeface != null )
      {
        m_ellipsisBlock = TextBlockLite.CreateBlock( "…", m_typeface, this.FontSize );
      }
      else
      {
        this.ClearEllipsisBlock();
      }
    }

    /// <summary>
    /// Mirrors every text property onto the fallback child; does nothing on the glyph path.
    /// </summary>
    private void UpdateTextBlock()
    {
      if( m_textBlock == null )
        return;

      m_textBlock.Background = this.Background;
      m_textBlock.FlowDirection = this.FlowDirection;
      m_textBlock.FontFamily = this.FontFamily;
      m_textBlock.FontSize = this.FontSize;
      m_textBlock.FontStretch = this.FontStretch;
      m_textBlock.FontStyle = this.FontStyle;
      m_textBlock.FontWeight = this.FontWeight;
      m_textBlock.Foreground = this.Foreground;
      m_textBlock.Text = this.Text;
      m_textBlock.TextTrimming = this.TextTrimming;
      m_textBlock.TextWrapping = this.TextWrapping;
    }

    /// <summary>
    /// The child joins both the logical and the visual tree, and ClearTextBlock must remove it from
    /// both again.
    /// </summary>
    private void CreateTextBlock()
    {
      if( m_textBlock != null )
        return;

      m_textBlock = new TextBlock();
      this.AddLogicalChild( m_textBlock );
      this.AddVisualChild( m_textBlock );
    }

    private void ClearTypeface()
    {
      m_typeface = null;
    }

    private void ClearSourceBlock()
    {
      m_sourceBlock = null;
    }

    private void ClearRenderBlock()
    {
      m_renderBlock = null;
    }

    private void ClearEllipsisBlock()
    {
      m_ellipsisBlock = null;
    }

    private void ClearTextBlock()
    {
      if( m_textBlock == null )
        return;

      this.RemoveLogicalChild( m_textBlock );
      this.RemoveVisualChild( m_textBlock );
      m_textBlock = null;
    }

    /// <summary>
    /// Invalidates this element's automation peer and each peer reached through EventsSource, so
    /// their cached data is refreshed after a text change.
    /// </summary>
    private void InvalidatePeer()
    {
      var peer = UIElementAutomationPeer.FromElement( this );
      while( peer != null )
      {
        peer.InvalidatePeer();
        peer = peer.EventsSource;
      }
    }

    /// <summary>
    /// Shared empty lists for lines without glyphs.
    /// </summary>
    private static readonly Glyph[] NoGlyph = new Glyph[ 0 ];
    private static readonly bool[] NoWhiteSpace = new bool[ 0 ];

    #region Dependency properties

    /// <summary>
    /// Assigned in the static constructor; these null initializers run before its body.
    /// </summary>
    public static readonly DependencyProperty BackgroundProperty = null;
    public static readonly DependencyProperty FontFamilyProperty = null;
    public static readonly DependencyProperty FontSizeProperty = null;
    public static readonly DependencyProperty FontStyleProperty = null;
    public static readonly DependencyProperty FontWeightProperty = null;
    public static readonly DependencyProperty FontStretchProperty = null;
    public static readonly DependencyProperty ForegroundProperty = null;
    public static readonly DependencyProperty TextProperty = null;
    public static readonly DependencyProperty TextTrimmingProperty = null;
    public static readonly DependencyProperty TextWrappingProperty = null;

    #endregion

    #region Data members

    /// <summary>
    /// Null until resolved, and after any font change other than size.
    /// </summary>
    private GlyphTypefaceLite m_typeface;
    /// <summary>
    /// Uncut text layout. Null until built, or when the text can't be mapped to glyphs.
    /// </summary>
    private GlyphBlock m_sourceBlock;
    /// <summary>
    /// The source block cut to the last constraint. It may be the same instance as m_sourceBlock
    /// when the text fits.
    /// </summary>
    private GlyphBlock m_renderBlock;
    /// <summary>
    /// The ellipsis laid out as a one-line block.
    /// </summary>
    private GlyphBlock m_ellipsisBlock;
    /// <summary>
    /// Non-null only while the fallback is in use.
    /// </summary>
    private TextBlock m_textBlock;

    #endregion

    #region Types

    /// <summary>
    /// A glyph index plus an advance width. The width is in em units as read from the typeface, and
    /// in device-independent units once scaled in TryCreateGlyphLines. The hash uses only Id, which
    /// stays consistent with equality because equal glyphs share it.
    /// </summary>
    private struct Glyph
    {
      #region Constructors

      internal Glyph( ushort id, double width )
      {
        this.Id = id;
        this.Width = width;
      }

      #endregion

      #region Properties

      internal readonly ushort Id;
      internal readonly double Width;

      #endregion

      #region Methods

      #region Operators

      public static bool operator ==( Glyph x, Glyph y )
      {
        return ( x.Id == y.Id ) && ( x.Width == y.Width );
      }

      public static bool operator !=( Glyph x, Glyph y )
      {
        return !( x == y );
      }

      #endregion

      #region Object

      public override int GetHashCode()
      {
        return this.Id;
      }

      public override bool Equals( object obj )
      {
        if( ( obj == null ) || !( obj is Glyph ) )
          return false;

        return ( Glyph )obj == this;
      }

      #endregion

      #endregion
    }

    /// <summary>
    /// Half-open index range: Start inclusive, End exclusive, so Length is their difference.
    /// </summary>
    private struct Range : IEquatable<Range>
    {
      #region Constructors

      internal Range( int start, int end )
      {
        this.Start = start;
        this.End = end;
      }

      #endregion

      #region Properties

      internal readonly int Start;
      internal readonly int End;

      internal int Length
      {
        get
        {
          return this.End - this.Start;
        }
      }

      #endregion

      #region Methods

      #region Operators

      public static bool operator ==( Range x, Range y )
      {
        return x.Equals( y );
      }

      public static bool operator !=( Range x, Range y )
      {
        return !x.Equals( y );
      }

      #endregion

      #region Object

      public override int GetHashCode()
      {
        return this.Start;
      }

      public override bool Equals( object obj )
      {
        if( !( obj is Range ) )
          return false;

        return this.Equals( ( Range )obj );
      }

      #endregion

      #region IEquatable

      public bool Equals( Range obj )
      {
        return ( this.Start == obj.Start ) && ( this.End == obj.End );
      }

      #endregion

      #endregion
    }

    /// <summary>
    /// Immutable line of glyphs with per-glyph whitespace flags. Its height is the typeface's line
    /// height times the font size, whatever its content, so an empty line keeps its height. The
    /// glyph and flag lists must have the same count.
    /// </summary>
    private sealed class GlyphLine
    {
      #region Constructors

      internal GlyphLine( double width, double fontSize, GlyphTypefaceLite typeface, IList<Glyph> glyphs, IList<bool> isWhiteSpace )
      {
        if( width < 0.0 )
          throw new ArgumentException( "The width should be greater than or equal to zero.", "width" );

        if( typeface == null )
          throw new ArgumentNullException( "typeface" );

        if( glyphs == null )
          throw new ArgumentNullException( "glyphs" );

        if( isWhiteSpace == null )
          throw new ArgumentNullException( "isWhiteSpace" );

        if( isWhiteSpace.Count != glyphs.Count )
          throw new ArgumentException( "The number of glyphs must be the same.", "isWhiteSpace" );

        m_size = new Size( width, typeface.Typeface.Height * fontSize );
        m_fontSize = fontSize;

        m_glyphs = new System.Collections.ObjectModel.ReadOnlyCollection<Glyph>( glyphs );
        m_isWhitespace = isWhiteSpace;

        m_typeface = typeface;
      }

      #endregion

      #region Properties

      internal Size Size
      {
        get
        {
          return m_size;
        }
      }

      internal int Length
      {
        get
        {
          return m_glyphs.Count;
        }
      }

      internal double FontSize
      {
        get
        {
          return m_fontSize;
        }
      }

      internal IList<Glyph> Glyphs
      {
        get
        {
          return m_glyphs;
        }
      }

      internal IList<bool> IsWhiteSpace
      {
        get
        {
          return m_isWhitespace;
        }
      }

      internal GlyphTypefaceLite Typeface
      {
        get
        {
          return m_typeface;
        }
      }

      #endregion

      #region Data members

      private readonly Size m_size;
      private readonly double m_fontSize;
      private readonly IList<Glyph> m_glyphs;
      private readonly IList<bool> m_isWhitespace;
      private readonly GlyphTypefaceLite m_typeface;

      #endregion
    }

    /// <summary>
    /// Lines with their combined size and the constraint they were cut for, which is infinite for
    /// uncut blocks. UpdateRenderBlock compares Constraint to decide whether to reuse the block.
    /// </summary>
    private sealed class GlyphBlock
    {
      #region Constructors

      internal GlyphBlock( IList<GlyphLine> lines, Size size, Size constraint )
      {
        if( lines == null )
          throw new ArgumentNullException( "lines" );

        m_lines = lines;
        m_size = size;
        m_constraint = constraint;
      }

      #endregion

      #region Properties

      internal IList<GlyphLine> Lines
      {
        get
        {
          return m_lines;
        }
      }

      internal Size Size
      {
        get
        {
          return m_size;
        }
      }

      internal Size Constraint
      {
        get
        {
          return m_constraint;
        }
      }

      #endregion

      #region Data members

      private readonly IList<GlyphLine> m_lines;
      private readonly Size m_size;
      private readonly Size m_constraint;

      #endregion
    }

    /// <summary>
    /// Wraps a GlyphTypeface with a lookup from character code to glyph id and width. Equality
    /// follows the wrapped typeface.
    /// </summary>
    private sealed class GlyphTypefaceLite
    {
      #region Constructors

      internal GlyphTypefaceLite( GlyphTypeface typeface )
      {
        if( typeface == null )
          throw new ArgumentNullException( "typeface" );

        m_typeface = typeface;
        m_glyphs = new GlyphAccessor( typeface.CharacterToGlyphMap, typeface.AdvanceWidths );
      }

      #endregion

      #region Properties

      internal IDictionary<int, Glyph> CharToGlyph { get { return m_glyphs; } }
      internal GlyphTypeface Typeface { get { return m_typeface; } }

      #endregion

      #region Methods

      #region Operators

      public static bool operator ==( GlyphTypefaceLite x, GlyphTypefaceLite y )
      {
        if( ReferenceEquals( x, y ) )
          return true;

        if( ( ( object )x == null ) || ( ( object )y == null ) )
          return false;

        return object.Equals( x.m_typeface, y.m_typeface );
      }

      public static bool operator !=( GlyphTypefaceLite x, GlyphTypefaceLite y )
      {
        return !( x == y );
      }

      #endregion

      #region Object

      public override int GetHashCode()
      {
        return m_typeface.GetHashCode();
      }

      public override bool Equals( object obj )
      {
        var item = obj as GlyphTypefaceLite;
        if( item == null )
          return false;

        return item == this;
      }

      #endregion

      #endregion

      #region Data members

      private readonly IDictionary<int, Glyph> m_glyphs;
      private readonly GlyphTypeface m_typeface;

      #endregion

      #region Auxiliary types

      /// <summary>
      /// Read-only dictionary view that joins CharacterToGlyphMap and AdvanceWidths without copying
      /// them. Every mutating member throws.
      /// </summary>
      private sealed class GlyphAccessor : IDictionary<int, Glyph>
      {
        #region Constructors

        internal GlyphAccessor( IDictionary<int, ushort> charToGlyph, IDictionary<ushort, double> glyphWidth )
        {
          m_charToGlyph = charToGlyph;
          m_glyphWidth = glyphWidth;
        }

        #endregion

        #region IDictionary

        public int Count
        {
          get
          {
            return m_charToGlyph.Count;
          }
        }

        public Glyph this[ int key ]
        {
          get
          {
            var glyph = default( Glyph );
            if( this.TryGetValue( key, out glyph ) )
              return glyph;

            throw new KeyNotFoundException();
          }
          set
          {
            throw new NotSupportedException();
          }
        }

        ICollection<int> IDictionary<int, Glyph>.Keys
        {
          get
          {
            throw new NotSupportedException();
          }
        }

        ICollection<Glyph> IDictionary<int, Glyph>.Values
        {
          get
          {
            throw new NotSupportedException();
          }
        }

        /// <summary>
        /// Succeeds only when the character maps to a glyph id and that id has an advance width.
        /// </summary>
        public bool TryGetValue( int key, out Glyph value )
        {
          value = default( Glyph );
          var glyph = default( ushort );
          if( !m_charToGlyph.TryGetValue( key, out glyph ) )
            return false;

          var width = default( double );
          if( !m_glyphWidth.TryGetValue( glyph, out width ) )
            return false;

          value = new Glyph( glyph, width );
          return true;
        }

        void IDictionary<int, Glyph>.Add( int key, Glyph value )
        {
          throw new NotSupportedException();
        }

        bool IDictionary<int, Glyph>.ContainsKey( int key )
        {
          var value = default( Glyph );
          return this.TryGetValue( key, out value );
        }

        bool IDictionary<int, Glyph>.Remove( int key )
        {
          throw new NotSupportedException();
        }

        #endregion

        #region ICollection

        bool ICollection<KeyValuePair<int, Glyph>>.IsReadOnly
        {
          get
          {
            return true;
          }
        }

        void ICollection<KeyValuePair<int, Glyph>>.Add( KeyValuePair<int, Glyph> item )
        {
          throw new NotSupportedException();
        }

        void ICollection<KeyValuePair<int, Glyph>>.Clear()
        {
          throw new NotSupportedException();
        }

        bool ICollection<KeyValuePair<int, Glyph>>.Contains( KeyValuePair<int, Glyph> item )
        {
          throw new NotSupportedException();
        }

        void ICollection<KeyValuePair<int, Glyph>>.CopyTo( KeyValuePair<int, Glyph>[] array, int index )
        {
          throw new NotSupportedException();
        }

        bool ICollection<KeyValuePair<int, Glyph>>.Remove( KeyValuePair<int, Glyph> item )
        {
          throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable

        /// <summary>
        /// Enumerates the mapped characters, skipping any whose glyph has no advance width.
        /// </summary>
        public IEnumerator<KeyValuePair<int, Glyph>> GetEnumerator()
        {
          foreach( var item in m_charToGlyph )
          {
            var glyph = item.Value;
            var width = default( double );
            if( m_glyphWidth.TryGetValue( glyph, out width ) )
              yield return new KeyValuePair<int, Glyph>( item.Key, new Glyph( glyph, width ) );
          }
        }

        // IEnumerable.GetEnumerator
        IEnumerator IEnumerable.GetEnumerator()
        {
          return this.GetEnumerator();
        }

        #endregion

        #region Data members

        private readonly IDictionary<int, ushort> m_charToGlyph;
        private readonly IDictionary<ushort, double> m_glyphWidth;

        #endregion
      }

      #endregion
    }

    /// <summary>
    /// Device pixels per device-independent unit on each axis; 1.0 means no scaling.
    /// </summary>
    private struct DpiScale
    {
      #region Constructors

      internal DpiScale( double scaleX, double scaleY )
      {
        this.ScaleX = scaleX;
        this.ScaleY = scaleY;
      }

      #endregion

      #region Data members

      internal readonly double ScaleX;
      internal readonly double ScaleY;

      #endregion
    }

    /// <summary>
    /// Read-only IList view over the BitArray built for each line. Only Count and the indexer work;
    /// enumerating throws.
    /// </summary>
    private sealed class BitArrayWrapper : IList<bool>
    {
      #region Constructors

      internal BitArrayWrapper( BitArray collection )
      {
        m_collection = collection;
      }

      #endregion

      #region IList

      public int Count
      {
        get
        {
          return m_collection.Count;
        }
      }

      public bool this[ int index ]
      {
        get
        {
          return m_collection[ index ];
        }
        set
        {
          throw new NotSupportedException();
        }
      }

      bool ICollection<bool>.IsReadOnly
      {
        get
        {
          return true;
        }
      }

      int IList<bool>.IndexOf( bool item )
      {
        throw new NotSupportedException();
      }

      void IList<bool>.Insert( int index, bool item )
      {
        throw new NotSupportedException();
      }

      void IList<bool>.RemoveAt( int index )
      {
        throw new NotSupportedException();
      }

      void ICollection<bool>.Add( bool item )
      {
        throw new NotSupportedException();
      }

      void ICollection<bool>.Clear()
      {
        throw new NotSupportedException();
      }

      bool ICollection<bool>.Contains( bool item )
      {
        throw new NotSupportedException();
      }

      void ICollection<bool>.CopyTo( bool[] array, int index )
      {
        throw new NotSupportedException();
      }

      bool ICollection<bool>.Remove( bool item )
      {
        throw new NotSupportedException();
      }

      #endregion

      #region IEnumerable

      // IEnumerable<bool>.GetEnumerator
      IEnumerator<bool> IEnumerable<bool>.GetEnumerator()
      {
        throw new NotSupportedException();
      }

      // IEnumerable.GetEnumerator
      IEnumerator IEnumerable.GetEnumerator()
      {
        throw new NotSupportedException();
      }

      #endregion

      #region Data members

      private readonly BitArray m_collection;

      #endregion
    }

    /// <summary>
    /// A window of length items starting at offset in the source, read through without copying; the
    /// two-argument form is a prefix. Used to slice lines and to take the leading glyphs before an
    /// ellipsis.
    /// </summary>
    private sealed class ListView<T> : IList<T>
    {
      #region Constructors

      internal ListView( IList<T> source, int length ) : this( source, 0, length )
      {

      }

      internal ListView( IList<T> source, int offset, int length )
      {
        m_source = source;
        m_offset = offset;
        m_length = length;
      }

      #endregion

      #region IList

      public int Count
      {
        get
        {
          return m_length;
        }
      }

      public T this[ int index ]
      {
        get
        {
          if( index >= this.Count )
            throw new ArgumentOutOfRangeException();

          return m_source[ m_offset + index ];
        }
        set
        {
          throw new NotSupportedException();
        }
      }

      bool ICollection<T>.IsReadOnly
      {
        get
        {
          return true;
        }
      }

      int IList<T>.IndexOf( T item )
      {
        throw new NotSupportedException();
      }

      void IList<T>.Insert( int index, T item )
      {
        throw new NotSupportedException();
      }

      void IList<T>.RemoveAt( int index )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.Add( T item )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.Clear()
      {
        throw new NotSupportedException();
      }

      bool ICollection<T>.Contains( T item )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.CopyTo( T[] array, int index )
      {
        throw new NotSupportedException();
      }

      bool ICollection<T>.Remove( T item )
      {
        throw new NotSupportedException();
      }

      #endregion

      #region IEnumerable

      IEnumerator<T> IEnumerable<T>.GetEnumerator()
      {
        var count = this.Count;
        for( int i = 0; i < count; i++ )
          yield return this[ i ];
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return ( ( IList<T> )this ).GetEnumerator();
      }

      #endregion

      #region Data members

      private readonly IList<T> m_source;
      private readonly int m_offset;
      private readonly int m_length;

      #endregion
    }

    /// <summary>
    /// Read-only list that reads the first list and then the second as one sequence. Used to append
    /// the ellipsis glyphs to a trimmed line.
    /// </summary>
    private sealed class ConcatView<T> : IList<T>
    {
      #region Constructors

      internal ConcatView( IList<T> first, IList<T> last )
      {
        m_first = first;
        m_last = last;
      }

      #endregion

      #region IList

      public int Count
      {
        get
        {
          return ( m_first.Count + m_last.Count );
        }
      }

      public T this[ int index ]
      {
        get
        {
          if( index >= this.Count )
            throw new ArgumentOutOfRangeException();

          // Indexes below the first list's count go to that list, and the rest are shifted into
          // the second. With 3 and 2 items, index 4 reads the second list's index 1.
          var offset = m_first.Count;
          if( index < offset )
            return m_first[ index ];

          return m_last[ index - offset ];
        }
        set
        {
          throw new NotSupportedException();
        }
      }

      bool ICollection<T>.IsReadOnly
      {
        get
        {
          return true;
        }
      }

      int IList<T>.IndexOf( T item )
      {
        throw new NotSupportedException();
      }

      void IList<T>.Insert( int index, T item )
      {
        throw new NotSupportedException();
      }

      void IList<T>.RemoveAt( int index )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.Add( T item )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.Clear()
      {
        throw new NotSupportedException();
      }

      bool ICollection<T>.Contains( T item )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.CopyTo( T[] array, int index )
      {
        throw new NotSupportedException();
      }

      bool ICollection<T>.Remove( T item )
      {
        throw new NotSupportedException();
      }

      #endregion

      #region IEnumerable

      IEnumerator<T> IEnumerable<T>.GetEnumerator()
      {
        var count = this.Count;
        for( int i = 0; i < count; i++ )
          yield return this[ i ];
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return ( ( IList<T> )this ).GetEnumerator();
      }

      #endregion

      #region Data members

      private readonly IList<T> m_first;
      private readonly IList<T> m_last;

      #endregion
    }

    /// <summary>
    /// Projects one field of each Glyph, giving the ushort ids and double widths a GlyphRun takes.
    /// The values are computed on each access from the shared glyph list.
    /// </summary>
    private sealed class GlyphFieldAccessor<T> : IList<T>
    {
      #region Constructors

      internal GlyphFieldAccessor( IList<Glyph> source, Func<Glyph, T> accessor )
      {
        m_source = source;
        m_accessor = accessor;
        m_comparer = EqualityComparer<T>.Default;
      }

      #endregion

      #region IList

      public int Count
      {
        get
        {
          return m_source.Count;
        }
      }

      public T this[ int index ]
      {
        get
        {
          return m_accessor( m_source[ index ] );
        }
        set
        {
          throw new NotSupportedException();
        }
      }

      bool ICollection<T>.IsReadOnly
      {
        get
        {
          return true;
        }
      }

      int IList<T>.IndexOf( T item )
      {
        var count = m_source.Count;
        for( int i = 0; i < count; i++ )
        {
          if( m_comparer.Equals( this[ i ], item ) )
            return i;
        }

        return -1;
      }

      void IList<T>.Insert( int index, T item )
      {
        throw new NotSupportedException();
      }

      void IList<T>.RemoveAt( int index )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.Add( T item )
      {
        throw new NotSupportedException();
      }

      void ICollection<T>.Clear()
      {
        throw new NotSupportedException();
      }

      bool ICollection<T>.Contains( T item )
      {
        return ( ( IList<T> )this ).IndexOf( item ) >= 0;
      }

      /// <summary>
      /// Checks that the target has room for every item from index on before copying.
      /// </summary>
      void ICollection<T>.CopyTo( T[] array, int index )
      {
        if( array == null )
          throw new ArgumentNullException( "array" );

        if( index < 0 )
          throw new ArgumentOutOfRangeException();

        if( index + this.Count > array.Length )
          throw new ArgumentException();

        var count = m_source.Count;
        for( int i = 0; i < count; i++ )
          array[ i + index ] = this[ i ];
      }

      bool ICollection<T>.Remove( T item )
      {
        throw new NotSupportedException();
      }

      #endregion

      #region IEnumerable

      IEnumerator<T> IEnumerable<T>.GetEnumerator()
      {
        return m_source.Select( item => new { item, value = m_accessor( item ) } ).Select( item => item.value ).GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return ( ( IList<T> )this ).GetEnumerator();
      }

      #endregion

      #region Data members

      private readonly IList<Glyph> m_source;
      private readonly Func<Glyph, T> m_accessor;
      private readonly IEqualityComparer<T> m_comparer;

      #endregion
    }

    #endregion
  }
}
