using System.Windows;
using VelneRio.Utils;

namespace VelneRio.Common.Extensions
{
    /// <summary>
    /// A page-rank value cell, shown with the accuracy the format gives.
    /// </summary>
    internal sealed class DisplayableValue : StyledCell
    {
        public DisplayableValue(double value, Style style, string format) : base(value, style, format)
        {
        }
    }
}
