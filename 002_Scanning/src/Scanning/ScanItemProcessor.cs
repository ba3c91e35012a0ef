/*
 * Turns each crawled page result into one report row: it gives the row a sequential id, copies the
 * page's basic flags, runs the configured checks that fill Params and add errors, and then hands
 * the row to the shared scan model. The constructor reads the configured parameter list once and
 * splits the checks into two lists. One list runs for every page; the other runs only for included
 * HTML pages that are not redirected elsewhere. Initialize must be called with the scan model
 * before AddScanItem, because ids, duplicate reports and the finished rows all go through that
 * model. Duplicate detection keeps per-value counters that last for the life of the instance, each
 * guarded by its own lock, so several threads can add items at once.
 */
using VelneRio.Models.Scan;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Scanning
{
    internal sealed class ScanItemProcessor : IScanItemAdder
    {
        /// <summary>
        /// The locks are static and shared by every instance, while the dictionaries they guard
        /// belong to one instance. Two processors therefore wait on the same lock even though each
        /// updates its own dictionary.
        /// </summary>
        private static readonly object _canonicalURLsLock = new object();
        private static readonly object _titleLock = new object();
        private static readonly object _descriptionLock = new object();
        private static readonly object _h1Lock = new object();
        private static readonly object _pageLock = new object();
        private static readonly object _bodyContentLock = new object();
        private readonly ISettingsProvider _settings;
        private readonly IStatusCodeTextProvider _httpStatusCodeService;
        /// <summary>
        /// Each duplicate dictionary maps a lower-cased value to the number of 2xx pages that have
        /// carried it so far. CheckDuplicate is the only place that reads or writes them. They are
        /// never cleared.
        /// </summary>
        private readonly Dictionary<string, int> _titleDuplicate;
        private readonly Dictionary<string, int> _descriptionDuplicate;
        private readonly Dictionary<string, int> _pageDuplicate;
        private readonly Dictionary<string, int> _bodyContentDuplicate;
        private readonly Dictionary<string, int> _canonicalURLsDuplicate;
        private readonly Dictionary<string, int> _h1Duplicate;
        /// <summary>
        /// Checks in this list run for every page, whatever its type or inclusion. Within the list
        /// they run in the order the parameters appear in the settings.
        /// </summary>
        private readonly List<Action<PageScanResult, ScanItemModel>> _commonActions;
        /// <summary>
        /// Checks in this list run only when AddScanItem's inclusion, canonical, refresh, type and
        /// fragment conditions all pass.
        /// </summary>
        private readonly List<Action<PageScanResult, ScanItemModel>> _htmlActions;
        /// <summary>
        /// Lets AddScanItem still run MetaRobots for pages whose result is not included, but only
        /// when that parameter is configured.
        /// </summary>
        private readonly bool _setMetaRobots;
        /// <summary>
        /// Stays null until Initialize is called, so AddScanItem fails before that call.
        /// </summary>
        private ScanModel _scanModel;

        public ScanItemProcessor(ISettingsProvider settings, IStatusCodeTextProvider httpStatusCodeService)
        {
            _settings = settings;
            _httpStatusCodeService = httpStatusCodeService;
            _titleDuplicate = new Dictionary<string, int>();
            _descriptionDuplicate = new Dictionary<string, int>();
            _pageDuplicate = new Dictionary<string, int>();
            _bodyContentDuplicate = new Dictionary<string, int>();
            _canonicalURLsDuplicate = new Dictionary<string, int>();
            _h1Duplicate = new Dictionary<string, int>();
            _commonActions = new List<Action<PageScanResult, ScanItemModel>>();
            _htmlActions = new List<Action<PageScanResult, ScanItemModel>>();
            // The parameter list is read only here, so changing it later has no effect on this
            // instance. The Include flags used in AddScanItem are read again on every call.
            ScanSettings scanSettings = _settings.Scan;
            // A parameter with no case here, such as Issues, adds no action; Issues is set at the
            // end of AddScanItem instead. A parameter listed twice adds its check twice, which
            // doubles its errors and makes a duplicate check count the same page twice.
            foreach (ParameterType parameter in scanSettings.Parameters)
            {
                switch (parameter)
                {
                    case ParameterType.URL:
                        _commonActions.Add(URL);
                        break;
                    case ParameterType.Position:
                        _commonActions.Add(Position);
                        break;
                    case ParameterType.CanonicalURL:
                        _commonActions.Add(CanonicalURL);
                        break;
                    case ParameterType.CanonicalChains:
                        _commonActions.Add(CanonicalChains);
                        break;
                    case ParameterType.StatusCode:
                        _commonActions.Add(StatusCode);
                        break;
                    case ParameterType.ResponseTime:
                        _commonActions.Add(ResponseTime);
                        break;
                    case ParameterType.ContentDownloadTime:
                        _commonActions.Add(ContentDownloadTime);
                        break;
                    case ParameterType.BaseTagURL:
                        _htmlActions.Add(BaseTagURL);
                        break;
                    case ParameterType.Title:
                        _htmlActions.Add(Title);
                        break;
                    case ParameterType.TitleLength:
                        _htmlActions.Add(TitleLength);
                        break;
                    case ParameterType.Description:
                        _htmlActions.Add(Description);
                        break;
                    case ParameterType.DescriptionLength:
                        _htmlActions.Add(DescriptionLength);
                        break;
                    case ParameterType.Keywords:
                        _htmlActions.Add(Keywords);
                        break;
                    case ParameterType.KeywordsLength:
                        _htmlActions.Add(KeywordsLength);
                        break;
                    case ParameterType.RobotsTxt:
                        _commonActions.Add(RobotsTxt);
                        break;
                    case ParameterType.MetaRobots:
                        _htmlActions.Add(MetaRobots);
                        break;
                    case ParameterType.XRobotsTag:
                        _commonActions.Add(XRobotsTag);
                        break;
                    case ParameterType.Redirects:
                        _commonActions.Add(Redirects);
                        break;
                    case ParameterType.TargetRedirect:
                        _commonActions.Add(TargetRedirect);
                        break;
                    case ParameterType.H1:
                        _htmlActions.Add(H1);
                        break;
                    case ParameterType.H1Value:
                        _htmlActions.Add(H1Value);
                        break;
                    case ParameterType.H1ValueLength:
                        _htmlActions.Add(H1ValueLength);
                        break;
                    case ParameterType.H2:
                        _htmlActions.Add(H2);
                        break;
                    case ParameterType.H3:
                        _htmlActions.Add(H3);
                        break;
                    case ParameterType.H4:
                        _htmlActions.Add(H4);
                        break;
                    case ParameterType.H5:
                        _htmlActions.Add(H5);
                        break;
                    case ParameterType.H6:
                        _htmlActions.Add(H6);
                        break;
                    case ParameterType.OutgoingLinks:
                        _commonActions.Add(OutgoingLinks);
                        break;
                    case ParameterType.InternalLinks:
                        _commonActions.Add(InternalLinks);
                        break;
                    case ParameterType.ExternalLinks:
                        _commonActions.Add(ExternalLinks);
                        break;
                    case ParameterType.Images:
                        _htmlActions.Add(Images);
                        break;
                    case ParameterType.Level:
                        _commonActions.Add(Level);
                        break;
                    case ParameterType.MetaRefresh:
                        _commonActions.Add(MetaRefresh);
                        break;
                    case ParameterType.ContentType:
                        _commonActions.Add(ContentType);
                        break;
                    case ParameterType.PageHash:
                        _htmlActions.Add(PageHash);
                        break;
                    case ParameterType.BodyContentHash:
                        _htmlActions.Add(BodyContentHash);
                        break;
                    case ParameterType.HTMLSize:
                        _htmlActions.Add(HTMLSize);
                        break;
                    case ParameterType.ContentSize:
                        _htmlActions.Add(ContentSize);
                        break;
                    case ParameterType.TextHTMLRatio:
                        _htmlActions.Add(TextHTMLRatio);
                        break;
                    case ParameterType.AllTextCharacters:
                        _htmlActions.Add(AllTextCharacters);
                        break;
                    case ParameterType.AllTextWords:
                        _htmlActions.Add(AllTextWords);
                        break;
                    case ParameterType.ParagraphCharacters:
                        _htmlActions.Add(ParagraphCharacters);
                        break;
                    case ParameterType.ParagraphWords:
                        _htmlActions.Add(ParagraphWords);
                        break;
                    case ParameterType.LinkNext:
                        _htmlActions.Add(LinkNext);
                        break;
                    case ParameterType.LinkPrev:
                        _htmlActions.Add(LinkPrev);
                        break;
                    case ParameterType.ContentLength:
                        _commonActions.Add(ContentLength);
                        break;
                    case ParameterType.ContentEncoding:
                        _commonActions.Add(ContentEncoding);
                        break;
                }
            }
            _setMetaRobots = scanSettings.Parameters.Contains(ParameterType.MetaRobots);
        }

        /// <summary>
        /// Calling this again swaps the target model but keeps the duplicate counters, so values
        /// seen under the earlier model still count as duplicates.
        /// </summary>
        public void Initialize(ScanModel scanModel)
        {
            _scanModel = scanModel;
        }

        public ScanItemModel AddScanItem(PageScanResult crawlingModel)
        {
            // Interlocked.Increment on the model's shared Position gives every concurrent caller a
            // distinct id; for example, Position 0 yields id 1. The id is written back to the
            // crawl result so the Position check reports the same number.
            crawlingModel.Id = (int)Interlocked.Increment(ref _scanModel.Position);
            ScanItemModel scanItem = new ScanItemModel();
            scanItem.Id = crawlingModel.Id;
            scanItem.PageType = crawlingModel.Type;
            scanItem.IsInternal = crawlingModel.IsInternal;
            scanItem.StatusCode = crawlingModel.StatusCode;
            scanItem.LastStatusCode = crawlingModel.LastStatusCode;
            scanItem.Disallowed = crawlingModel.IsDisallowed;
            scanItem.Canonicalized = crawlingModel.IsSelfCanonical;
            scanItem.RefreshRedirected = crawlingModel.IsSelfRefresh;
            scanItem.Noindex = crawlingModel.IsNoIndex;
            scanItem.Nofollow = crawlingModel.IsNoFollow;

            // Common checks run before the inclusion test, so excluded, non-HTML and fragment
            // pages still get URL, status, header and link data.
            foreach (Action<PageScanResult, ScanItemModel> action in _commonActions)
                action(crawlingModel, scanItem);

            // A page that is not included gets no HTML checks at all.
            if (crawlingModel.IsResultIncluded)
            {
                // When a page points to another address through a canonical link or a meta
                // refresh, the HTML checks are skipped. This prevents errors about content that
                // belongs to another URL.
                bool skipHtml = (_settings.Scan.IncludeRelCanonical && crawlingModel.IsSelfCanonical)
                    || (_settings.Scan.IncludeMetaRefresh && crawlingModel.IsSelfRefresh);
                // HTML checks also need the page type to be HTML and the URL to have no fragment.
                // An image, for example, never gets title or heading checks even when it is
                // included.
                if (!skipHtml && crawlingModel.Type == PageType.HTML && !crawlingModel.HasUriFragment)
                {
                    foreach (Action<PageScanResult, ScanItemModel> action in _htmlActions)
                        action(crawlingModel, scanItem);
                }
            }
            else if (_setMetaRobots)
            {
                // For an excluded page, this is the only HTML check that can run, so its meta
                // robots value is still recorded.
                MetaRobots(crawlingModel, scanItem);
            }

            // Issues counts only the entries in Errors after all checks have run. Duplicate
            // findings go to the scan model through AddDuplicate, so they are not part of this
            // count.
            scanItem.Params[ParameterType.Issues] = scanItem.Errors.Count;
            // The row is added only after every field is set, so the model never receives a
            // half-filled item.
            _scanModel.AddItem(scanItem);
            return scanItem;
        }

        private void URL(PageScanResult crawling, ScanItemModel scanItem)
        {
            scanItem.Params[ParameterType.URL] = crawling.URL;
            // The limit is strict: a URL of exactly 2000 characters passes, and one of 2001
            // characters is flagged.
            if (crawling.URL.Length > 2000)
                scanItem.Errors.Add(ErrorType.MaxURLLength);
            // Any scheme other than https is flagged, for example http.
            if (crawling.URI.Scheme != Uri.UriSchemeHttps)
                scanItem.Errors.Add(ErrorType.URLProtocolIsNotHttps);
        }

        private void Position(PageScanResult crawling, ScanItemModel scanItem)
        {
            scanItem.Params[ParameterType.Position] = crawling.Id;
        }

        /// <summary>
        /// Records the declared canonical URL and reports pages where it is missing, differs from
        /// the page's own URL, or repeats across pages.
        /// </summary>
        private void CanonicalURL(PageScanResult crawling, ScanItemModel scanItem)
        {
            // Fragment URLs are skipped entirely, so they neither report a missing canonical nor
            // feed the duplicate counter.
            if (crawling.HasUriFragment)
                return;
            string canonicalUrl = crawling.CanonicalURL;
            if (string.IsNullOrWhiteSpace(canonicalUrl))
            {
                if (crawling.Type == PageType.HTML)
                    AddErrorIfSuccessful(crawling, scanItem, ErrorType.MissingCanonicalTags);
                return;
            }
            scanItem.Params[ParameterType.CanonicalURL] = canonicalUrl;
            // The comparison is exact and case-sensitive, so a trailing slash or a change in
            // letter case counts as a different URL. The duplicate check below, by contrast,
            // ignores case.
            if (canonicalUrl != crawling.URL)
                scanItem.Errors.Add(ErrorType.DifferentURLAndCanonicalURL);
            CheckDuplicate(crawling, _canonicalURLsDuplicate, canonicalUrl, ErrorType.DuplicateCanonicalURLs, _canonicalURLsLock);
        }

        /// <summary>
        /// A non-empty chain is an error in itself. The stored count is the number of hops in the
        /// chain.
        /// </summary>
        private void CanonicalChains(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.CanonicalChains == null || crawling.CanonicalChains.Count == 0)
                return;
            int count = crawling.CanonicalChains.Count;
            scanItem.Params[ParameterType.CanonicalChains] = count;
            scanItem.Errors.Add(ErrorType.CanonicalChain);
            // One hop blocked by robots.txt anywhere in the chain is enough to add the blocked
            // error.
            if (crawling.CanonicalChains.Any(chain => chain.IsDisallowed))
                scanItem.Errors.Add(ErrorType.BlockedByRobotsTxtCanonicalChains);
        }

        /// <summary>
        /// Builds the status text shown for the page and classifies the outcome. A non-HTTP failure
        /// message takes priority, then the connection exception status, and only when neither is
        /// present the HTTP code.
        /// </summary>
        private void StatusCode(PageScanResult crawling, ScanItemModel scanItem)
        {
            string statusText = string.Empty;
            if (!string.IsNullOrWhiteSpace(crawling.OtherFailedStatusError))
            {
                statusText = crawling.OtherFailedStatusError;
                scanItem.Errors.Add(ErrorType.OtherFailedURL);
                // Only this one failure text also marks the page as an endless redirect; any other
                // failure text adds only OtherFailedURL.
                if (statusText == DefaultValues.LookupText02)
                    scanItem.Errors.Add(ErrorType.EndlessRedirect);
            }
            else if (crawling.WebExceptionStatus.HasValue)
            {
                // The nullable enum's ToString gives the enum member name.
                statusText = crawling.WebExceptionStatus.ToString();
                scanItem.Errors.Add(ErrorType.ConnectionError);
            }

            if (string.IsNullOrWhiteSpace(statusText) && crawling.StatusCode.HasValue)
            {
                int statusCode = crawling.StatusCode.Value;
                statusText = _httpStatusCodeService.GetText(statusCode);
                // Everything at or below 299 counts as successful here, including 1xx codes. Codes
                // from 600 upward match none of the branches and add no error.
                if (statusCode <= 299)
                {
                    if (crawling.InvalidHtmlDocumentStructure)
                        scanItem.Errors.Add(ErrorType.InvalidHtmlDocumentStructure);
                }
                else if (statusCode >= 300 && statusCode <= 399)
                {
                    scanItem.Errors.Add(ErrorType.Redirected);
                    // Every 3xx code other than 301 is also flagged, for example 302 or 307.
                    if (statusCode != 301)
                        scanItem.Errors.Add(ErrorType.Non301Redirect);
                }
                else if (statusCode >= 400 && statusCode <= 499)
                {
                    scanItem.Errors.Add(ErrorType.ClientError);
                }
                else if (statusCode >= 500 && statusCode <= 599)
                {
                    scanItem.Errors.Add(ErrorType.ServerError);
                }

                // 4xx and 5xx codes get an extra error when the page is external or an image, on
                // top of the client or server error.
                if (!crawling.IsInternal && statusCode >= 400 && statusCode <= 599)
                    scanItem.Errors.Add(ErrorType.ExternalBrokenLink);
                if (crawling.Type == PageType.Image && statusCode >= 400 && statusCode <= 599)
                    scanItem.Errors.Add(ErrorType.BrokenImage);

                // When a redirect ended on another status, that final status is appended after the
                // first one. Only a final 4xx gets its own error; a final 5xx does not.
                if (crawling.LastStatusCode.HasValue)
                {
                    int lastStatusCode = crawling.LastStatusCode.Value;
                    statusText = string.Concat(statusText, StringTable.a(64357), _httpStatusCodeService.GetText(lastStatusCode));
                    if (lastStatusCode >= 400 && lastStatusCode <= 499)
                        scanItem.Errors.Add(ErrorType.RedirectToClientError);
                }
            }
            else if (crawling.StatusCode.HasValue && crawling.Redirects != null && crawling.Redirects.Count > 0)
            {
                statusText = string.Concat(_httpStatusCodeService.GetText(crawling.StatusCode.Value), StringTable.a(64357), statusText);
            }

            List<string> flags = new List<string>();
            // Only one of disallowed, self-canonical or self-refresh is shown, in that order of
            // priority. The noindex and nofollow flags appear only when none of those three apply.
            if (crawling.IsDisallowed)
            {
                flags.Add(DefaultValues.LookupText04);
            }
            else if (crawling.IsSelfCanonical)
            {
                flags.Add(DefaultValues.LookupText07);
            }
            else if (crawling.IsSelfRefresh)
            {
                flags.Add(DefaultValues.LookupText08);
            }
            else
            {
                if (crawling.IsNoIndex)
                    flags.Add(DefaultValues.LookupText05);
                if (crawling.IsNoFollow)
                    flags.Add(DefaultValues.LookupText06);
            }
            if (flags.Count != 0)
                statusText = string.Concat(statusText, StringTable.a(64355), string.Join(StringTable.a(64367), flags));
            scanItem.Params[ParameterType.StatusCode] = statusText;
        }

        /// <summary>
        /// Records the base tag URL when one is present.
        /// </summary>
        private void BaseTagURL(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.BaseURL))
                return;
            scanItem.Params[ParameterType.BaseTagURL] = crawling.BaseURL;
            // A base URL that is present but has no parsed BaseUri is reported as badly formatted.
            if (crawling.BaseUri == null)
                scanItem.Errors.Add(ErrorType.BadUriFormatBaseTagURL);
        }

        private void ResponseTime(PageScanResult crawling, ScanItemModel scanItem)
        {
            scanItem.Params[ParameterType.ResponseTime] = crawling.ResponseTime;
            // The limit is strict: a response time of 501 is flagged, and 500 is not.
            if (crawling.ResponseTime > 500L)
                scanItem.Errors.Add(ErrorType.LongServerResponseTime);
        }

        private void ContentDownloadTime(PageScanResult crawling, ScanItemModel scanItem)
        {
            scanItem.Params[ParameterType.ContentDownloadTime] = crawling.ContentDownloadTime;
        }

        /// <summary>
        /// Uses the first non-blank title, records it, checks it for duplicates, and compares it
        /// with the first non-blank H1.
        /// </summary>
        private void Title(PageScanResult crawling, ScanItemModel scanItem)
        {
            string title = null;
            if (crawling.Titles != null)
            {
                title = crawling.Titles.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
                // The length counts blank entries too. For example, titles ["", "Home"] give the
                // title "Home" and also add MultipleTitle.
                if (crawling.Titles.Length > 1)
                    AddErrorIfSuccessful(crawling, scanItem, ErrorType.MultipleTitle);
            }
            if (string.IsNullOrWhiteSpace(title))
            {
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MissingOrEmptyTitle);
                return;
            }
            scanItem.Params[ParameterType.Title] = title;
            CheckDuplicate(crawling, _titleDuplicate, title, ErrorType.DuplicateTitle, _titleLock);
            if (crawling.H1 == null)
                return;
            string h1 = crawling.H1.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (string.IsNullOrWhiteSpace(h1))
                return;
            // This comparison is exact and case-sensitive, so "Home" and "home" are not reported
            // as the same.
            if (title == h1)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.SameTitleAndH1);
        }

        /// <summary>
        /// Uses the same first non-blank title as Title. A missing title is reported only by Title,
        /// not here.
        /// </summary>
        private void TitleLength(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.Titles == null)
                return;
            string title = crawling.Titles.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (string.IsNullOrWhiteSpace(title))
                return;
            // Length counts UTF-16 characters with no trimming. Anything over 70 is too long and
            // anything under 10 is too short, so 10 to 70 inclusive passes.
            if (title.Length > 70)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MaxTitleLength);
            if (title.Length < 10)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.ShortTitle);
            scanItem.Params[ParameterType.TitleLength] = title.Length;
        }

        /// <summary>
        /// Follows the same pattern as Title: it takes the first non-blank description, counts
        /// blank entries toward MultipleDescription, reports a missing value, and checks
        /// duplicates.
        /// </summary>
        private void Description(PageScanResult crawling, ScanItemModel scanItem)
        {
            string description = null;
            if (crawling.Descriptions != null)
            {
                description = crawling.Descriptions.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
                if (crawling.Descriptions.Length > 1)
                    AddErrorIfSuccessful(crawling, scanItem, ErrorType.MultipleDescription);
            }
            if (string.IsNullOrWhiteSpace(description))
            {
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MissingOrEmptyDescription);
                return;
            }
            scanItem.Params[ParameterType.Description] = description;
            CheckDuplicate(crawling, _descriptionDuplicate, description, ErrorType.DuplicateDescription, _descriptionLock);
        }

        private void DescriptionLength(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.Descriptions == null)
                return;
            string description = crawling.Descriptions.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (string.IsNullOrWhiteSpace(description))
                return;
            // 50 to 160 characters inclusive passes. For example, a 45-character description adds
            // ShortDescription.
            if (description.Length > 160)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MaxDescriptionLength);
            if (description.Length < 50)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.ShortDescription);
            scanItem.Params[ParameterType.DescriptionLength] = description.Length;
        }

        /// <summary>
        /// Keywords are only recorded; no error is ever added for them.
        /// </summary>
        private void Keywords(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.Keywords == null)
                return;
            string keywords = crawling.Keywords.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (!string.IsNullOrWhiteSpace(keywords))
                scanItem.Params[ParameterType.Keywords] = keywords;
        }

        private void KeywordsLength(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.Keywords == null)
                return;
            string keywords = crawling.Keywords.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (!string.IsNullOrWhiteSpace(keywords))
                scanItem.Params[ParameterType.KeywordsLength] = keywords.Length;
        }

        /// <summary>
        /// Records a text chosen by whether the robots.txt result lets the page be followed.
        /// Nothing is recorded when no robots result exists.
        /// </summary>
        private void RobotsTxt(PageScanResult crawling, ScanItemModel scanItem)
        {
            RobotsDirectives robots = crawling.RobotsResult;
            if (robots == null)
                return;
            scanItem.Params[ParameterType.RobotsTxt] = robots.IsFollowable ? StringTable.a(64382) : StringTable.a(64363);
            // These robots.txt errors are added directly, so they apply whatever the response
            // status.
            if (!robots.IsFollowable)
                scanItem.Errors.Add(ErrorType.BlockedByRobotsTxt);
            if (!robots.IsIndexable)
                scanItem.Errors.Add(ErrorType.MissingOrEmptyRobotsTxt);
        }

        /// <summary>
        /// Runs either as an HTML check or, for excluded pages, directly from AddScanItem. Its
        /// errors appear only on 2xx pages without a fragment.
        /// </summary>
        private void MetaRobots(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.MetaRobots))
                return;
            scanItem.Params[ParameterType.MetaRobots] = crawling.MetaRobots;
            if (crawling.NoIndexMetaRobots)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.BlockedByMetaRobots);
            if (crawling.NoFollowMetaRobots)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MetaNofollowedPage);
        }

        private void XRobotsTag(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.XRobotsTag))
                return;
            scanItem.Params[ParameterType.XRobotsTag] = crawling.XRobotsTag;
            // Header-based errors are added whatever the response status, but the nofollow one
            // applies only to HTML pages.
            if (crawling.NoIndexXRobotsTag)
                scanItem.Errors.Add(ErrorType.BlockedByXRobotsTag);
            if (crawling.Type == PageType.HTML && crawling.NoFollowXRobotsTag)
                scanItem.Errors.Add(ErrorType.XRobotsTagNofollowedPage);
        }

        /// <summary>
        /// Records the hop count and fills each hop's DestinationStatusCode by walking the chain
        /// from the last hop back to the first. This changes the Redirect objects held by
        /// crawling.Redirects; only the list copy is reversed, so the original order stays as it
        /// was.
        /// </summary>
        private void Redirects(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.Redirects == null || crawling.Redirects.Count == 0)
                return;
            int count = crawling.Redirects.Count;
            scanItem.Params[ParameterType.Redirects] = count;

            List<Redirect> reversed = new List<Redirect>(crawling.Redirects);
            reversed.Reverse();
            Redirect next = null;
            foreach (Redirect redirect in reversed)
            {
                // The last hop's destination status comes from the final failure text, the
                // exception status or the last HTTP status, in that order. If none of the three
                // exists, an exception is thrown and AddScanItem fails for this page.
                if (next == null)
                {
                    if (!string.IsNullOrWhiteSpace(crawling.OtherFailedStatusError))
                        redirect.DestinationStatusCode = crawling.OtherFailedStatusError;
                    else if (crawling.WebExceptionStatus.HasValue)
                        redirect.DestinationStatusCode = crawling.WebExceptionStatus.ToString();
                    else if (crawling.LastStatusCode.HasValue)
                        redirect.DestinationStatusCode = _httpStatusCodeService.GetText(crawling.LastStatusCode.Value);
                    else
                        throw new Exception(StringTable.a(64326));
                }
                else
                {
                    // Each earlier hop leads to the next hop's source. For example, for A 301 to
                    // B, B 302 to C, and C 200: the hop B to C gets the text of 200, and the hop A
                    // to B gets the text of 302.
                    redirect.DestinationStatusCode = _httpStatusCodeService.GetText(next.SourceStatusCode);
                }
                next = redirect;
            }

            // A single hop is a plain redirect; two or more make a chain.
            if (count > 1)
                scanItem.Errors.Add(ErrorType.RedirectChain);
            if (crawling.OtherFailedStatusError == DefaultValues.LookupText03)
                scanItem.Errors.Add(ErrorType.MaxRedirection);
            // A hop with a blank destination is taken as a URL that could not be parsed.
            if (crawling.Redirects.Any(redirect => string.IsNullOrWhiteSpace(redirect.Destination)))
                scanItem.Errors.Add(ErrorType.BadUriFormatRedirects);
            if (crawling.Redirects.Any(redirect => redirect.IsDisallowed))
                scanItem.Errors.Add(ErrorType.BlockedByRobotsTxtRedirects);
        }

        /// <summary>
        /// Records the final hop's destination and flags it as external when it points off the
        /// page's host. IncludeSubDomains decides whether subdomains count as the same site.
        /// </summary>
        private void TargetRedirect(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.Redirects == null || crawling.Redirects.Count == 0)
                return;
            string destination = crawling.Redirects.Last().Destination;
            if (string.IsNullOrWhiteSpace(destination))
                return;
            scanItem.Params[ParameterType.TargetRedirect] = destination;
            if (!WebHelper.IsSameUrl(crawling.URI.Host, destination, _settings.Scan.IncludeSubDomains))
                scanItem.Errors.Add(ErrorType.ExternalRedirect);
        }

        private void H1(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.H1 == null)
                return;
            // The count includes blank H1 entries, so a page with one empty and one filled H1
            // reports MultipleH1.
            int count = crawling.H1.Length;
            scanItem.Params[ParameterType.H1] = count;
            if (count > 1)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MultipleH1);
        }

        private void H1Value(PageScanResult crawling, ScanItemModel scanItem)
        {
            // A null H1 array reports nothing here. Only an array with no non-blank entry adds
            // MissingH1.
            if (crawling.H1 == null)
                return;
            string h1 = crawling.H1.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (string.IsNullOrWhiteSpace(h1))
            {
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MissingH1);
                return;
            }
            scanItem.Params[ParameterType.H1Value] = h1;
            CheckDuplicate(crawling, _h1Duplicate, h1, ErrorType.DuplicateH1, _h1Lock);
        }

        private void H1ValueLength(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.H1 == null)
                return;
            string h1 = crawling.H1.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (string.IsNullOrWhiteSpace(h1))
                return;
            scanItem.Params[ParameterType.H1ValueLength] = h1.Length;
            // The limit is strict: an H1 of 66 characters is flagged, and one of 65 is not.
            if (h1.Length > 65)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MaxH1TagsLength);
        }

        /// <summary>
        /// The H2 to H6 checks only record counts, blank entries included, and leave the value
        /// unset when the array is null.
        /// </summary>
        private void H2(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.H2 == null) return;
            scanItem.Params[ParameterType.H2] = crawling.H2.Length;
        }

        private void H3(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.H3 == null) return;
            scanItem.Params[ParameterType.H3] = crawling.H3.Length;
        }

        private void H4(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.H4 == null) return;
            scanItem.Params[ParameterType.H4] = crawling.H4.Length;
        }

        private void H5(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.H5 == null) return;
            scanItem.Params[ParameterType.H5] = crawling.H5.Length;
        }

        private void H6(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.H6 == null) return;
            scanItem.Params[ParameterType.H6] = crawling.H6.Length;
        }

        /// <summary>
        /// Records how many internal links the page has and reports missing, excessive, nofollow
        /// and badly formatted links.
        /// </summary>
        private void InternalLinks(PageScanResult crawling, ScanItemModel scanItem)
        {
            // A page with no internal links reports the missing error only when it is HTML and has
            // a 2xx status.
            if (crawling.InternalLinks == null || crawling.InternalLinks.Length == 0)
            {
                if (crawling.Type == PageType.HTML)
                    AddErrorIfSuccessful(crawling, scanItem, ErrorType.MissingInternalLinks);
                return;
            }
            scanItem.Params[ParameterType.InternalLinks] = crawling.InternalLinks.Length;
            // The limit is strict: 101 links is flagged, and 100 is not.
            if (crawling.InternalLinks.Length > 100)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MaxInternalLinks);
            if (crawling.InternalLinks.Any(IsNofollowLink))
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.InternalNofollowedLinks);
            // A link with a blank URL is taken as one that could not be parsed.
            if (crawling.InternalLinks.Any(link => string.IsNullOrWhiteSpace(link.URL)))
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.InternalBadUriFormatLinks);
        }

        private void ExternalLinks(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.ExternalLinks == null)
                return;
            int count = crawling.ExternalLinks.Length;
            if (count <= 0)
                return;
            scanItem.Params[ParameterType.ExternalLinks] = count;
            // More than 10 external links is flagged, so 11 triggers the error.
            if (count > 10)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MaxExternalLinks);
            if (crawling.ExternalLinks.Any(IsNofollowLink))
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.ExternalNofollowedLinks);
        }

        /// <summary>
        /// The total is the internal plus external link count, e.g. 40 + 5 = 45. The value is left
        /// unset when both are missing or empty.
        /// </summary>
        private void OutgoingLinks(PageScanResult crawling, ScanItemModel scanItem)
        {
            int count = 0;
            if (crawling.InternalLinks != null)
                count += crawling.InternalLinks.Length;
            if (crawling.ExternalLinks != null)
                count += crawling.ExternalLinks.Length;
            if (count > 0)
                scanItem.Params[ParameterType.OutgoingLinks] = count;
        }

        private void Images(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.ImageLinks == null || crawling.ImageLinks.Length == 0)
                return;
            scanItem.Params[ParameterType.Images] = crawling.ImageLinks.Length;
            // A single image with a blank alt text is enough to add the error.
            if (crawling.ImageLinks.Any(link => string.IsNullOrWhiteSpace(link.Alt)))
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MissingImagesAltAttribute);
        }

        private void Level(PageScanResult crawling, ScanItemModel scanItem)
        {
            scanItem.Params[ParameterType.Level] = crawling.Depth;
        }

        /// <summary>
        /// Records the refresh value, and flags a refresh that points anywhere other than the
        /// page's own URL. The comparison is an exact string match.
        /// </summary>
        private void MetaRefresh(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.Refresh))
                return;
            scanItem.Params[ParameterType.MetaRefresh] = crawling.Refresh;
            if (string.IsNullOrWhiteSpace(crawling.RefreshURL))
                return;
            if (crawling.URL != crawling.RefreshURL)
                scanItem.Errors.Add(ErrorType.MetaRefreshRedirected);
        }

        private void ContentType(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.ContentType))
                return;
            scanItem.Params[ParameterType.ContentType] = crawling.ContentType;
        }

        /// <summary>
        /// The hash is stored for every status, but only 2xx pages take part in duplicate
        /// detection.
        /// </summary>
        private void PageHash(PageScanResult crawling, ScanItemModel scanItem)
        {
            scanItem.Params[ParameterType.PageHash] = crawling.PageHash;
            CheckDuplicate(crawling, _pageDuplicate, crawling.PageHash, ErrorType.DuplicatePage, _pageLock);
        }

        private void BodyContentHash(PageScanResult crawling, ScanItemModel scanItem)
        {
            scanItem.Params[ParameterType.BodyContentHash] = crawling.BodyContentHash;
            CheckDuplicate(crawling, _bodyContentDuplicate, crawling.BodyContentHash, ErrorType.DuplicateBodyContent, _bodyContentLock);
        }

        /// <summary>
        /// A size of 0 is treated as unknown and leaves the value unset.
        /// </summary>
        private void HTMLSize(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.HTMLSize == 0)
                return;
            scanItem.Params[ParameterType.HTMLSize] = crawling.HTMLSize;
            // Added directly, so an oversized page is flagged whatever its status.
            if (crawling.HTMLSize > 200000)
                scanItem.Errors.Add(ErrorType.MaxHTMLSize);
        }

        private void ContentSize(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.ContentSize == 0)
                return;
            scanItem.Params[ParameterType.ContentSize] = crawling.ContentSize;
            // 500 to 50000 inclusive passes on 2xx pages.
            if (crawling.ContentSize > 50000)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MaxContentSize);
            if (crawling.ContentSize < 500)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MinContentSize);
        }

        private void TextHTMLRatio(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.ContentSize == 0 || crawling.HTMLSize == 0)
                return;
            // The ratio is a percentage rounded by Math.Round, which rounds halves to the nearest
            // even number. For example, 3000 / 40000 gives 7.5, which rounds to 8 and adds
            // MinContentRatio. A result of 12.5 rounds to 12.
            int ratio = (int)Math.Round((float)crawling.ContentSize / (float)crawling.HTMLSize * 100f, 0);
            scanItem.Params[ParameterType.TextHTMLRatio] = ratio;
            if (ratio < 10)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MinContentRatio);
        }

        /// <summary>
        /// The text and paragraph counts are recorded only when positive; 0 leaves each value
        /// unset.
        /// </summary>
        private void AllTextCharacters(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.AllTextCharacters > 0)
                scanItem.Params[ParameterType.AllTextCharacters] = crawling.AllTextCharacters;
        }

        private void AllTextWords(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.AllTextWords > 0)
                scanItem.Params[ParameterType.AllTextWords] = crawling.AllTextWords;
        }

        private void ParagraphCharacters(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.ParagraphCharacters > 0)
                scanItem.Params[ParameterType.ParagraphCharacters] = crawling.ParagraphCharacters;
        }

        private void ParagraphWords(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (crawling.ParagraphWords > 0)
                scanItem.Params[ParameterType.ParagraphWords] = crawling.ParagraphWords;
        }

        private void LinkNext(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.NextLinkURL))
                return;
            scanItem.Params[ParameterType.LinkNext] = crawling.NextLinkURL;
        }

        private void LinkPrev(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.PrevLinkURL))
                return;
            scanItem.Params[ParameterType.LinkPrev] = crawling.PrevLinkURL;
        }

        private void ContentLength(PageScanResult crawling, ScanItemModel scanItem)
        {
            // Always stored, even when 0. The size limit applies only to images, and only over
            // 100000.
            scanItem.Params[ParameterType.ContentLength] = crawling.ContentLength;
            if (crawling.Type == PageType.Image && crawling.ContentLength > 100000L)
                AddErrorIfSuccessful(crawling, scanItem, ErrorType.MaxImageSize);
        }

        private void ContentEncoding(PageScanResult crawling, ScanItemModel scanItem)
        {
            if (string.IsNullOrWhiteSpace(crawling.ContentEncoding))
                return;
            scanItem.Params[ParameterType.ContentEncoding] = crawling.ContentEncoding;
        }

        /// <summary>
        /// Gates errors that describe the page's own content. They count only for 2xx responses on
        /// URLs without a fragment. Transport, header and size findings call Errors.Add directly
        /// instead.
        /// </summary>
        private void AddErrorIfSuccessful(PageScanResult crawling, ScanItemModel scanItem, ErrorType error)
        {
            if (!crawling.Status2xx || crawling.HasUriFragment)
                return;
            scanItem.Errors.Add(error);
        }

        /// <summary>
        /// Counts how often a value has been seen and reports every repeat to the scan model. The
        /// first sighting is stored as 1 and reports nothing; the second reports a count of 2, the
        /// third a count of 3. Values from non-2xx pages and blank values are ignored.
        /// </summary>
        private void CheckDuplicate(PageScanResult crawling, Dictionary<string, int> duplicates, string value, ErrorType errorType, object lockObject)
        {
            if (!crawling.Status2xx || string.IsNullOrWhiteSpace(value))
                return;
            // Lower-casing with the current culture makes "Home" and "HOME" count as the same
            // value.
            value = value.ToLower();
            lock (lockObject)
            {
                int count;
                if (duplicates.TryGetValue(value, out count))
                {
                    count++;
                    duplicates[value] = count;
                    // AddDuplicate is called while the lock is held, so the reports for one kind
                    // of duplicate arrive in increasing count order.
                    _scanModel.AddDuplicate(errorType, value, count);
                    return;
                }
                duplicates.Add(value, 1);
            }
        }

        /// <summary>
        /// Only anchor links, with or without an image, can count as nofollow. The rel attribute is
        /// split on single spaces and each token is lower-cased and trimmed before matching, so an
        /// empty token from a double space simply fails to match.
        /// </summary>
        private bool IsNofollowLink(AnchorLink link)
        {
            if (string.IsNullOrWhiteSpace(link.Rel))
                return false;
            if (link.Type != LinkType.Ahref && link.Type != LinkType.AhrefWithImg)
                return false;
            List<string> rels = link.Rel.Split(new char[] { ' ' })
                .Select(rel => rel.ToLower().Trim())
                .ToList();
            return rels.Any(rel => rel == StringTable.a(63569));
        }
    }
}
