/*
 * Sets up columns on several BaseDataGrid instances from a ParameterFilter state and a ColumnType
 * mapping, and separately updates those grids' column text.
 */
using System;
using System.Collections.Generic;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    interface IScanColumnInitializer
    {
        void InitScanColumns(ParameterFilter parametersState, List<BaseDataGrid> dataGrids,
            Func<ParameterType, ColumnType> getColumnType);

        void UpdateColumnsText(List<BaseDataGrid> dataGrids);
    }
}
