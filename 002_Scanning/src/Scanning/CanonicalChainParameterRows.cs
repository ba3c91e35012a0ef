/*
 * Fills each scan item's report row with one styled cell per requested canonical-chain parameter.
 * RefreshRows builds one ParameterRow descriptor per parameter type, then Refresh walks every item
 * with those same descriptors. For each descriptor it takes the item's own value, or the
 * descriptor's default, and stores the cell under the descriptor's name. The cell's style comes
 * from the descriptor's function applied to the item's error set. Only the target canonical URL
 * and robots.txt columns have functions that can return a style; every other column gets none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class CanonicalChainParameterRows : ICanonicalChainRowsUpdater
    {
        private readonly ICanonicalChainDefaultValueProvider _defaultsService;

        private readonly ISeverityStyleProvider _colorService;

        public CanonicalChainParameterRows(ICanonicalChainDefaultValueProvider defaultsService, ISeverityStyleProvider colorService)
        {
            _defaultsService = defaultsService;
            _colorService = colorService;
        }


        #region Override Methods

        /// <summary>
        /// Refreshes rows
        /// </summary>
        /// <param name="items">The items</param>
        /// <param name="canonicalChainParameterTypes">The canonical chain parameter types</param>
        public void RefreshRows(List<ScanItem> items, HashSet<CanonicalChainParameterType> canonicalChainParameterTypes)
        {
            // A null or empty list returns before any descriptors are built, so the defaults
            // service is not queried.
            if (items == null || items.Count == 0) return;

            // Descriptors are built once and shared by every item, so each default value is
            // fetched once per type rather than once per item.
            var columnStyleDescriptors = CreateColumnStyleDescriptors(canonicalChainParameterTypes);
            foreach (var item in items) Refresh(item, columnStyleDescriptors);
        }

        #endregion

        #region Other Methods

        private void Refresh(ScanItem item, ParameterRow[] columnStyleDescriptors)
        {
            // An item without Data gets a fresh ReportRow, which is assigned back at the end so
            // the item keeps the filled row.
            var data = item.Data ?? new ReportRow();
            var dictionary = data.Parameters as IDictionary<string, object>;
            foreach (var columnStyleDescriptor in columnStyleDescriptors)
            {
                object value = null;
                if (!item.Parameters.TryGetValue(columnStyleDescriptor.ParameterType, out value)) value = columnStyleDescriptor.DefaultValue;
                // Writing by key means a repeated refresh overwrites the same entry instead of
                // adding a second one.
                dictionary[columnStyleDescriptor.Name] = columnStyleDescriptor.CreateCell(value, GetStyle(item.Errors, columnStyleDescriptor.Func));
            }

            item.Data = data;
        }

        private ParameterRow[] CreateColumnStyleDescriptors(HashSet<CanonicalChainParameterType> canonicalChainParameterTypes)
        {
            return canonicalChainParameterTypes.Select(x => CreateColumnStyleDescriptor(x)).ToArray();
        }

        private Style GetStyle(HashSet<CanonicalChainErrorType> errors, Func<HashSet<CanonicalChainErrorType>, Style> func)
        {
            // With no errors the style function is never called and the cell gets a null style.
            if (errors.Count == 0) return null;
            return func(errors);
        }

        private ParameterRow CreateColumnStyleDescriptor(CanonicalChainParameterType canonicalChainParameterType)
        {
            // Unless a case below sets them, the name stays null, the cell type stays Long and the
            // style function returns null.
            var name = default(string);
            var cellType = CellType.Long;
            Func<HashSet<CanonicalChainErrorType>, Style> func = x => null;
            switch (canonicalChainParameterType)
            {
                #region Other

                case CanonicalChainParameterType.RobotsTxt:
                    // The resource string is passed to the descriptor as its tooltip, not as its
                    // name.
                    name = VelneRio.Properties.Resources.CommonRobotsTxt;
                    cellType = CellType.Long;
                    break;

                #endregion

                default:
                    break;
            }

            if (canonicalChainParameterType == CanonicalChainParameterType.TargetCanonicalURL)
            {
                // A TargetCanonicalURL cell gets the Warning style only when the item's errors
                // include CanonicalChain.
                func = GetTargetCanonicalURLStyle;
            }

            if (canonicalChainParameterType == CanonicalChainParameterType.RobotsTxt)
            {
                // A RobotsTxt cell gets the Error style only when the item's errors include
                // BlockedByRobotsTxt.
                func = GetRobotsTxtStyle;
            }

            // The enum's text is the dictionary key, so the RobotsTxt column is stored under
            // "RobotsTxt".
            return new ParameterRow(canonicalChainParameterType.ToString(), canonicalChainParameterType, _defaultsService.GetDefaultValue(canonicalChainParameterType), name, cellType, func);
        }

        private Style GetTargetCanonicalURLStyle(HashSet<CanonicalChainErrorType> errors)
        {
            if (errors.Contains(CanonicalChainErrorType.CanonicalChain))
            {
                return _colorService.GetStyle(SeverityType.Warning);
            }

            return null;
        }

        private Style GetRobotsTxtStyle(HashSet<CanonicalChainErrorType> errors)
        {
            if (errors.Contains(CanonicalChainErrorType.BlockedByRobotsTxt))
            {
                return _colorService.GetStyle(SeverityType.Error);
            }

            return null;
        }

        #endregion

        #region Nested Classes
        /// <summary>
        /// Extends the base column with the parameter type used to look up the item's value and the
        /// function that picks the cell style.
        /// </summary>
        private class ParameterRow : ColumnBase2
        {
            public CanonicalChainParameterType ParameterType { get; private set; }

            /// <summary>
            /// Fetches style
            /// </summary>
            /// <value>
            /// The FUNC.
            /// </value>
            public Func<HashSet<CanonicalChainErrorType>, Style> Func { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="ParameterRow"/> class.
            /// </summary>
            /// <param name="name">The name</param>
            /// <param name="canonicalChainParameterType">The canonical chain parameter type</param>
            /// <param name="value">The value</param>
            /// <param name="tooltip">The tooltip</param>
            /// <param name="cellType">The cell type</param>
            /// <param name="func">The func</param>
            public ParameterRow(string name, CanonicalChainParameterType canonicalChainParameterType, object value, string tooltip, CellType cellType, Func<HashSet<CanonicalChainErrorType>, Style> func) : base(name, value, tooltip, cellType)
            {
                ParameterType = canonicalChainParameterType;
                Func = func;
            }
        }
        #endregion
    }
}
