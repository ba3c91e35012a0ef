/*
 * InitDataGrid sets up a BaseDataGrid for page rank parameters using a function that maps each one
 * to a ColumnType.
 */
using System;
using System.Collections.Generic;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
    interface IPageRankColumnInitializer
    {
        void InitDataGrid(BaseDataGrid dataGrid, Func<PageRankParameterType, ColumnType> getColumnType,
            HashSet<PageRankParameterType> parameters);

        /// <summary>
        /// Adds one parameter's column; unlike InitDataGrid, it takes no grid argument.
        /// </summary>
        void AddColumn(Func<PageRankParameterType, ColumnType> getColumnType, PageRankParameterType parameter);
    }
}
