/*
 * Turns left presses on link cells into grid events, and adds static helpers for a grid's columns
 * and sorting. A press is traced up from its source element to the cell that holds it. Only cells
 * of a LinkDataGridTextColumn raise an event, which carries the cell's DataContext and the
 * column's Type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VelneRio.Components.Controls.DataGridColumns;
using Xceed.Wpf.DataGrid;

namespace VelneRio.Components.Controls.DataGrids
{
    /// <summary>
    /// The application's grid. A click on a link cell raises LinkClick, a double click on one
    /// raises CellDoubleClick, each with the row's item and the column's enum value.
    /// </summary>
    internal class BaseDataGrid : DataGridControl
    {
        public event Action<GridEventArgs> LinkClick;

        public event Action<GridEventArgs> CellDoubleClick;

        public List<T> GetSelectedRows<T>()
        {
            return SelectedItems.OfType<T>().ToList();
        }

        /// <summary>
        /// The columns that hold the extender columns beside the parameter columns.
        /// </summary>
        public static ObservableCollection<ColumnBase> ExtendDefaultDataGridPart(BaseDataGrid dataGrid)
        {
            return dataGrid.Columns;
        }

        public static void RemoveExtendersColumns(ObservableCollection<ColumnBase> columns)
        {
            // Every column that is not a BaseDataGridTextColumn is removed, so link columns stay.
            // ToList copies the matches first, because removing items while enumerating the live
            // collection would throw.
            foreach (var column in columns.Where(x => !(x is BaseDataGridTextColumn)).ToList())
                columns.Remove(column);
        }

        public static IEnumerable<BaseDataGrid> GetDataGridRootContainers(BaseDataGrid dataGrid)
        {
            yield return dataGrid;
        }

        public static void DisableDataGridSorting(IEnumerable<BaseDataGrid> dataGrids)
        {
            foreach (var dataGrid in dataGrids)
            {
                dataGrid.CanUserSortColumns = false;
                dataGrid.Items.SortDescriptions.Clear();
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            var cell = FindCell(e.OriginalSource as DependencyObject);
            var column = cell?.Column as LinkDataGridTextColumn;
            if (column == null)
                return;

            var args = new GridEventArgs(cell.DataContext, column.Type);
            // ClickCount is 2 on the second press of a double click, so that press raises
            // CellDoubleClick. The first press of the same double click has already raised
            // LinkClick.
            if (e.ClickCount == 2)
                CellDoubleClick?.Invoke(args);
            else
                LinkClick?.Invoke(args);
        }

        private static DataGridCell FindCell(DependencyObject element)
        {
            // Non-visual elements such as text runs have no visual parent, so their logical parent
            // is followed. The walk ends at a cell, or at null if no cell is found.
            while (element != null && !(element is DataGridCell))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return (DataGridCell)element;
        }
    }
}
