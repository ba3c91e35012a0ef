using System;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// The type each scan parameter's values have, as ScanItemProcessor and the PageRank
    /// calculation store them, and the column width, as the other result grids give it: 60 for
    /// the position, 275 for the address, 130 for the rest.
    /// </summary>
    internal sealed class ParameterInfoProvider : IParameterInfoProvider
    {
        /// <summary>
        /// A number column shows zero where a page has no value: the crawl stores no zero counts,
        /// and the grid casts count cells to int. PageRank's zero is a double, as stored.
        /// </summary>
        public object GetDefaultValue(ParameterType parameter)
        {
            switch (Type.GetTypeCode(GetColumnType(parameter)))
            {
                case TypeCode.Int32:
                    return 0;
                case TypeCode.Int64:
                    return 0L;
                case TypeCode.Decimal:
                    return 0d;
                default:
                    return null;
            }
        }

        public ParameterColumn GetInfo(ParameterType type)
        {
            return new ParameterColumn(type, GetColumnType(type), type == ParameterType.Position ? 60 : type == ParameterType.URL ? 275 : 130);
        }

        private static Type GetColumnType(ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Position:
                case ParameterType.Issues:
                case ParameterType.TitleLength:
                case ParameterType.DescriptionLength:
                case ParameterType.Redirects:
                case ParameterType.IncomingLinks:
                case ParameterType.OutgoingLinks:
                case ParameterType.InternalLinks:
                case ParameterType.ExternalLinks:
                case ParameterType.Images:
                case ParameterType.H1ValueLength:
                case ParameterType.H1:
                case ParameterType.H2:
                case ParameterType.H3:
                case ParameterType.H4:
                case ParameterType.H5:
                case ParameterType.H6:
                case ParameterType.HTMLSize:
                case ParameterType.ContentSize:
                case ParameterType.TextHTMLRatio:
                case ParameterType.AllTextCharacters:
                case ParameterType.AllTextWords:
                case ParameterType.ParagraphCharacters:
                case ParameterType.ParagraphWords:
                case ParameterType.Level:
                case ParameterType.CanonicalChains:
                case ParameterType.KeywordsLength:
                    return typeof(int);
                case ParameterType.ResponseTime:
                case ParameterType.ContentDownloadTime:
                case ParameterType.ContentLength:
                    return typeof(long);
                // The rank is stored as a double, but its column is the one decimal column, which
                // the row presenter shows as a number with the PageRank unit.
                case ParameterType.PageRank:
                    return typeof(decimal);
                default:
                    return typeof(string);
            }
        }
    }

    /// <summary>
    /// The sitemap counterpart, from the values SitemapCollector and SitemapViewModel store;
    /// StatusCode is text, as the main scan's status that SitemapViewModel copies to the listed
    /// addresses. Widths and defaults follow the same rules as the scan parameters.
    /// </summary>
    internal sealed class SitemapParameterInfoProvider : ISitemapParameterInfoProvider
    {
        public object GetDefaultValue(SitemapParameterType parameter)
        {
            return GetColumnType(parameter) == typeof(int) ? (object)0 : null;
        }

        public SitemapParameterColumn GetInfo(SitemapParameterType type)
        {
            return new SitemapParameterColumn(type, GetColumnType(type), type == SitemapParameterType.Position ? 60 : type == SitemapParameterType.URL ? 275 : 130);
        }

        private static Type GetColumnType(SitemapParameterType type)
        {
            switch (type)
            {
                case SitemapParameterType.Position:
                case SitemapParameterType.URLsCount:
                case SitemapParameterType.SchemaValidation:
                case SitemapParameterType.Line:
                case SitemapParameterType.FileSize:
                    return typeof(int);
                default:
                    return typeof(string);
            }
        }
    }
}
