using System.Windows;
using VelneRio.Extensions;

namespace VelneRio.Utils
{
    /// <summary>
    /// A cell whose style can change after it is shown, as the page-rank states do.
    /// </summary>
    internal class StyledCell : ParameterValue
    {
        public StyledCell(object value, Style style, string format) : base(value, style, format)
        {
        }

        public void SetStyle(Style style)
        {
            Style = style;
        }
    }

    internal sealed class NumberCell : StyledCell
    {
        public NumberCell(int value, Style style, string format) : base(value, style, format)
        {
        }
    }

    internal sealed class TextCell : StyledCell
    {
        public TextCell(string value, Style style, string format) : base(value, style, format)
        {
        }
    }
}
