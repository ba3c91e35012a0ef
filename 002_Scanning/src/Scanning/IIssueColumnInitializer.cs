/*
 * Sets up BaseDataGrid columns for a set of issue parameters, with a function mapping each
 * parameter to its ColumnType.
 */
using System;
using System.Collections.Generic;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    interface IIssueColumnInitializer
    {
        void InitColumns(BaseDataGrid dataGrid, Func<IssueParameterType, ColumnType> getColumnType,
            HashSet<IssueParameterType> parameters);
    }
}
