/*
 * Keeps the columns of several scan data grids in step with a parameter filter. InitScanColumns
 * works out which parameter types were added and removed. For each grid it then drops columns of
 * deleted types, adds columns for new types not already present, renumbers every column's visible
 * position in type order, and fixes two columns. AddParameterColumn takes the width from the
 * injected parameter info provider. UpdateColumnsText reapplies header text to existing columns
 * with the same "Parameters_<type>" key.
 */
using System.Collections.Generic;
using System.Linq;
using VelneRio.Components.Controls.DataGridColumns;
using VelneRio.Components.Controls.DataGrids;
using static VelneRio.Components.Controls.DataGrids.BaseDataGrid;
using VelneRio.ViewModels.Types;
using VelneRio.Models.Types;


namespace Scanning
{
    sealed class ScanColumnsInitializer : ColumnFactoryBase, IScanColumnInitializer
    {
        readonly IParameterInfoProvider _parametersInfo;

        public ScanColumnsInitializer(IParameterInfoProvider parametersInfo)
        {
            _parametersInfo = parametersInfo;
        }

        public void InitScanColumns(ParameterFilter parametersState, List<BaseDataGrid> dataGrids, System.Func<ParameterType, ColumnType> getColumnType)
        {
            HashSet<ParameterType> deleted, added;
            // Severities holds the previously shown set. When it is present, only the
            // difference is applied, so a parameter that is in both sets is neither removed nor
            // re-added.
            var opened=parametersState.Severities;
            if (opened != null)
            {
                // Example: previous {A, B} and current {B, C} give added {C} and deleted {A}, and
                // B stays untouched.
                added = new HashSet<ParameterType>(parametersState.Parameters);
                added.ExceptWith(opened);
                deleted = new HashSet<ParameterType>(opened);
                deleted.ExceptWith(parametersState.Parameters);
            }
            else
            {
                // With no previous set, nothing is removed and every current parameter counts as
                // added. Here added is the Parameters set itself, not a copy, and it is only read
                // below.
                deleted = new HashSet<ParameterType>();
                var state = parametersState.Parameters;
                added = state;
            }
            // Extender columns are removed only when something was added or removed. Sorting is
            // disabled and columns are reordered for every grid either way.
            bool hasChanges = added.Count > 0 || deleted.Count > 0;
            var enumerator1 = dataGrids.GetEnumerator();
            try
            {
                while (enumerator1.MoveNext())
                {
                    var dataGrid = enumerator1.Current;
                    if (hasChanges)
                        RemoveExtendersColumns(ExtendDefaultDataGridPart(dataGrid));

                    DisableDataGridSorting(GetDataGridRootContainers(dataGrid));

                    // Cast needs every column to be a BaseDataGridTextColumn, or it throws. The
                    // snapshot lets the Remove loop below avoid changing the collection it
                    // enumerates.
                    var defaultColumns = dataGrid.Columns.Cast<BaseDataGridTextColumn>().ToList();
                    var removedColumns =
                        defaultColumns.Where(x => deleted.Contains((ParameterType) x.Type)).ToList();

                    var enumerator2 = removedColumns.GetEnumerator();
                    try
                    {
                        while (enumerator2.MoveNext())
                        {
                            var removedColumn = enumerator2.Current;
                            dataGrid.Columns.Remove(removedColumn);
                        }
                    }
                    finally
                    {
                        enumerator2.Dispose();
                    }

                    // This is built from the snapshot taken before removal. Because added and
                    // deleted never overlap, that blocks no real addition. It does stop an
                    // existing column from being added twice, which matters when Severities is
                    // null and every parameter counts as added.
                    var defaultAllowedColumnTypes = defaultColumns.ConvertAll(x => (ParameterType) x.Type);

                    var enumerator3 = added.GetEnumerator();
                    try
                    {
                        while (enumerator3.MoveNext())
                        {
                            var parameter = enumerator3.Current;

						    if(!defaultAllowedColumnTypes.Contains(parameter))
							    AddParameterColumn(parameter, dataGrid, getColumnType);
                        }
                    }
                    finally
                    {
                        enumerator3.Dispose();
                    }

                    // After the additions, all columns are sorted by Type and given
                    // VisiblePosition 0, 1, 2 and so on. For example, types added as C then B end
                    // at B=0 and C=1.
                    var columns = dataGrid.Columns.Cast<BaseDataGridTextColumn>().OrderBy(x => x.Type)
                        .ToList();

                    for (var z = 0; z < columns.Count; z++)
                    {
                        var column = columns[z];
                        column.ShowInColumnChooser = true;
                        column.VisiblePosition = z;
                    }

                    // Only a TableflowView gets the fixed count of 2, which after the renumbering
                    // covers the two lowest-typed columns.
                    if (dataGrid.View is Xceed.Wpf.DataGrid.Views.TableflowView view)
                        view.FixedColumnCount = 2;
                }
            }
            finally
            {
                enumerator1.Dispose();
            }

        }

        public void UpdateColumnsText(List<BaseDataGrid> dataGrids)
        {
            var enumerator1 = dataGrids.GetEnumerator();
            try
            {
                while(enumerator1.MoveNext())
                {
                    // Rewrites headers of columns already present without adding, removing or
                    // reordering any; the same Cast requirement applies.
                    var dataGridColumns = enumerator1.Current.Columns.Cast<BaseDataGridTextColumn>().ToList();

                    var enumerator2 = dataGridColumns.GetEnumerator();
                    try
                    {
                        while(enumerator2.MoveNext())
                        {
                            var parameter =enumerator2.Current;
                            SetColumnHeader($"Parameters_{parameter.Type}", parameter);
                        }
                    }
                    finally
                    {
                        enumerator2.Dispose();
                    }
                }
            }
            finally
            {
                enumerator1.Dispose();
            }
        }

        void AddParameterColumn(ParameterType parameterType, BaseDataGrid dataGrid, System.Func<ParameterType, ColumnType> getColumnType)
        {
            var parameterInfo = _parametersInfo.GetInfo(parameterType);
            var column = CreateTextColumn(parameterType, getColumnType(parameterType));
            
            var resourceKey = $"Parameters_{parameterType}";
            SetColumnHeader(resourceKey, column);
            // The width comes from the provider's Width for this parameter, not from the
            // getColumnType argument, which only picks the kind of column.
            column.Width = new Xceed.Wpf.DataGrid.ColumnWidth(parameterInfo.Width);
            dataGrid.Columns.Add(column);
        }
    }
}
