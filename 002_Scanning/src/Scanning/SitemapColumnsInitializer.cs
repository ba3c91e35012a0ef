/*
 * Clears the sitemap grid and adds one text column per chosen parameter, sorted by enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    /// <summary>
    /// Rebuilds the sitemap grid from scratch on every call, one column per chosen parameter in
    /// enum order.
    /// </summary>
    sealed class SitemapColumnsInitializer : ColumnFactoryBase, ISitemapColumnInitializer
    {
        public void InitColumns(BaseDataGrid dataGrid, Func<SitemapParameterType, ColumnType> getColumnType, HashSet<SitemapParameterType> parameters)
        {
            dataGrid.Columns.Clear();

            // Sorting makes the column order independent of the set's order.
            foreach (var parameter in parameters.OrderBy(x => x))
            {
                var column = CreateTextColumn(parameter, getColumnType(parameter));
                // Each header text comes from the resource keyed by the parameter's name.
                SetColumnHeader($"XMLSitemap_Parameter_TextBlock_{parameter}", column);
                // Position gets a narrow 60-wide column; every other parameter gets 200.
                column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(parameter == SitemapParameterType.Position ? 60 : 200);
                dataGrid.Columns.Add(column);
            }
        }
    }
}
