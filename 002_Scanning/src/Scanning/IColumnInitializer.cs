/*
 * Sets up BaseDataGrid columns for a set of canonical chain parameters, with a caller-supplied
 * function mapping a parameter to its ColumnType.
 */
using System;
using VelneRio.Models.Types;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.ViewModels.Types;
using System.Collections.Generic;

namespace Scanning
{
    interface IColumnInitializer
    {
        void InitColumns(BaseDataGrid dataGrid, Func<CanonicalChainParameterType, ColumnType> getColumnType,
            HashSet<CanonicalChainParameterType> parameters);
    }
}
