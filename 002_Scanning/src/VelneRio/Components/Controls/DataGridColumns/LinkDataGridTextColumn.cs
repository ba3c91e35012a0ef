using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VelneRio.Components.Controls.DataGridColumns
{
    /// <summary>
    /// A text column whose cells read as links: the grid raises its link events for clicks on them.
    /// </summary>
    internal sealed class LinkDataGridTextColumn : BaseDataGridTextColumn
    {
        public LinkDataGridTextColumn(string fieldName, Enum type)
            : base(fieldName, type)
        {
            ElementStyle = new Style(typeof(TextBlock))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, Brushes.Blue),
                    new Setter(TextBlock.TextDecorationsProperty, TextDecorations.Underline),
                    new Setter(FrameworkElement.CursorProperty, Cursors.Hand)
                }
            };
        }
    }
}
