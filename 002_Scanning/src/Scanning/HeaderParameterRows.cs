/*
 * Fills the display cells of header list items. For the selected header parameter types, it first
 * builds one column descriptor each, holding the name, default value, number format, cell type and
 * a style rule. It then writes one cell per column into each item's parameter bag and hands the
 * bag back through SetCells. A value missing from the item falls back to the default from the
 * defaults provider. Cell style depends on the item's error set: Value cells get a warning style
 * when the value is missing, Length cells get a notice style when the maximum length is exceeded,
 * and other columns get none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class HeaderParameterRows : IHeaderRowsUpdater
    {
        private readonly IHeaderDefaultValueProvider _defaultsService;
        private readonly ISeverityStyleProvider _colorService;

        public HeaderParameterRows(
            IHeaderDefaultValueProvider defaultsService,
            ISeverityStyleProvider colorService)
        {
            _defaultsService = defaultsService;
            _colorService = colorService;
        }

        /// <summary>
        /// Null or empty items means nothing happens. The descriptors are built once per call and
        /// shared across all items.
        /// </summary>
        public void RefreshRows(List<ListItem> items, HashSet<HeaderParameterType> headerParameterTypes)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            var badgerParameters = GetBadgerParameters(headerParameterTypes);

            foreach (var badgerItem in items)
            {
                SetItemParameters(badgerItem, badgerParameters);
            }
        }

        private void SetItemParameters(ListItem badgerItem, HeaderParameterRow[] badgerParameters)
        {
            // Reuses the item's existing bag when there is one. Entries are keyed by column name,
            // so same-named entries are overwritten and any others are kept.
            var parameters = badgerItem.Cells ?? new ParameterBag();
            var parametersDictionary = parameters.Parameters as IDictionary<string, object>;

            for (var i = 0; i < badgerParameters.Length; i++)
            {
                var badgerParameter = badgerParameters[i];
                object value;
                // Looks up by the parameter type, not the column name.
                if (!badgerItem.Values.TryGetValue(badgerParameter.ParameterType, out value))
                {
                    value = badgerParameter.DefaultValue;
                }

                parametersDictionary[badgerParameter.Name] = badgerParameter.CreateCell(
                    value,
                    GetStyle(badgerItem.Errors, badgerParameter.GetStyle));
            }

            badgerItem.SetCells(parameters);
        }

        private HeaderParameterRow[] GetBadgerParameters(HashSet<HeaderParameterType> headerParameterTypes)
        {
            // One descriptor per requested type, in the set's enumeration order. The column name
            // is the enum's ToString text.
            return headerParameterTypes.Select(headerParameterType =>
            {
                // Default rule returns null, so columns other than Value and Length get no style.
                Func<HashSet<HeaderErrorType>, Style> getStyle = x => null;

                string format = null;
                var cellType = CellType.String;
                // Position and Length are numeric columns and use a shared format string. All
                // other columns stay as plain strings with no format.
                if (new[] { HeaderParameterType.Position, HeaderParameterType.Length }.Contains(headerParameterType))
                {
                    cellType = CellType.Long;
                    format = StringTable.Get(64261);
                }

                if (headerParameterType == HeaderParameterType.Value)
                {
                    getStyle = GetLineStyle;
                }
                else if (headerParameterType == HeaderParameterType.Length)
                {
                    getStyle = GetExceedLimitStyle;
                }

                return new HeaderParameterRow(headerParameterType.ToString(), headerParameterType,
                    _defaultsService.GetDefaultValue(headerParameterType), format, cellType, getStyle);
            }).ToArray();
        }

        /// <summary>
        /// An item with no errors gets no style at all, and the column's rule is not called.
        /// </summary>
        private Style GetStyle(HashSet<HeaderErrorType> errors, Func<HashSet<HeaderErrorType>, Style> getStyle)
        {
            if (errors.Count == 0)
            {
                return null;
            }

            return getStyle(errors);
        }

        private Style GetLineStyle(HashSet<HeaderErrorType> errors)
        {
            return errors.Contains(HeaderErrorType.MissingValue) ?
                _colorService.GetStyle(SeverityType.Warning) : null;
        }

        private Style GetExceedLimitStyle(HashSet<HeaderErrorType> errors)
        {
            return errors.Contains(HeaderErrorType.MaxLength) ?
                _colorService.GetStyle(SeverityType.Notice) : null;
        }

        /// <summary>
        /// Column descriptor that extends the base column data with the parameter type used for
        /// value lookup and the column's style rule.
        /// </summary>
        private class HeaderParameterRow : ColumnBase2
        {
            public HeaderParameterType ParameterType { get; private set; }

            public Func<HashSet<HeaderErrorType>, Style> GetStyle { get; private set; }

            public HeaderParameterRow(string header, HeaderParameterType headerParameterType, object defaultValue,
                string format, CellType cellType, Func<HashSet<HeaderErrorType>, Style> getStyle)
                : base(header, defaultValue, format, cellType)
            {
                ParameterType = headerParameterType;
                GetStyle = getStyle;
            }
        }
    }
}
