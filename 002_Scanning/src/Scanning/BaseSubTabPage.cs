/*
 * Builds the columns of a data grid from a set of parameter types. InitColumns empties the grid
 * and adds one column per parameter in enum order, and AddColummn picks each column's width. The
 * base class makes a plain or link text column bound to "Parameters.<enum name>" and can group
 * columns under one merged header. Headers and tooltips come from the application's resource
 * strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelneRio.Components.Controls.DataGridColumns;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;
using Xceed.Wpf.DataGrid;

namespace Scanning
{
    internal sealed class GridColumnBuilder : ColumnFactoryBase, IColumnInitializer
    {
        readonly CanonicalChainParameterType[] _mainWidth;

        /// <summary>
        /// Clearing first makes a repeated call replace the grid's columns rather than append to
        /// them.
        /// </summary>
        public void InitColumns(BaseDataGrid dataGrid, System.Func<CanonicalChainParameterType, ColumnType> getColumnType, HashSet<CanonicalChainParameterType> parameters)
        {
            dataGrid.Columns.Clear();
            // Sorting by enum value fixes the column order, whatever order the HashSet enumerates
            // in.
            foreach (var type in parameters.OrderBy(x => x))
                this.AddColummn(type, dataGrid, getColumnType);
        }

        void AddColummn(CanonicalChainParameterType resParamType, BaseDataGrid dataGrid, System.Func<CanonicalChainParameterType, ColumnType> getColumnType)
        {
            var col = this.CreateTextColumn(resParamType, getColumnType(resParamType));
            // The enum's member name becomes part of the key, e.g. Position gives
            // "SubscanColumn_Position".
            string paramName = "SubscanColumn_" + resParamType;
            this.SetColumnHeader(paramName, col);
            // Position is 60 wide, any type listed in _mainWidth is 325, and every other type is
            // 160.
            col.Width = resParamType == CanonicalChainParameterType.Position ? 60 : this._mainWidth.Contains(resParamType) ? 325 : 160;
            dataGrid.Columns.Add(col);
        }
    }
    
    
    internal abstract class ColumnFactoryBase
    {
        /// <summary>
        /// Concatenating the enum gives its member name, so the binding path reads that entry of
        /// the row's Parameters; a column type other than Text or LinkText throws.
        /// </summary>
        protected BaseDataGridTextColumn CreateTextColumn(System.Enum type, ColumnType columnType)
        {
            string propertyBindPath = "Parameters." + type;
            BaseDataGridTextColumn column;
            switch (columnType)
            {
                case ColumnType.Text:
                    column = new BaseDataGridTextColumn(propertyBindPath, type);
                    break;
                case ColumnType.LinkText:
                    column = new LinkDataGridTextColumn(propertyBindPath, type);
                    break;
                default:
                    throw new System.InvalidOperationException("Unknown column type");
            }
            column.MinWidth = 50d;
            return column;
        }

        /// <summary>
        /// Throws on a null list; an empty list gives a merged column with no children.
        /// </summary>
        protected MergedColumn CreateMergedColumn(System.Enum resType, List<BaseDataGridTextColumn> columns, string prefix)
        {
            if (columns == null) throw new System.ArgumentNullException(nameof(columns));
            MergedColumn microColumn = new MergedColumn {Header = resType.GetDescription(), HeaderTextAlignment = HorizontalAlignment.Center };
            // This lookup overwrites the description header set just above with the resource
            // string for prefix plus the enum name.
            this.SetColumnHeader(prefix + resType, microColumn);
            foreach (var col in columns)
                microColumn.Columns.Add(col);
            return microColumn;
        }

        protected void SetColumnHeader(string resKey, ColumnBase column)
        {
            var header = VelneRio.Properties.Resources.ResourceManager.GetString(resKey);
            column.Header = header;
            // ResourceManager.GetString returns null for a missing key, so without a "_Tooltip"
            // entry the tooltip repeats the header text.
            column.HeaderToolTip = VelneRio.Properties.Resources.ResourceManager.GetString(resKey + "_Tooltip") ?? header;
        }
    }
}
