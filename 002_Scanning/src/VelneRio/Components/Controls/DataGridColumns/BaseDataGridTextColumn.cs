using System;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace VelneRio.Components.Controls.DataGridColumns
{
    /// <summary>
    /// A text column bound to one field of the row and keyed by the enum value it shows.
    /// </summary>
    internal class BaseDataGridTextColumn : Column
    {
        public BaseDataGridTextColumn(string fieldName, Enum type)
        {
            FieldName = fieldName;
            Type = type;
        }

        public Enum Type { get; private set; }

        public bool IsVisible
        {
            get { return Visibility == Visibility.Visible; }
        }
    }
}
