/*
 * Rebuilds a data grid's columns for a set of issue parameter types. InitColumns clears the grid
 * and adds one text column per parameter, sorted by enum value. Each column has its kind from
 * getColumnType, a header key of "Parameters_" plus the member name, and a width chosen per type.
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
    sealed class IssueColumnsInitializer: ColumnFactoryBase, IIssueColumnInitializer
	{
		public void InitColumns(BaseDataGrid dataGrid, Func<IssueParameterType, ColumnType> getColumnType, HashSet<IssueParameterType> parameters)
		{
			dataGrid.Columns.Clear();

			// Sorting gives a fixed left-to-right order regardless of the set's enumeration order.
			foreach (var item in parameters.OrderBy(x => x))
			{
				AddParameterColumn(item, dataGrid, getColumnType);
			}
		}

		void AddParameterColumn(IssueParameterType issueParameterType, BaseDataGrid dataGrid, Func<IssueParameterType, ColumnType> getColumnType)
		{
			var column = CreateTextColumn(issueParameterType, getColumnType(issueParameterType));
			SetColumnHeader($"Parameters_{issueParameterType}", column);

			// Position gets 60, FromURL 275, and every other type 250.
			switch (issueParameterType)
			{
				case IssueParameterType.Position:
					column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(60);
					break;
				case IssueParameterType.FromURL:
					column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(275);
					break;
				default:
					column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(250);
					break;
			}
			dataGrid.Columns.Add(column);
		}
	}
}
