using System;

namespace VelneRio.Components.Controls.DataGrids
{
    /// <summary>
    /// A click on a grid cell: the row's item and the enum value the cell's column was made with.
    /// </summary>
    internal sealed class GridEventArgs : EventArgs
    {
        public GridEventArgs(object item, Enum parameter)
        {
            Item = item;
            Parameter = parameter;
        }

        public object Item { get; private set; }

        public Enum Parameter { get; private set; }
    }
}
