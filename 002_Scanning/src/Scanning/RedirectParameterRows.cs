/*
 * Builds the redirect parameter cells shown for each redirect result row. RefreshRows first turns
 * the requested parameter types into column definitions, built once and shared by every row. For
 * each row it then writes one cell per column into the row payload's parameter dictionary and
 * passes the payload back through Refresh. A cell holds the row's own value for that parameter, or
 * the column default if the row has none. Its style depends on the row's error set: only the
 * RobotsTxt and OriginTo columns can return an error-severity style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class RedirectParameterRows : IRedirectRowsUpdater
    {
        private readonly IRedirectDefaultValueProvider _defaultsService;
        private readonly ISeverityStyleProvider _colorService;

        public RedirectParameterRows(IRedirectDefaultValueProvider defaultsService, ISeverityStyleProvider colorService)
        {
            _defaultsService = defaultsService;
            _colorService = colorService;
        }

        public void RefreshRows(
            List<RedirectResultRow> items,
            HashSet<RedirectParameterType> redirectParameterTypes)
        {
            // A null or empty list returns before any column definitions are built, so the
            // defaults provider is not called.
            if (items == null || !items.IsNotEmpty())
            {
                return;
            }

            var redirectColumnDefinitions = GetRedirectColumns(redirectParameterTypes);

            foreach (var row in items)
            {
                RefreshRow(row, redirectColumnDefinitions);
            }
        }

        private void RefreshRow(RedirectResultRow row, RedirectParameterRow[] redirectColumnDefinitions)
        {
            // A row without Data gets a fresh payload, which Refresh then receives, so every row
            // ends up with the cells.
            var itemData = row.Data ?? new RowPayload();

            var parameters = itemData.Parameters as IDictionary<string, object>;

            foreach (var col in redirectColumnDefinitions)
            {
                // A parameter absent from the row falls back to the default fetched once per
                // column in GetColumnDefinition.
                if (!row.Parameters.TryGetValue(col.ParameterType, out var value))
                {
                    value = col.DefaultValue;
                }

                // Cells are keyed by the column name, which is the enum member's name. When the
                // row has no errors the style is null and the column's style function is not
                // called.
                parameters[col.Name] = col.CreateCell(value, GetLinkStyle(row.Errors, col.GetStyle));
            }

            row.Refresh(itemData);
        }

        private RedirectParameterRow[] GetRedirectColumns(HashSet<RedirectParameterType> redirectParameterTypes)
        {
            return redirectParameterTypes
                .Select(GetColumnDefinition)
                .ToArray();
        }

        private Style GetLinkStyle(
            HashSet<RedirectErrorType> redirectErrorType,
            Func<HashSet<RedirectErrorType>, Style> getLinkStyle)
        {
            if (!redirectErrorType.IsNotEmpty())
            {
                return null;
            }

            return getLinkStyle(redirectErrorType);
        }

        /// <summary>
        /// Only RobotsTxt is a long column, getting the Long cell type and a header from the string
        /// table. Every other type keeps String cells and a null header.
        /// </summary>
        private RedirectParameterRow GetColumnDefinition(RedirectParameterType parameterType)
        {
            RedirectParameterType[] longTypes = { RedirectParameterType.RobotsTxt };

            string headerText = null;
            var cellType = CellType.String;
            // This default means columns other than RobotsTxt and OriginTo always get a null
            // style.
            Func<HashSet<RedirectErrorType>, Style> getLinkStyle = _ => null;

            if (longTypes.Contains(parameterType))
            {
                cellType = CellType.Long;
                headerText = StringTable.Get(64261);
            }

            if (parameterType == RedirectParameterType.RobotsTxt)
            {
                getLinkStyle = GetRobotsLinkStyle;
            }

            if (parameterType == RedirectParameterType.OriginTo)
            {
                // Overload resolution picks the one-argument GetLinkStyle that matches the Func,
                // not the two-argument helper above. For example, errors {BlockedByRobotsTxt}
                // style the RobotsTxt cell but give OriginTo null, because BadUriFormat is absent.
                getLinkStyle = GetLinkStyle;
            }

            return new RedirectParameterRow(
                parameterType.ToString(),
                parameterType,
                _defaultsService.GetDefaultValue(parameterType),
                headerText,
                cellType,
                getLinkStyle);
        }

        private Style GetRobotsLinkStyle(HashSet<RedirectErrorType> redirectErrorType)
        {
            return redirectErrorType.Contains(RedirectErrorType.BlockedByRobotsTxt)
                ? _colorService.GetStyle(SeverityType.Error)
                : null;
        }

        private Style GetLinkStyle(HashSet<RedirectErrorType> redirectErrorType)
        {
            return redirectErrorType.Contains(RedirectErrorType.BadUriFormat)
                ? _colorService.GetStyle(SeverityType.Error)
                : null;
        }

        /// <summary>
        /// Extends the base column data with the parameter type that RefreshRow uses to look up row
        /// values and with the per-column style function.
        /// </summary>
        private class RedirectParameterRow : ColumnBase2
        {
            public RedirectParameterType ParameterType { get; private set; }
            public Func<HashSet<RedirectErrorType>, Style> GetStyle { get; private set; }

            public RedirectParameterRow(
                string definitionKey,
                RedirectParameterType key,
                object defaultValue,
                string headerText,
                CellType cellType,
                Func<HashSet<RedirectErrorType>, Style> getStyle)
                : base(definitionKey, defaultValue, headerText, cellType)
            {
                ParameterType = key;
                GetStyle = getStyle;
            }
        }
    }
}
