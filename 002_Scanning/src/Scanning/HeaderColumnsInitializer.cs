/*
 * Rebuilds a data grid's columns from a set of header parameter types. InitColumns empties the
 * grid and adds one text column per parameter in ascending enum order. The shared base factory
 * builds each column, with the column kind chosen by the caller's getColumnType callback.
 * AddParameterColumn sets the header from the key "Parameters_" plus the enum member name, then
 * picks a fixed width per type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Components.Controls.DataGridColumns;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    sealed class HeaderColumnsInitializer: ColumnFactoryBase,IHeaderColumnInitializer
    {
        public void InitColumns(BaseDataGrid dataGrid, Func<HeaderParameterType, ColumnType> getColumnType, HashSet<HeaderParameterType> parameters)
        {
            // Clearing first makes each call a full replacement, so repeating it with the same set
            // leaves no duplicate columns.
            dataGrid.Columns.Clear();

            // A HashSet has no defined order, so sorting by enum value makes the column order
            // independent of how the set was filled.
            foreach (var item in parameters.OrderBy(x => x))
            {
                AddParameterColumn(item, dataGrid, getColumnType);
            }
        }

        void AddParameterColumn(HeaderParameterType headerParameterType, BaseDataGrid dataGrid, Func<HeaderParameterType, ColumnType> getColumnType)
        {
            var column = CreateTextColumn(headerParameterType, getColumnType(headerParameterType));
            SetColumnHeader($"Parameters_{headerParameterType}", column);

            // Position gets 60, Value 700, FromURL 250, and any other type 130.
            switch (headerParameterType)
            {
                case HeaderParameterType.Position:
                    column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(60);
                    break;
                case HeaderParameterType.Value:
                    column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(700);
                    break;
                case HeaderParameterType.FromURL:
                    column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(250);
                    break;
                default:
                    column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(130);
                    break;
            }

            dataGrid.Columns.Add(column);
        }
    }
}
