/*
 * Holds two read-only catalogues, one for page issues and one for sitemap issues, and builds both
 * the same way. Each constructor lists every issue once with its severity and parameter, indexes
 * the records by issue type, and then groups those records by parameter. A lookup by issue type
 * goes through the first index and throws for an issue that is not listed. A lookup by parameter
 * goes through the second index and returns null for a parameter that has no issue. After
 * construction the providers never change either index, which suits their single-instance
 * registration.
 */
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// The issue catalogue: each page issue with its severity and the parameter it is raised under
    /// (the ScanItemProcessor action or, for the PageRank issues, the PageRank calculation that
    /// adds it). None has no record.
    /// Severities the other tables already give the same findings are kept: bad addresses and
    /// robots.txt blocks are Error, a missing H1 text and images without alt Warning, a long H1
    /// and nofollow links Notice, canonical chains Warning, and the PageRank states dead node
    /// Error, redirected Warning, unlinked Notice. The rest follow one rule: what makes a page
    /// fail, break or be kept from crawlers or the index is Error; missing, duplicate or multiple
    /// content and redirects are Warning; limits on length, size, count, ratio or time and the
    /// remaining hints are Notice.
    /// </summary>
    internal sealed class ErrorInfoProvider : IErrorInfoProvider
    {
        /// <summary>
        /// Each page issue's record, keyed by its ErrorType. ToDictionary throws ArgumentException
        /// during construction if the list names one ErrorType twice, so each type has exactly one
        /// record.
        /// </summary>
        private readonly Dictionary<ErrorType, IssueRecord> _records;
        /// <summary>
        /// The same records grouped by parameter. A parameter appears here only if at least one
        /// record names it, which is why GetErrors can return null for the others.
        /// </summary>
        private readonly Dictionary<ParameterType, List<IssueRecord>> _byParameter;

        /// <summary>
        /// Builds both indexes once, in a fixed order: the grouping reads the records that _records
        /// already holds, so _records must be filled first.
        /// </summary>
        public ErrorInfoProvider()
        {
            // To add an issue, add one line here with its severity and parameter; GetInfo,
            // GetErrors and GetAllErrorTypes all pick it up with no other change. For example,
            // GetInfo(ErrorType.MaxTitleLength) returns the Notice record filed under TitleLength.
            _records = new[]
            {
                new IssueRecord(ErrorType.InvalidHtmlDocumentStructure, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.PageRankDeadNode, SeverityType.Error, ParameterType.PageRank),
                new IssueRecord(ErrorType.DuplicatePage, SeverityType.Warning, ParameterType.PageHash),
                new IssueRecord(ErrorType.DuplicateBodyContent, SeverityType.Warning, ParameterType.BodyContentHash),
                new IssueRecord(ErrorType.DuplicateTitle, SeverityType.Warning, ParameterType.Title),
                new IssueRecord(ErrorType.MissingOrEmptyTitle, SeverityType.Warning, ParameterType.Title),
                new IssueRecord(ErrorType.DuplicateDescription, SeverityType.Warning, ParameterType.Description),
                new IssueRecord(ErrorType.MissingOrEmptyDescription, SeverityType.Warning, ParameterType.Description),
                new IssueRecord(ErrorType.ClientError, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.RedirectToClientError, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.EndlessRedirect, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.MaxRedirection, SeverityType.Error, ParameterType.Redirects),
                new IssueRecord(ErrorType.BlockedByRobotsTxtRedirects, SeverityType.Error, ParameterType.Redirects),
                new IssueRecord(ErrorType.BadUriFormatRedirects, SeverityType.Error, ParameterType.Redirects),
                new IssueRecord(ErrorType.ExternalBrokenLink, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.ConnectionError, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.BadUriFormatBaseTagURL, SeverityType.Error, ParameterType.BaseTagURL),
                new IssueRecord(ErrorType.MaxURLLength, SeverityType.Notice, ParameterType.URL),
                new IssueRecord(ErrorType.MissingInternalLinks, SeverityType.Warning, ParameterType.InternalLinks),
                new IssueRecord(ErrorType.InternalBadUriFormatLinks, SeverityType.Error, ParameterType.InternalLinks),
                new IssueRecord(ErrorType.BrokenImage, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.BlockedByRobotsTxtCanonicalChains, SeverityType.Error, ParameterType.CanonicalChains),
                new IssueRecord(ErrorType.MultipleTitle, SeverityType.Warning, ParameterType.Title),
                new IssueRecord(ErrorType.MultipleDescription, SeverityType.Warning, ParameterType.Description),
                new IssueRecord(ErrorType.MissingH1, SeverityType.Warning, ParameterType.H1Value),
                new IssueRecord(ErrorType.MultipleH1, SeverityType.Warning, ParameterType.H1),
                new IssueRecord(ErrorType.DuplicateH1, SeverityType.Warning, ParameterType.H1Value),
                new IssueRecord(ErrorType.DuplicateCanonicalURLs, SeverityType.Warning, ParameterType.CanonicalURL),
                new IssueRecord(ErrorType.MinContentSize, SeverityType.Notice, ParameterType.ContentSize),
                new IssueRecord(ErrorType.PageRankRedirected, SeverityType.Warning, ParameterType.PageRank),
                new IssueRecord(ErrorType.Redirected, SeverityType.Warning, ParameterType.StatusCode),
                new IssueRecord(ErrorType.Non301Redirect, SeverityType.Warning, ParameterType.StatusCode),
                new IssueRecord(ErrorType.RedirectChain, SeverityType.Warning, ParameterType.Redirects),
                new IssueRecord(ErrorType.MetaRefreshRedirected, SeverityType.Warning, ParameterType.MetaRefresh),
                new IssueRecord(ErrorType.CanonicalChain, SeverityType.Warning, ParameterType.CanonicalChains),
                new IssueRecord(ErrorType.ExternalRedirect, SeverityType.Warning, ParameterType.TargetRedirect),
                new IssueRecord(ErrorType.BlockedByRobotsTxt, SeverityType.Error, ParameterType.RobotsTxt),
                new IssueRecord(ErrorType.BlockedByMetaRobots, SeverityType.Error, ParameterType.MetaRobots),
                new IssueRecord(ErrorType.BlockedByXRobotsTag, SeverityType.Error, ParameterType.XRobotsTag),
                new IssueRecord(ErrorType.MissingImagesAltAttribute, SeverityType.Warning, ParameterType.Images),
                new IssueRecord(ErrorType.MaxImageSize, SeverityType.Notice, ParameterType.ContentLength),
                new IssueRecord(ErrorType.ServerError, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.LongServerResponseTime, SeverityType.Notice, ParameterType.ResponseTime),
                new IssueRecord(ErrorType.OtherFailedURL, SeverityType.Error, ParameterType.StatusCode),
                new IssueRecord(ErrorType.PageRankUnlinked, SeverityType.Notice, ParameterType.PageRank),
                new IssueRecord(ErrorType.SameTitleAndH1, SeverityType.Notice, ParameterType.Title),
                new IssueRecord(ErrorType.MaxTitleLength, SeverityType.Notice, ParameterType.TitleLength),
                new IssueRecord(ErrorType.ShortTitle, SeverityType.Notice, ParameterType.TitleLength),
                new IssueRecord(ErrorType.MaxDescriptionLength, SeverityType.Notice, ParameterType.DescriptionLength),
                new IssueRecord(ErrorType.ShortDescription, SeverityType.Notice, ParameterType.DescriptionLength),
                new IssueRecord(ErrorType.MaxH1TagsLength, SeverityType.Notice, ParameterType.H1ValueLength),
                new IssueRecord(ErrorType.MaxHTMLSize, SeverityType.Notice, ParameterType.HTMLSize),
                new IssueRecord(ErrorType.MaxContentSize, SeverityType.Notice, ParameterType.ContentSize),
                new IssueRecord(ErrorType.MinContentRatio, SeverityType.Notice, ParameterType.TextHTMLRatio),
                new IssueRecord(ErrorType.MetaNofollowedPage, SeverityType.Notice, ParameterType.MetaRobots),
                new IssueRecord(ErrorType.XRobotsTagNofollowedPage, SeverityType.Notice, ParameterType.XRobotsTag),
                new IssueRecord(ErrorType.MissingCanonicalTags, SeverityType.Warning, ParameterType.CanonicalURL),
                new IssueRecord(ErrorType.DifferentURLAndCanonicalURL, SeverityType.Notice, ParameterType.CanonicalURL),
                new IssueRecord(ErrorType.URLProtocolIsNotHttps, SeverityType.Notice, ParameterType.URL),
                new IssueRecord(ErrorType.MaxInternalLinks, SeverityType.Notice, ParameterType.InternalLinks),
                new IssueRecord(ErrorType.MaxExternalLinks, SeverityType.Notice, ParameterType.ExternalLinks),
                new IssueRecord(ErrorType.InternalNofollowedLinks, SeverityType.Notice, ParameterType.InternalLinks),
                new IssueRecord(ErrorType.ExternalNofollowedLinks, SeverityType.Notice, ParameterType.ExternalLinks),
                new IssueRecord(ErrorType.MissingOrEmptyRobotsTxt, SeverityType.Warning, ParameterType.RobotsTxt)
            }.ToDictionary(record => record.Error);
            // Groups the records by parameter. ParameterType.Title, for example, collects
            // DuplicateTitle, MissingOrEmptyTitle, MultipleTitle and SameTitleAndH1, and PageRank
            // collects the three PageRank records.
            _byParameter = _records.Values.GroupBy(record => record.Parameter).ToDictionary(group => group.Key, group => group.ToList());
        }

        /// <summary>
        /// Indexes the dictionary directly, so a type with no record throws KeyNotFoundException
        /// rather than returning null.
        /// </summary>
        public IssueRecord GetInfo(ErrorType type)
        {
            return _records[type];
        }

        /// <summary>
        /// Null for a parameter that raises no issue, as the callers expect.
        /// </summary>
        public List<IssueRecord> GetErrors(ParameterType parameter)
        {
            List<IssueRecord> records;
            // Returns the list held in _byParameter itself, so a caller that adds to it or removes
            // from it changes what later calls return. For example,
            // GetErrors(ParameterType.IncomingLinks) returns null, because no record names that
            // parameter.
            return _byParameter.TryGetValue(parameter, out records) ? records : null;
        }

        /// <summary>
        /// Builds a new list on every call, so a caller may change it without touching the
        /// catalogue. The list holds each ErrorType that has a record and nothing else.
        /// </summary>
        public List<ErrorType> GetAllErrorTypes()
        {
            // The order follows the dictionary's key enumeration; the code does not sort the keys.
            return _records.Keys.ToList();
        }
    }

    /// <summary>
    /// The sitemap issue catalogue, paired with the column the SitemapCollector fills beside each
    /// issue; an issue about the file or address as a whole, with no column of its own, goes
    /// under URL. Severities by name and one rule: what the sitemap protocol forbids or keeps a
    /// search engine from reading (broken or non-sitemap files, wrong encoding, type or
    /// compression, malformed, cross-host or blocked addresses, schema errors, the URL-count and
    /// file-size limits) is Error; redirected, skipped, duplicate and empty content, a BOM and
    /// schema warnings are Warning; a sitemap robots.txt does not name is Notice.
    /// </summary>
    internal sealed class SitemapErrorInfoProvider : ISitemapErrorInfoProvider
    {
        /// <summary>
        /// Each sitemap issue's record, keyed by SitemapErrorType. As in the page catalogue, a type
        /// repeated in the list makes the constructor throw.
        /// </summary>
        private readonly Dictionary<SitemapErrorType, SitemapIssueRecord> _records;
        /// <summary>
        /// Records grouped by the column they are shown beside. URL gathers six records, and
        /// Charset gathers two.
        /// </summary>
        private readonly Dictionary<SitemapParameterType, List<SitemapIssueRecord>> _byParameter;

        /// <summary>
        /// Uses the same two-step construction as the page catalogue: the list becomes _records,
        /// and _records is then grouped into _byParameter.
        /// </summary>
        public SitemapErrorInfoProvider()
        {
            // Each line pairs an issue with its severity and column. SeedURL carries the two
            // robots.txt entries, which are the only Notice records in this list.
            _records = new[]
            {
                new SitemapIssueRecord(SitemapErrorType.BrokenSitemap, SeverityType.Error, SitemapParameterType.StatusCode),
                new SitemapIssueRecord(SitemapErrorType.IsNotSitemap, SeverityType.Error, SitemapParameterType.URL),
                new SitemapIssueRecord(SitemapErrorType.EmptySitemap, SeverityType.Warning, SitemapParameterType.URLsCount),
                new SitemapIssueRecord(SitemapErrorType.CharsetIsNotUTF8, SeverityType.Error, SitemapParameterType.Charset),
                new SitemapIssueRecord(SitemapErrorType.ContentTypeIsNotValid, SeverityType.Error, SitemapParameterType.ContentType),
                new SitemapIssueRecord(SitemapErrorType.IsCrossSubmissionError, SeverityType.Error, SitemapParameterType.URL),
                new SitemapIssueRecord(SitemapErrorType.DisallowedURL, SeverityType.Error, SitemapParameterType.URL),
                new SitemapIssueRecord(SitemapErrorType.DuplicateURL, SeverityType.Warning, SitemapParameterType.URL),
                new SitemapIssueRecord(SitemapErrorType.LocInvalidCharacters, SeverityType.Error, SitemapParameterType.Loc),
                new SitemapIssueRecord(SitemapErrorType.LocUrlFormatError, SeverityType.Error, SitemapParameterType.Loc),
                new SitemapIssueRecord(SitemapErrorType.MaxURLsCount, SeverityType.Error, SitemapParameterType.URLsCount),
                new SitemapIssueRecord(SitemapErrorType.SkippedURL, SeverityType.Warning, SitemapParameterType.URL),
                new SitemapIssueRecord(SitemapErrorType.MaxFileSize, SeverityType.Error, SitemapParameterType.FileSize),
                new SitemapIssueRecord(SitemapErrorType.HasSchemaErrors, SeverityType.Error, SitemapParameterType.SchemaValidation),
                new SitemapIssueRecord(SitemapErrorType.UTF8withBOM, SeverityType.Warning, SitemapParameterType.Charset),
                new SitemapIssueRecord(SitemapErrorType.LineUrlFormatError, SeverityType.Error, SitemapParameterType.Line),
                new SitemapIssueRecord(SitemapErrorType.CompressionError, SeverityType.Error, SitemapParameterType.URL),
                new SitemapIssueRecord(SitemapErrorType.RedirectedSitemap, SeverityType.Warning, SitemapParameterType.RedirectFromURL),
                new SitemapIssueRecord(SitemapErrorType.HasSchemaWarnings, SeverityType.Warning, SitemapParameterType.SchemaValidation),
                new SitemapIssueRecord(SitemapErrorType.RobotstxtNotContainsIndexSitemap, SeverityType.Notice, SitemapParameterType.SeedURL),
                new SitemapIssueRecord(SitemapErrorType.RobotstxtNotContainsSitemap, SeverityType.Notice, SitemapParameterType.SeedURL)
            }.ToDictionary(record => record.Error);
            // For example, SchemaValidation receives HasSchemaErrors as Error and
            // HasSchemaWarnings as Warning, so that one column can carry both severities.
            _byParameter = _records.Values.GroupBy(record => record.Parameter).ToDictionary(group => group.Key, group => group.ToList());
        }

        /// <summary>
        /// Throws KeyNotFoundException for a SitemapErrorType that the list above does not name.
        /// </summary>
        public SitemapIssueRecord GetInfo(SitemapErrorType type)
        {
            return _records[type];
        }

        /// <summary>
        /// Returns null when no record names the parameter, as the page catalogue's GetErrors does.
        /// Otherwise it returns the shared list from _byParameter; for Charset, for example, that
        /// list holds CharsetIsNotUTF8 and UTF8withBOM.
        /// </summary>
        public List<SitemapIssueRecord> GetErrors(SitemapParameterType parameter)
        {
            List<SitemapIssueRecord> records;
            return _byParameter.TryGetValue(parameter, out records) ? records : null;
        }

        /// <summary>
        /// Returns a new list of the catalogued sitemap issue types on each call, in the
        /// dictionary's key order.
        /// </summary>
        public List<SitemapErrorType> GetAllErrorTypes()
        {
            return _records.Keys.ToList();
        }
    }
}
