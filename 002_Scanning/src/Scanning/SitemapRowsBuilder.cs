/*
 * Fills or refreshes display rows for sitemap items. RefreshRows first builds one column per
 * requested parameter, in the set's enumeration order, and shares those columns across all items.
 * For each item, FillRow writes one cell per column, taking the item's own value or the column
 * default. It styles each cell by the most severe error that applies to it, then hands the row
 * back through InitRow. A null or empty item list returns before any column is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class SitemapRowsBuilder : ISitemapRowsUpdater
    {
        private readonly ISitemapParameterInfoProvider _parametersInfo;
        private readonly ISitemapErrorInfoProvider _errorsInfo;
        private readonly ISeverityStyleProvider _colorService;

        public SitemapRowsBuilder(ISitemapParameterInfoProvider parametersInfo, ISitemapErrorInfoProvider errorsInfo, ISeverityStyleProvider colorService)
        {
            _parametersInfo = parametersInfo;
            _errorsInfo = errorsInfo;
            _colorService = colorService;
        }

        /// <summary>
        /// A column that remembers which sitemap parameter it shows, so FillRow can look up the
        /// item's value and errors by parameter rather than by column name.
        /// </summary>
        private class ParameterColumn : ColumnBase2
        {
            public SitemapParameterType SitemapParameter { get; private set; }

            public ParameterColumn(string name, SitemapParameterType parameter, object defaultValue, string title, CellType cellType)
                : base(name, defaultValue, title, cellType)
            {
                this.SitemapParameter = parameter;
            }
        }

        public void RefreshRows(List<SitemapItemModel> items, HashSet<SitemapParameterType> parameters)
        {
            if (items?.Any() != true)
            {
                return;
            }

            SitemapRowsBuilder.ParameterColumn[] columns = this.CreateColumns(parameters);

            foreach (SitemapItemModel item in items)
            {
                this.FillRow(item, columns);
            }
        }

        private void FillRow(SitemapItemModel item, SitemapRowsBuilder.ParameterColumn[] columns)
        {
            // An existing row is reused, so a parameter filled on an earlier call is overwritten.
            SitemapRowModel row = item.Row ?? new SitemapRowModel(item.Id, item.ParentId);
            // Cells are keyed by column name, which CreateColumn sets to the parameter's enum
            // name.
            IDictionary<string, object> cells = (row.Parameters as IDictionary<string, object>);
            // Each item's errors are resolved into issue records once, then reused for the style
            // of every column.
            List<SitemapIssueRecord> errors = item.Errors.Select(error => this._errorsInfo.GetInfo(error)).ToList();

            foreach (SitemapRowsBuilder.ParameterColumn column in columns)
            {
                object value;
                if ((item.Params.TryGetValue(column.SitemapParameter, out value) == false))
                {
                    // A parameter the item lacks takes the default that CreateColumn obtained from
                    // the parameter info provider.
                    value = column.DefaultValue;
                }
                cells[column.Name] = column.CreateCell(value, this.GetStyle(errors, column.SitemapParameter));
            }

            item.InitRow(row);
        }

        private Style GetStyle(List<SitemapIssueRecord> errors, SitemapParameterType parameterType)
        {
            var filter = new { parameter = parameterType };

            if (errors?.Any() == true)
            {
                // An error applies to its own parameter, and every error also applies to the URL
                // column, so the URL cell shows the worst severity in the row. With one error on
                // FileSize and a more severe one elsewhere, the FileSize cell takes the first
                // error's style and the URL cell takes the more severe one's.
                var matching = errors.Where(error => (error.Parameter == filter.parameter || filter.parameter == SitemapParameterType.URL)).ToList();
                if (matching?.Any() == true)
                {
                    return this._colorService.GetStyle(matching.Max(error => error.Severity));
                }
            }

            // Null is returned when no error applies, so no style is passed to CreateCell.
            return null;
        }

        private SitemapRowsBuilder.ParameterColumn[] CreateColumns(IEnumerable<SitemapParameterType> parameters)
        {
            return parameters.Select(new Func<SitemapParameterType, SitemapRowsBuilder.ParameterColumn>(this.CreateColumn)).ToArray();
        }

        private SitemapRowsBuilder.ParameterColumn CreateColumn(SitemapParameterType parameterType)
        {
            SitemapParameterColumn info = _parametersInfo.GetInfo(parameterType);
            string title = null;
            CellType cellType = CellType.String;

            // Only Int32 and Int64 column types change the defaults: they become Long cells with
            // one of two titles, and FileSize gets its own title. Every other type stays a String
            // cell with a null title.
            switch (Type.GetTypeCode(info.ColumnType))
            {
                case System.TypeCode.Int32:
                case System.TypeCode.Int64:
                    {
                        cellType = CellType.Long;
                        if (parameterType != SitemapParameterType.FileSize)
                        {
                            title = StringTable.Get(64261);
                        }
                        else
                        {
                            title = StringTable.Get(64299);
                        }
                    }
                    break;
            }

            // The column name is the enum name, which is also the key under which FillRow stores
            // the cell.
            return new SitemapRowsBuilder.ParameterColumn(parameterType.ToString(), parameterType, _parametersInfo.GetDefaultValue(parameterType), title,
                cellType);
        }
    }
}
