using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.DataGrid;

namespace VelneRio.Components.Controls.DataGridColumns
{
    /// <summary>
    /// A text column bound to one field of the row and keyed by the enum value it shows. The field
    /// holds a cell: the column shows its text V and gives it the cell's style, or its own.
    /// </summary>
    internal class BaseDataGridTextColumn : Column
    {
        public BaseDataGridTextColumn(string fieldName, Enum type)
        {
            FieldName = fieldName;
            Type = type;
            Binding = new Binding(fieldName + ".V");
        }

        public Enum Type { get; private set; }

        public bool IsVisible
        {
            get { return Visibility == Visibility.Visible; }
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var element = base.GenerateElement(cell, dataItem);
            element.SetBinding(FrameworkElement.StyleProperty, new Binding(FieldName + ".Style") { TargetNullValue = ElementStyle, FallbackValue = ElementStyle });
            return element;
        }
    }
}
