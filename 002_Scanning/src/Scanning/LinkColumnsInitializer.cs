/*
 * Rebuilds a data grid's columns for a set of link parameter types. InitColumns clears the grid
 * and adds one text column per parameter. Each column has its kind from getColumnType, a header
 * key of "Parameters_" plus the member name, and a width picked by a chain of checks.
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
    sealed class LinkColumnsInitializer:ColumnFactoryBase,ILinkColumnInitializer
    {
	    /// <summary>
	    /// Types that share the 275 width; filled once in the constructor and only read afterwards.
	    /// </summary>
	    readonly LinkParameterType[] _mainWidth;

	    public LinkColumnsInitializer()
	    {
		    _mainWidth = new[]{ LinkParameterType.URL,LinkParameterType.FromURL};
	    }

	    public void InitColumns(BaseDataGrid dataGrid, Func<LinkParameterType, ColumnType> getColumnType, HashSet<LinkParameterType> parameters)
		{
			dataGrid.Columns.Clear();
			
			// Columns are added in the set's own enumeration order; nothing here sorts them.
			foreach (var item in parameters)
			{
				AddParameterColumn(item, dataGrid, getColumnType);
			}
		}

		void AddParameterColumn(LinkParameterType linkParameterType,BaseDataGrid dataGrid, Func<LinkParameterType, ColumnType> getColumnType)
		{
			var column = CreateTextColumn(linkParameterType, getColumnType(linkParameterType));
			SetColumnHeader($"Parameters_{linkParameterType}", column);
			// Checks run in order: Position, then URL or FromURL, then OriginURL. For example,
			// OriginURL gets 375, and a type matching none of them gets 130.
			if (linkParameterType == LinkParameterType.Position)
				column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(60);
			else if (_mainWidth.Contains(linkParameterType))
				column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(275);
			else if (linkParameterType == LinkParameterType.OriginURL)
				column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(375);
			else column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(130);
			dataGrid.Columns.Add(column);
		}
    }
}
