/*
 * Sets up BaseDataGrid columns for a set of redirect parameters, with a function mapping each
 * parameter to its ColumnType.
 */
using System;
using System.Collections.Generic;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    interface IRedirectColumnInitializer
    {
        void InitColumns(BaseDataGrid dataGrid, Func<RedirectParameterType, ColumnType> getColumnType,
            HashSet<RedirectParameterType> parameters);
    }
}
