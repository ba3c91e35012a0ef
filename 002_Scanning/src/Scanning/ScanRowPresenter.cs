/*
 * Builds the column descriptions used to fill the parameter cells of scan rows. Each ParameterType
 * is looked up in the parameter info provider, and its column type is mapped to a cell kind and a
 * unit label. The result is wrapped in a ParameterColumn together with the provider's default
 * value. GetErrorInfo turns an item's error codes into issue records through the error provider,
 * and the row filling code styles cells from those records.
 */
using VelneRio.Models.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Resources = VelneRio.Properties;

namespace Scanning
{
    internal sealed partial class ScanRowPresenter
    {
        /// <summary>
        /// The columns are materialized into an array, so they are built once per call. Refresh and
        /// RefreshRows each call this and then index the result.
        /// </summary>
        private ParameterColumn[] GetFillModels(IEnumerable<ParameterType> parametersList)
        {
            return parametersList.Select(GetFillModel)
                            .ToArray();
        }

        private IssueRecord GetErrorInfo(ErrorType error)
        {
            return _errors.GetInfo(error);
        }

        private ParameterColumn GetFillModel(ParameterType parameter)
        {
            // The column's CLR type chooses the cell kind and unit label; types other than Int32,
            // Int64 and Decimal keep CellType.String and no label.
            var parameterInfo = _parameters.GetInfo(parameter);

            Type type = parameterInfo.ColumnType;
            var cellType = CellType.String;
            string span = null;

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Int32:
                case TypeCode.Int64:

                    cellType = CellType.Long;

                    // IncomingLinks only changes the cell kind. It still falls through to the
                    // label chain below and gets the pieces label.
                    if (parameter == ParameterType.IncomingLinks)
                    {
                        cellType = CellType.LongNotify;
                    }

                    if (parameter == ParameterType.ResponseTime || parameter == ParameterType.ContentDownloadTime)
                    {
                        span = Resources.strings.ms;
                    }
                    else if (parameter == ParameterType.ContentLength)
                    {
                        span = Resources.strings.bytes;
                    }
                    else if (parameter == ParameterType.TextHTMLRatio)
                    {
                        span = Resources.strings.ratio;
                    }
                    else
                    {
                        // Every other integer parameter, including IncomingLinks, is labelled as a
                        // count.
                        span = Resources.strings.pieces;
                    }

                    break;
                case TypeCode.Decimal:

                    cellType = CellType.Double;

                    // PageRank is the only decimal parameter with its own label; all others are
                    // shown as percentages.
                    switch (parameter)
                    {
                        case ParameterType.PageRank:
                            span = Resources.strings.pagerank;
                            break;
                        default:
                            span = Resources.strings.percent;
                            break;
                    }

                    break;
            }

            // The enum name becomes the column title, and InitRow also uses it as the key in the
            // row's parameter dictionary.
            return new ParameterColumn(parameter.ToString(), parameter, _parameters.GetDefaultValue(parameter), span, cellType);
        }

        private partial class ParameterColumn
        {
            /// <summary>
            /// Set only by the constructor; InitRow uses it to read the item's value and to match
            /// errors to this column.
            /// </summary>
            public ParameterType Parameter { get; private set; }
        }
    }
}
