/*
 * Sets up BaseDataGrid columns for a set of sitemap parameters, with a function mapping each
 * parameter to its ColumnType.
 */
using System;
using System.Collections.Generic;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    interface ISitemapColumnInitializer
    {
        void InitColumns(BaseDataGrid dataGrid, Func<SitemapParameterType, ColumnType> getColumnType,
            HashSet<SitemapParameterType> parameters);
    }
}
