/*
 * Fetches a page through the web client and fills a PageScanResult from its HTML and response
 * headers: document nodes, canonical, next/prev, titles, metas, robots directives, headings, text
 * counts, hashes and the links found on it. The constructor reads the scan settings once and
 * builds ordered lists of step delegates, so each page runs only the steps the settings ask for.
 * LoadAndParse runs the HTML steps, then the header and link steps, then the skip check. Parse
 * wraps it with a robots pre-check and, when asked for, a walk along canonical targets. The steps
 * share state only through the PageScanResult, so a step may read fields set by steps earlier in
 * its list, and list order is part of the behaviour.
 */
using VelbeZa;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using HtmlAgilityPack;
using Fizzler.Systems.HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Text;

namespace Scanning
{
    /// <summary>
    /// Stateless per page once built: every field is set in the constructor and only read
    /// afterwards, so one instance can parse many pages as long as the injected services allow it.
    /// </summary>
    sealed class HtmlPageParser : IHtmlParser
    {
        /// <summary>
        /// URI schemes whose links are dropped by ValidateRelativeOrIgnored rather than kept as
        /// unresolved links.
        /// </summary>
        readonly string[] _ignoreShemes;
        readonly ISettingsProvider _settings;
        readonly IWebClient _web;
        readonly IRobotsTxtService _robotsTxtService;
        readonly IPlainTextExtractor _htmlToTextService;
        readonly IRobotsChecker _disallowLinkService;
        readonly ICrawlingModelChecker _skipResultService;

        readonly Regex _httpCanonicalURLRegex;
        /// <summary>
        /// Any run of whitespace; used both to collapse text to single spaces and to split text for
        /// character counting.
        /// </summary>
        readonly Regex _spaceRegex;
        /// <summary>
        /// Parses a refresh value: an optional delay such as 5 or 0.5, an optional ; or ,
        /// separator, an optional url= and quote, then captures everything up to the next quote.
        /// For 5; url='/next' the captured part is /next.
        /// </summary>
        readonly Regex _metaRefreshRegex;
        /// <summary>
        /// Word separators for GetWordsCount: whitespace and the punctuation listed in the class,
        /// taken as one run each.
        /// </summary>
        readonly Regex _wordSplitRegex;

        /// <summary>
        /// Steps run for every fetched page, HTML or not; they read headers and the fields the HTML
        /// steps left behind.
        /// </summary>
        readonly List<Action<PageScanResult>> _commonParserActions;
        /// <summary>
        /// Steps run only for HTML pages without a URI fragment; the first entries build the nodes
        /// the rest read.
        /// </summary>
        readonly List<Action<PageScanResult>> _htmlParserActions;
        /// <summary>
        /// Steps that append extra targets (redirect, canonical, refresh, images) to the anchor
        /// list inside Links before the links are resolved and split.
        /// </summary>
        readonly List<Action<PageScanResult, List<AnchorLink>>> _addLinksActions;

        /// <summary>
        /// Steps run by Parse after LoadAndParse; LoadAndParse never runs them, so the pages
        /// fetched by CanonicalChains do not start chains of their own.
        /// </summary>
        readonly List<Action<PageScanResult>> _additionalParsingActions;

        /// <summary>
        /// CSS selectors for the tags OutgoingLinks collects from body and head; script tags join
        /// only when JavaScript is included.
        /// </summary>
        readonly string _bodySelector;
        readonly string _headSelector;

        /// <summary>
        /// Builds the step lists from the scan settings; settings read here are fixed for the life
        /// of this instance.
        /// </summary>
        public HtmlPageParser(ISettingsProvider settings, IWebClient web, IRobotsTxtService robotsTxtService, IPlainTextExtractor htmlToTextService,
            IRobotsChecker disallowLinkService, ICrawlingModelChecker skipResultService)
        {
            _settings = settings;
            _web = web;
            _robotsTxtService = robotsTxtService;
            _htmlToTextService = htmlToTextService;
            _disallowLinkService = disallowLinkService;
            _skipResultService = skipResultService;
            // Redirect targets and links are checked against the same robots rules as the pages.
            _web.AttachRobotsService(_robotsTxtService);
            _disallowLinkService.AttachRobotsService(_robotsTxtService);

            // Scheme names are compared as Uri.Scheme returns them, which is lower case.
            _ignoreShemes = new[] { "mailto", "tel", "callto", "skype", "javascript", "data" };
            _httpCanonicalURLRegex = new Regex(@"<\s*([^>]+?)\s*>\s*;.*\brel\s*=\s*""?canonical\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            _spaceRegex = new Regex(@"\s+", RegexOptions.Compiled);
            _metaRefreshRegex = new Regex(@"^\s*\d*(?:\.\d*)?\s*[;,]?\s*(?:url\s*=\s*)?['""]?([^'""]+)['""]?", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            _wordSplitRegex = new Regex(@"[\s.,;:!?()""]+", RegexOptions.Compiled);

            var scan = _settings.Scan;
            var parameters = scan.Parameters;
            // True when any one of the given parameter types is requested; for example Has(Title,
            // TitleLength) adds the Titles step if either one is on.
            bool Has(params ParameterType[] types) => types.Any(parameters.Contains);

            // Head, links and metas are always read: the crawl itself follows the links found.
            _htmlParserActions = new List<Action<PageScanResult>> { Head, HtmlRef, Links_HtmlLink, Links_HtmlMeta };
            // HtmlRef runs earlier in this list, so a canonical from the Link header is already
            // set and CanonicalURL then leaves it alone.
            if (scan.IncludeRelCanonical || Has(ParameterType.CanonicalURL, ParameterType.CanonicalChains)) _htmlParserActions.Add(CanonicalURL);
            if (Has(ParameterType.LinkNext)) _htmlParserActions.Add(LinkNext);
            if (Has(ParameterType.LinkPrev)) _htmlParserActions.Add(LinkPrev);
            // Hash and BodyHash read Root and Body, which Head sets at the start of this list.
            if (Has(ParameterType.PageHash)) _htmlParserActions.Add(Hash);
            if (Has(ParameterType.BodyContentHash)) _htmlParserActions.Add(BodyHash);
            if (Has(ParameterType.Title, ParameterType.TitleLength)) _htmlParserActions.Add(Titles);
            if (Has(ParameterType.Description, ParameterType.DescriptionLength)) _htmlParserActions.Add(Descriptions);
            if (Has(ParameterType.Keywords, ParameterType.KeywordsLength)) _htmlParserActions.Add(Keywords);
            if (scan.IncludeMetaNameRobots || Has(ParameterType.MetaRobots)) _htmlParserActions.Add(MetaRobots);
            // MetaRefresh runs here, before XRefresh in the common list; when a Refresh header is
            // present, XRefresh later overwrites Refresh and the captured target taken from the
            // meta tag.
            if (scan.IncludeMetaRefresh || Has(ParameterType.MetaRefresh)) _htmlParserActions.Add(MetaRefresh);
            if (Has(ParameterType.H1, ParameterType.H1Value, ParameterType.H1ValueLength)) _htmlParserActions.Add(H1);
            if (Has(ParameterType.H2)) _htmlParserActions.Add(H2);
            if (Has(ParameterType.H3)) _htmlParserActions.Add(H3);
            if (Has(ParameterType.H4)) _htmlParserActions.Add(H4);
            if (Has(ParameterType.H5)) _htmlParserActions.Add(H5);
            if (Has(ParameterType.H6)) _htmlParserActions.Add(H6);
            // OutgoingLinks is always added because Links, which always runs, reads the Anchors it
            // fills.
            _htmlParserActions.Add(OutgoingLinks);
            // ContentSize sits before AllTextWords and AllTextCharacters, which then reuse the
            // BodyText it stored instead of extracting it again.
            if (Has(ParameterType.ContentSize, ParameterType.TextHTMLRatio)) _htmlParserActions.Add(ContentSize);
            if (Has(ParameterType.AllTextWords)) _htmlParserActions.Add(AllTextWords);
            if (Has(ParameterType.AllTextCharacters)) _htmlParserActions.Add(AllTextCharacters);
            // Paragraphs stores ParagraphsText, which ParagraphCharacters reuses when both are
            // requested.
            if (Has(ParameterType.ParagraphWords)) _htmlParserActions.Add(Paragraphs);
            if (Has(ParameterType.ParagraphCharacters)) _htmlParserActions.Add(ParagraphCharacters);

            // Links runs last, after every step that adds to the page's links.
            _commonParserActions = new List<Action<PageScanResult>>();
            // These header steps run for non-HTML pages too, because they need only the response
            // headers and URL.
            if (scan.IncludeRobotsTxt || Has(ParameterType.RobotsTxt)) _commonParserActions.Add(RobotsTxt);
            if (scan.IncludeXRobotsTag || Has(ParameterType.XRobotsTag)) _commonParserActions.Add(XRobotsTag);
            if (scan.IncludeMetaRefresh || Has(ParameterType.MetaRefresh)) _commonParserActions.Add(XRefresh);
            _commonParserActions.Add(Links);

            // The redirect target is always added so the crawl follows redirects whatever else is
            // configured.
            _addLinksActions = new List<Action<PageScanResult, List<AnchorLink>>> { LinkRedirect };
            if (scan.IncludeRelCanonical) _addLinksActions.Add(LinkCanonical);
            if (scan.IncludeMetaRefresh || Has(ParameterType.MetaRefresh)) _addLinksActions.Add(ParseMetaRedirect);
            if (scan.IncludeImages) _addLinksActions.Add(ParseImageLinks);

            _additionalParsingActions = new List<Action<PageScanResult>>();
            // Canonical chains need a fetch per hop, so they run only when that parameter is
            // requested.
            if (Has(ParameterType.CanonicalChains)) _additionalParsingActions.Add(CanonicalChains);

            _bodySelector = scan.IncludeJavaScript ? "a, img, link, script" : "a, img, link";
            _headSelector = scan.IncludeJavaScript ? "link, script" : "link";
        }

        /// <summary>
        /// Reads the query string of the start URL into a header collection and hands it to the web
        /// client; a null URL or a null parse result leaves the client as it was.
        /// </summary>
        public void Initialize(Uri startURL)
        {
            if (startURL == null) return;
            var headers = WebHelper.ParseQueryString(startURL);
            if (headers == null) return;
            _web.Initialize(headers);
        }

        /// <summary>
        /// Returns a result for one link. When the robots checker is enabled and disallows the
        /// link, it returns a skipped result built without any fetch; otherwise it fetches and
        /// parses, then runs the additional steps on that same result.
        /// </summary>
        public PageScanResult Parse(VelneRio.Models.Scan.Link link, Uri seed)
        {
            if (_disallowLinkService.IsEnabled)
            {
                if (_disallowLinkService.IsDisallowed(link))
                {
                    // The page content argument is null here because nothing was downloaded.
                    var linkModel = new PageScanResult(link, null, seed);
                    linkModel.SkipResult();
                    return linkModel;
                }
            }

            var model = LoadAndParse(link, seed);

            foreach (var parsingAction in _additionalParsingActions)
                parsingAction(model);

            return model;
        }

        /// <summary>
        /// Keeps a robots result set earlier and asks the robots service only when none is present.
        /// </summary>
        void RobotsTxt(PageScanResult crawlingModel)
        {
            if (crawlingModel.RobotsResult != null)
                return;

            crawlingModel.RobotsResult = _robotsTxtService.Check(crawlingModel.URL);
        }

        /// <summary>
        /// Builds robots directives from X-Robots-Tag headers. A value without a colon applies to
        /// every bot; a value with a colon is kept only when IsAllowed is false and the text before
        /// the colon, trimmed and lowercased, equals RobotsBotName, and then only the part after
        /// the colon is kept. Headers mybot: noindex and nofollow, with RobotsBotName mybot and
        /// IsAllowed false, give XRobotsTag "noindex; nofollow" with both flags true.
        /// </summary>
        void XRobotsTag(PageScanResult crawlingModel)
        {
            var headers = crawlingModel.ResponseHeaders;
            if (headers == null)
                return;

            // Raw header value kept first, so it stays set even when no value survives the
            // filtering below and the method returns early.
            crawlingModel.XRobotsTag = headers.Get("X-Robots-Tag");

            var xRobotsTags = headers.GetValues("X-Robots-Tag");
            if (xRobotsTags == null)
                return;

            var tags = new List<string>();
            foreach (var value in xRobotsTags)
            {
                var tag = value;
                if (string.IsNullOrEmpty(tag))
                    continue;

                // The index is of a colon, which separates a bot name from its directives.
                var semicolonIndex = tag.IndexOf(':');

                if (semicolonIndex != -1)
                {
                    if (!crawlingModel.IsAllowed)
                    {
                        if (string.Equals(tag.Substring(0, semicolonIndex).Trim().ToLowerInvariant(), crawlingModel.RobotsBotName))
                            tags.Add(tag.Substring(semicolonIndex + 1));
                    }
                }
                else
                {
                    tags.Add(tag);
                }
            }

            // Null here means no value survived the filter, and the flags are left untouched.
            var robotFilters = ConcatParseArray(tags);
            if (robotFilters == null)
                return;

            // У директивы "none" есть синоним -- "noindex, nofollow"
            if (robotFilters.Contains("none"))
            {
                crawlingModel.NoIndexXRobotsTag = crawlingModel.NoFollowXRobotsTag = true;
            }
            else
            {
                crawlingModel.NoIndexXRobotsTag = robotFilters.Contains("noindex");
                crawlingModel.NoFollowXRobotsTag = robotFilters.Contains("nofollow");
            }

            // Replaces the raw header with the cleaned, lowercased and de-duplicated directives.
            crawlingModel.XRobotsTag = string.Join("; ", robotFilters);
        }

        /// <summary>
        /// Reads a canonical URL from Link response headers; only 2xx responses count. The first
        /// header value that matches the canonical regex and normalizes to a non-empty URL wins.
        /// </summary>
        void HtmlRef(PageScanResult crawlingModel)
        {
            var responseHeaders = crawlingModel.ResponseHeaders;
            if (responseHeaders == null || !crawlingModel.Status2xx)
                return;

            var links = responseHeaders.GetValues("Link");
            if (links != null)
            {
                var canonicalLinks = links.Select(link => _httpCanonicalURLRegex.Match(link))
                                          .Where(match => match.Success)
                                          .Select(match => WebHelper.NormalizeUrl(match.Groups[1].Value))
                                          .Where(link => !string.IsNullOrEmpty(link))
                                          .ToList();

                if (canonicalLinks.Count() > 0)
                    crawlingModel.CanonicalURL = canonicalLinks.First();
            }
        }

        /// <summary>
        /// Reads the Refresh response header. Refresh keeps the raw value; RefreshOriginURL gets
        /// the captured target, which ParseMetaRedirect later resolves and adds as a link.
        /// </summary>
        void XRefresh(PageScanResult crawlingModel)
        {
            var responseHeaders = crawlingModel.ResponseHeaders;
            if (responseHeaders == null)
                return;

            var refresh = responseHeaders.Get("Refresh");

            if (string.IsNullOrEmpty(refresh))
                return;

            var match = _metaRefreshRegex.Match(refresh);
            // On a failed match the captured target keeps whatever value it had, while Refresh is
            // still replaced below.
            if (match.Success)
                crawlingModel.RefreshOriginURL = match.Groups[StringTable.a(63869)].Value;

            crawlingModel.Refresh = refresh;
        }

        /// <summary>
        /// Turns the collected anchors plus the targets added by _addLinksActions into absolute
        /// links and splits them into internal and external. Each OriginURL is HTML-decoded and
        /// combined with the page URI and any base URI; links of ignored schemes are dropped, and
        /// links of other non-HTTP schemes are kept without a URL.
        /// </summary>
        void Links(PageScanResult crawlingModel)
        {
            // When OutgoingLinks did not run, the list is new and not stored on the model, so only
            // the added targets are used.
            var htmlLinks = crawlingModel.Anchors ?? new List<AnchorLink>();

            foreach (var addLinksAction in _addLinksActions)
                addLinksAction(crawlingModel, htmlLinks);

            // Anchors without an OriginURL, such as script tags with no src, are dropped before
            // resolution.
            var links = htmlLinks.Where(link => !string.IsNullOrEmpty(link.OriginURL))
                                 .Select(link => new LinkTarget
                                                 {
                                                     TargetUri = WebHelper.CombineUri(WebUtility.HtmlDecode(link.OriginURL), crawlingModel.URI, crawlingModel.BaseUri),
                                                     Link = link
                                                 })
                                 .Where(ValidateRelativeOrIgnored)
                                 .Select(combined =>
                                         {
                                             // A null target comes from an unresolvable URL or a
                                             // non-HTTP scheme; such a link keeps its URL as it
                                             // was but still gets FromURL.
                                             if (combined.TargetUri != null)
                                             {
                                                 var url = combined.TargetUri.ToString();
                                                 // With anchors excluded, the URL is passed through
                                                 // TrimAnchor before storing, so variants of one
                                                 // link collapse to a single target.
                                                 if (!_settings.Scan.IncludeAnchor)
                                                     url = WebHelper.TrimAnchor(url);

                                                 combined.Link.URL = url;
                                             }

                                             combined.Link.FromURL = crawlingModel.URL;       // заполняем fromURL
                                             return combined.Link;
                                         })
                                 .ToList();

            // A link with no URL counts as internal. The key is true for same-host URLs, and
            // subdomains count as the same host when IncludeSubDomains is set.
            var internalExternalLinks = links.GroupBy(link => string.IsNullOrEmpty(link.URL) || WebHelper.IsSameUrl(crawlingModel.URI.Host, link.URL, _settings.Scan.IncludeSubDomains))
                                              .ToDictionary(grouping => grouping.Key, grouping => grouping.ToArray());

            // A group with no members is never created, so InternalLinks or ExternalLinks is left
            // unassigned when the page has no links of that kind.
            foreach (var link in internalExternalLinks)
            {
                if (link.Key)
                    crawlingModel.InternalLinks = link.Value;
                else
                    crawlingModel.ExternalLinks = link.Value;
            }
        }

        /// <summary>
        /// Parses ResultString with HtmlAgilityPack and stores the root, head and body nodes that
        /// most later steps read; a null string parses as an empty document.
        /// </summary>
        void Head(PageScanResult crawlingModel)
        {
            var htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(crawlingModel.ResultString ?? string.Empty);

            HtmlNode root;
            crawlingModel.Root = root = htmlDocument.DocumentNode;
            // HTMLSize is the length of the re-serialized document, not the number of bytes
            // received.
            crawlingModel.HTMLSize = root.OuterHtml.Length;

            var html = root.QuerySelector("html");
            if (html != null)
            {
                crawlingModel.Head = html.QuerySelector("head");
                crawlingModel.Body = html.QuerySelector("body");
            }

            // The structure is invalid when head or body is not found under an html element; the
            // fallbacks below still look for them anywhere in the document.
            crawlingModel.InvalidHtmlDocumentStructure = crawlingModel.Head == null || crawlingModel.Body == null;

            if (crawlingModel.Head == null)
                crawlingModel.Head = root.QuerySelector("head");

            if (crawlingModel.Body == null)
                crawlingModel.Body = root.QuerySelector("body");

            // Only a base href in the head is read. It becomes BaseUri, used when resolving
            // relative links, only if it parses as an HTTP URI; BaseURL keeps the raw value either
            // way.
            var baseNode = crawlingModel.Head?.QuerySelector("base");
            if (baseNode == null)
                return;

            crawlingModel.BaseURL = baseNode.GetAttributeValue("href", null);
            if (string.IsNullOrEmpty(crawlingModel.BaseURL))
                return;

            var baseUri = WebHelper.ParseUriOrNull(crawlingModel.BaseURL);
            if (baseUri != null && WebHelper.IsHttpScheme(baseUri))
                crawlingModel.BaseUri = baseUri;
        }

        /// <summary>
        /// Hashes the re-serialized whole document with JsonHasher.ComputeMd5; an empty document
        /// leaves PageHash unset.
        /// </summary>
        void Hash(PageScanResult crawlingModel)
        {
            if (string.IsNullOrEmpty(crawlingModel.Root.OuterHtml))
                return;

            crawlingModel.PageHash = JsonHasher.ComputeMd5(crawlingModel.Root.OuterHtml);
        }

        /// <summary>
        /// Lists every head link element with its rel lowercased; the rel goes into the pair's Url
        /// field, which the canonical, next and prev steps compare against looked-up names.
        /// </summary>
        void Links_HtmlLink(PageScanResult crawlingModel)
        {
            if (crawlingModel.Head == null)
                return;

            crawlingModel.HtmlLinks = crawlingModel.Head.QuerySelectorAll("link")
                                                   .Select(link => new UrlNodePair(link.GetAttributeValue("rel", string.Empty).ToLowerInvariant(), link))
                                                   .ToArray();
        }

        /// <summary>
        /// Lists every head meta element with its name and http-equiv, each trimmed and lowercased,
        /// for the description, keyword, robots and refresh steps.
        /// </summary>
        void Links_HtmlMeta(PageScanResult crawlingModel)
        {
            if (crawlingModel.Head == null)
                return;

            crawlingModel.HtmlMetas = crawlingModel.Head.QuerySelectorAll("meta")
                                                   .Select(meta => new NodeAttribute(meta.GetAttributeValue("name", string.Empty).Trim().ToLowerInvariant(),
                                                                                     meta.GetAttributeValue("http-equiv", string.Empty).Trim().ToLowerInvariant(),
                                                                                     meta))
                                                   .ToArray();
        }

        /// <summary>
        /// Takes the first head link whose rel matches a looked-up name and whose href resolves
        /// against the page and base URI. It does nothing when a canonical is already set, for
        /// example by HtmlRef, or when the response is not 2xx.
        /// </summary>
        void CanonicalURL(PageScanResult crawlingModel)
        {
            if (!string.IsNullOrEmpty(crawlingModel.CanonicalURL) || !crawlingModel.Status2xx || crawlingModel.HtmlLinks == null)
                return;

            var links = crawlingModel.HtmlLinks.Where(link => link.Url == StringTable.a(64504))
                                               .Select(link => WebHelper.CombineUri(WebUtility.HtmlDecode(link.Node.GetAttributeValue("href", null)), crawlingModel.URI, crawlingModel.BaseUri))
                                               .Where(uri => uri != null)
                                               .Select(uri => uri.ToString())
                                               .ToList();
            if (links.Count() > 0)
                crawlingModel.CanonicalURL = links[0];
        }

        /// <summary>
        /// Takes the first matching link whose decoded href normalizes to a non-empty string;
        /// unlike the canonical, the href is not resolved against the page URI.
        /// </summary>
        void LinkNext(PageScanResult crawlingModel)
        {
            if (crawlingModel.HtmlLinks == null)
                return;

            var links = crawlingModel.HtmlLinks.Where(link => link.Url == StringTable.a(64483))
                                               .Select(link => WebHelper.NormalizeUrl(WebUtility.HtmlDecode(link.Node.GetAttributeValue("href", null))))
                                               .Where(href => !string.IsNullOrEmpty(href))
                                               .ToList();
            if (links.Count() > 0)
                crawlingModel.NextLinkURL = links[0];
        }

        /// <summary>
        /// Same as LinkNext, with a different looked-up rel name and PrevLinkURL as the target
        /// field.
        /// </summary>
        void LinkPrev(PageScanResult crawlingModel)
        {
            if (crawlingModel.HtmlLinks == null)
                return;

            var links = crawlingModel.HtmlLinks.Where(link => link.Url == StringTable.a(64488))
                                               .Select(link => WebHelper.NormalizeUrl(WebUtility.HtmlDecode(link.Node.GetAttributeValue("href", null))))
                                               .Where(href => !string.IsNullOrEmpty(href))
                                               .ToList();
            if (links.Count() > 0)
                crawlingModel.PrevLinkURL = links[0];
        }

        /// <summary>
        /// All title elements in the head, each as plain text with whitespace collapsed; several
        /// titles give several entries.
        /// </summary>
        void Titles(PageScanResult crawlingModel)
        {
            if (crawlingModel.Head == null)
                return;

            crawlingModel.Titles = crawlingModel.Head.QuerySelectorAll("title").Select(titleNode => GetPlainText(titleNode)).ToArray();
        }

        /// <summary>
        /// The content of every meta whose name matches a looked-up name, decoded and collapsed; a
        /// matching meta without content gives a null entry.
        /// </summary>
        void Descriptions(PageScanResult crawlingModel)
        {
            if (crawlingModel.HtmlMetas == null) return;
            crawlingModel.Descriptions = crawlingModel.HtmlMetas.Where(meta => meta.Name == StringTable.a(64450))
                                                                .Select(meta => GetAttribute(meta.Element))
                                                                .ToArray();
        }

        void Keywords(PageScanResult crawlingModel)
        {
            if (crawlingModel.HtmlMetas == null) return;
            crawlingModel.Keywords = crawlingModel.HtmlMetas.Where(meta => meta.Name == StringTable.a(64470))
                                                            .Select(meta => GetAttribute(meta.Element))
                                                            .ToArray();
        }

        /// <summary>
        /// Builds robots directives from meta tags. Metas named after RobotsBotName are included
        /// only when IsAllowed is false; metas with the looked-up general name always are. Their
        /// content values are split on commas and de-duplicated, so noindex,follow and NOINDEX give
        /// "noindex; follow".
        /// </summary>
        void MetaRobots(PageScanResult crawlingModel)
        {
            var htmlMetas = crawlingModel.HtmlMetas;
            if (htmlMetas == null)
                return;

            var metaRobots = new List<NodeAttribute>();

            if (!crawlingModel.IsAllowed)
                metaRobots.AddRange(htmlMetas.Where(meta => meta.Name == crawlingModel.RobotsBotName));

            metaRobots.AddRange(htmlMetas.Where(meta => meta.Name == StringTable.a(64479)));

            var metaTags = metaRobots.Select(meta => GetAttribute(meta.Element))
                                     .Where(content => !string.IsNullOrEmpty(content))
                                     .ToList();

            var robotFilters = ConcatParseArray(metaTags);
            if (robotFilters is null)
                return;

            // У директивы "none" есть синоним -- "noindex, nofollow"
            if (robotFilters.Contains("none"))
            {
                crawlingModel.NoIndexMetaRobots = crawlingModel.NoFollowMetaRobots = true;
            }
            else
            {
                crawlingModel.NoIndexMetaRobots = robotFilters.Contains("noindex");
                crawlingModel.NoFollowMetaRobots = robotFilters.Contains("nofollow");
            }

            crawlingModel.MetaRobots = string.Join("; ", robotFilters);
        }

        /// <summary>
        /// Headings are read from the body only, so a heading outside body is not counted when body
        /// was found.
        /// </summary>
        void H1(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            crawlingModel.H1 = crawlingModel.Body.QuerySelectorAll("h1").Select(h1 => GetPlainText(h1)).ToArray();
        }

        void H2(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            crawlingModel.H2 = crawlingModel.Body.QuerySelectorAll(StringTable.a(63495)).Select(h2 => GetPlainText(h2)).ToArray();
        }

        void H3(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            crawlingModel.H3 = crawlingModel.Body.QuerySelectorAll(StringTable.a(63490)).Select(h3 => GetPlainText(h3)).ToArray();
        }

        void H4(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            crawlingModel.H4 = crawlingModel.Body.QuerySelectorAll(StringTable.a(63501)).Select(h4 => GetPlainText(h4)).ToArray();
        }

        void H5(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            crawlingModel.H5 = crawlingModel.Body.QuerySelectorAll(StringTable.a(63496)).Select(h5 => GetPlainText(h5)).ToArray();
        }

        void H6(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            crawlingModel.H6 = crawlingModel.Body.QuerySelectorAll(StringTable.a(63499)).Select(h6 => GetPlainText(h6)).ToArray();
        }

        /// <summary>
        /// Collects links from body and head tags chosen by the selectors, grouped by tag name.
        /// Anchors become Ahref or AhrefWithImg, link tags are filtered by their rel, scripts
        /// become Js, and images go into ImageLinks rather than Anchors.
        /// </summary>
        void OutgoingLinks(PageScanResult crawlingModel)
        {
            List<HtmlNode> tags = new List<HtmlNode>();
            if (!string.IsNullOrEmpty(_bodySelector) && crawlingModel.Body != null)
                tags.AddRange(crawlingModel.Body.QuerySelectorAll(_bodySelector));
            if (!string.IsNullOrEmpty(_headSelector) && crawlingModel.Head != null)
                tags.AddRange(crawlingModel.Head.QuerySelectorAll(_headSelector));

            #region обход и разбор всех тэгов

            var anchors = new List<AnchorLink>();

            // Grouping by name lets each tag kind be handled in one branch; the order of groups
            // follows the first occurrence of each name.
            foreach (var t in tags.GroupBy(htmlNode => htmlNode.Name).ToDictionary(grouping => grouping.Key, grouping => grouping.ToList()))
            {
                switch (t.Key)
                {
                    case "a":
                        foreach (var htmlNode in t.Value)
                        {
                            var rel = htmlNode.GetAttributeValue("rel", string.Empty);

                            // With IncludeRelNofollow set, an anchor whose space-separated rel
                            // list has nofollow in any case is left out.
                            if (_settings.Scan.IncludeRelNofollow && rel.Split(' ').Select(name => name.ToLowerInvariant().Trim()).Any(name => name == "nofollow"))
                                continue;

                            string alt = null;
                            // Only the first img inside the anchor is used for the type and the
                            // alt text.
                            var image = htmlNode.QuerySelector("img");
                            if (image != null)
                                alt = WebUtility.HtmlDecode(GetAttribute(image, StringTable.a(63516)));

                            anchors.Add(new AnchorLink(image == null ? LinkType.Ahref : LinkType.AhrefWithImg)
                                        {
                                            OriginURL = htmlNode.GetAttributeValue("href", null),
                                            Anchor = GetPlainText(htmlNode),
                                            Alt = alt,
                                            Rel = rel
                                        });
                        }
                        break;
                    case "link":
                        foreach (var htmlNode in t.Value)
                        {
                            var rel = htmlNode.GetAttributeValue("rel", string.Empty);
                            // rel defaults to an empty string, so relName is never null here and
                            // an absent rel falls into the last branch.
                            var relName = rel != null ? rel.ToLower().Trim() : null;
                            var type = LinkType.Link;

                            // Stylesheet-like links are kept only when CSS is included, typed as
                            // Css.
                            if (relName == StringTable.a(63512))
                            {
                                if (!_settings.Scan.IncludeCSS)
                                    continue;

                                type = LinkType.Css;
                            }
                            else if (relName == StringTable.a(64483) || relName == StringTable.a(64488))
                            {
                                if (!_settings.Scan.IncludeRelNextPrev)
                                    continue;
                            }
                            else if (!_settings.Scan.IncludeLinksExceptCssAndCanonical)
                            {
                                continue;
                            }

                            anchors.Add(new AnchorLink(type)
                                        {
                                            OriginURL = htmlNode.GetAttributeValue("href", null),
                                            Rel = rel
                                        });
                        }
                        break;
                    case "script":
                    {
                        foreach (var htmlNode in t.Value)
                            anchors.Add(new AnchorLink(LinkType.Js) { OriginURL = htmlNode.GetAttributeValue("src", null) });
                        break;
                    }
                    case "img":
                    {
                        // ImageLinks is replaced, not merged; Links adds them to the link list
                        // only when images are included, through ParseImageLinks.
                        crawlingModel.ImageLinks = t.Value.Select(htmlNode => CreateImageLink(crawlingModel, htmlNode)).ToArray();
                        break;
                    }
                }
            }

            crawlingModel.Anchors = anchors;

            #endregion обход и разбор всех тэгов
        }

        /// <summary>
        /// Reads a refresh from the first meta whose Href field matches a looked-up value. It does
        /// nothing when Refresh is already set, and Refresh is set to the content even when the
        /// regex does not match.
        /// </summary>
        void MetaRefresh(PageScanResult crawlingModel)
        {
            if (!string.IsNullOrEmpty(crawlingModel.Refresh))
                return;

            if (crawlingModel.HtmlMetas == null)
                return;

            var refreshMeta = crawlingModel.HtmlMetas.FirstOrDefault(meta => meta.Href == StringTable.a(64422));
            if (refreshMeta == null)
                return;

            var content = refreshMeta.Element.GetAttributeValue("content", string.Empty);
            if (!string.IsNullOrEmpty(content))
            {
                var match = _metaRefreshRegex.Match(WebUtility.HtmlDecode(content));
                if (match.Success)
                    crawlingModel.RefreshOriginURL = match.Groups[StringTable.a(63869)].Value;
            }

            crawlingModel.Refresh = content;
        }

        /// <summary>
        /// Hashes the re-serialized body only, so pages that differ only in their head get the same
        /// value.
        /// </summary>
        void BodyHash(PageScanResult crawlingModel)
        {
            var bodyHtml = crawlingModel.Body != null ? crawlingModel.Body.OuterHtml : null;
            if (string.IsNullOrEmpty(bodyHtml))
                return;

            crawlingModel.BodyContentHash = JsonHasher.ComputeMd5(crawlingModel.Body.OuterHtml);
        }

        /// <summary>
        /// Extracts the body's plain text and stores it as BodyText for the word and character
        /// steps; ContentSize is its length in characters and stays unset for an empty text.
        /// </summary>
        void ContentSize(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            crawlingModel.BodyText = _htmlToTextService.GetPlainText(crawlingModel.Body);
            if (string.IsNullOrEmpty(crawlingModel.BodyText))
                return;

            crawlingModel.ContentSize = crawlingModel.BodyText.Length;
        }

        /// <summary>
        /// Reuses BodyText when an earlier step stored it and extracts it only when it is empty.
        /// </summary>
        void AllTextWords(PageScanResult crawlingModel)
        {
            if (string.IsNullOrEmpty(crawlingModel.BodyText))
            {
                if (crawlingModel.Body == null)
                    return;

                crawlingModel.BodyText = _htmlToTextService.GetPlainText(crawlingModel.Body);
            }

            crawlingModel.AllTextWords = GetWordsCount(crawlingModel.BodyText);
        }

        void AllTextCharacters(PageScanResult crawlingModel)
        {
            if (string.IsNullOrEmpty(crawlingModel.BodyText))
            {
                if (crawlingModel.Body == null)
                    return;

                crawlingModel.BodyText = _htmlToTextService.GetPlainText(crawlingModel.Body);
            }

            crawlingModel.AllTextCharacters = GetSymbolsCount(crawlingModel.BodyText);
        }

        /// <summary>
        /// Stores the joined paragraph text so ParagraphCharacters can reuse it without another
        /// extraction.
        /// </summary>
        void Paragraphs(PageScanResult crawlingModel)
        {
            if (crawlingModel.Body == null)
                return;

            var paragraphsText = GetParagraphsText(crawlingModel.Body);
            crawlingModel.ParagraphsText = paragraphsText;
            crawlingModel.ParagraphWords = GetWordsCount(paragraphsText);
        }

        void ParagraphCharacters(PageScanResult crawlingModel)
        {
            if (string.IsNullOrEmpty(crawlingModel.ParagraphsText))
            {
                if (crawlingModel.Body == null)
                    return;

                crawlingModel.ParagraphsText = GetParagraphsText(crawlingModel.Body);
            }

            crawlingModel.ParagraphCharacters = GetSymbolsCount(crawlingModel.ParagraphsText);
        }

        /// <summary>
        /// Adds the final hop of the redirect chain as a Redirect link, unless the fetch reported
        /// another failure or there was no redirect.
        /// </summary>
        void LinkRedirect(PageScanResult crawlingModel, List<AnchorLink> links)
        {
            if (!string.IsNullOrEmpty(crawlingModel.OtherFailedStatusError) || crawlingModel.Redirects == null || crawlingModel.Redirects.Count == 0)
                return;

            var destination = crawlingModel.Redirects.Last().Destination;
            if (!string.IsNullOrEmpty(destination))
                links.Add(new AnchorLink(LinkType.Redirect) { OriginURL = destination });
        }

        void LinkCanonical(PageScanResult crawlingModel, List<AnchorLink> links)
        {
            if (string.IsNullOrEmpty(crawlingModel.CanonicalURL))
                return;

            links.Add(new AnchorLink(LinkType.Canonical) { OriginURL = crawlingModel.CanonicalURL });
        }

        /// <summary>
        /// RefreshURL is set only when the target resolves to an HTTP URI, but the refresh link is
        /// added with its raw target in every case, and Links resolves it again.
        /// </summary>
        void ParseMetaRedirect(PageScanResult crawlModel, List<AnchorLink> links)
        {
            if (string.IsNullOrEmpty(crawlModel.RefreshOriginURL))
                return;

            Uri uri = WebHelper.CombineUri(WebUtility.HtmlDecode(crawlModel.RefreshOriginURL), crawlModel.URI, crawlModel.BaseUri);
            if (uri != null && WebHelper.IsHttpScheme(uri))
                crawlModel.RefreshURL = uri.ToString();

            links.Add(new AnchorLink(LinkType.MetaRefresh) { OriginURL = crawlModel.RefreshOriginURL });
        }

        /// <summary>
        /// Only called when images are included; it passes the image anchors built by OutgoingLinks
        /// on to Links.
        /// </summary>
        void ParseImageLinks(PageScanResult crawlModel, List<AnchorLink> links)
        {
            if (crawlModel.ImageLinks == null)
                return;

            links.AddRange(crawlModel.ImageLinks);
        }

        /// <summary>
        /// Follows canonical targets hop by hop, up to CanonicalsLimit fetches. It stops on a
        /// repeated source canonical (loop), on a page with no other canonical, or on a page that
        /// robots.txt disallows when robots.txt is included.
        /// </summary>
        void CanonicalChains(PageScanResult output)
        {
            // Chains are built only when IsSelfCanonical is true on the page itself; each hop must
            // also have it true, or the walk ends.
            if (!output.IsSelfCanonical)
                return;

            output.CanonicalChains = new List<CanonicalChain>();

            var source = output;

            // Each iteration is one fetch. With a limit of 3 and A pointing to B, B to C and C to
            // D, the chain holds the hops A to B, B to C and C to D and stops at the limit.
            for (int iteration = 0; iteration < _settings.Scan.CanonicalsLimit; iteration++)
            {
                // A source canonical already seen as a source means the targets loop, so the walk
                // ends before fetching it again.
                if (output.CanonicalChains.Any(chain => chain.SourceCanonicalURL == source.CanonicalURL))
                    break; // зацикливание

                // Each hop is one level deeper than its source and uses the first page's URI as
                // seed; LoadAndParse runs all normal steps on it.
                var result = LoadAndParse(new VelneRio.Models.Scan.Link(source.CanonicalURL, source.Depth + 1), output.URI);

                if (!result.IsSelfCanonical)
                    break;

                var isDisallowed = result.IsDisallowed;

                var canonicalChain = new CanonicalChain(source.URL,
                                                        source.CanonicalURL,
                                                        result.CanonicalURL,
                                                        result.ContentType,
                                                        result.IsDisallowed);

                output.CanonicalChains.Add(canonicalChain);

                // A disallowed hop is still recorded, and the walk ends there only when robots.txt
                // is included.
                if (isDisallowed && _settings.Scan.IncludeRobotsTxt)
                    break;

                source = result;
            }
        }

        #region Private

        /// <summary>
        /// Fetches the page and sets the flags later steps read: HasUriFragment, IsInternal,
        /// RobotsBotName and Status2xx. It then runs the HTML steps, the common steps and the skip
        /// check, in that order.
        /// </summary>
        PageScanResult LoadAndParse(VelneRio.Models.Scan.Link link, Uri seed)
        {
            var model = _web.GetCrawlingModel(link, seed, PageType.HTML, false);
            // A URL with a fragment skips all HTML steps but still runs the header and link steps.
            model.HasUriFragment = !string.IsNullOrEmpty(model.URI.Fragment);
            model.IsInternal = WebHelper.IsSameUrl(model.StartUri.Host, model.URL, _settings.Scan.IncludeSubDomains);
            // The bot name is lowercased because the meta names and header prefixes it is compared
            // with are lowercased too.
            model.RobotsBotName = _settings.Scan.RobotsUserAgent == null ? null : UserAgentHelper.ExtractUserAgent(_settings.Scan.RobotsUserAgent).ToLowerInvariant();
            // Covers 200 through 299 inclusive; HtmlRef and CanonicalURL read it.
            model.Status2xx = model.StatusCode >= 200 && model.StatusCode <= 299;

            if (model.Type == PageType.HTML && !model.HasUriFragment)
            {
                foreach (var parsingAction in _htmlParserActions)
                    parsingAction(model);
            }

            foreach (var parsingAction in _commonParserActions)
                parsingAction(model);

            // Runs last so it sees every field the steps have set.
            _skipResultService.Check(model);

            return model;
        }

        /// <summary>
        /// Builds an Img link from a src attribute with decoded alt text. URL is resolved here only
        /// when images are not included; when they are included, the image goes through Links,
        /// which sets URL for any target that resolves to HTTP.
        /// </summary>
        AnchorLink CreateImageLink(PageScanResult crawlingModel, HtmlNode node)
        {
            var originURL = node.GetAttributeValue("src", null);
            string url = null;

            if (!_settings.Scan.IncludeImages)
            {
                var uri = WebHelper.CombineUri(WebUtility.HtmlDecode(originURL), crawlingModel.URI, crawlingModel.BaseUri);
                if (uri != null)
                    url = uri.ToString();
            }

            return new AnchorLink(LinkType.Img)
                   {
                       FromURL = crawlingModel.URL,
                       URL = url,
                       OriginURL = originURL,
                       Alt = WebUtility.HtmlDecode(GetAttribute(node, StringTable.a(63516)))
                   };
        }

        /// <summary>
        /// Joins the plain text of every element matched by a looked-up selector under the node; a
        /// null node gives an empty string.
        /// </summary>
        string GetParagraphsText(HtmlNode node)
        {
            if (node == null)
                return string.Empty;

            var elements = node.QuerySelectorAll(StringTable.a(63793));
            var result = new StringBuilder();

            foreach (var htmlNode in elements)
                result.Append(_htmlToTextService.GetPlainText(htmlNode));

            return result.ToString();
        }

        /// <summary>
        /// Plain text from the extractor with whitespace runs collapsed and the ends trimmed.
        /// </summary>
        string GetPlainText(HtmlNode node)
        {
            return GetTextCollapseSpaces(_htmlToTextService.GetPlainText(node));
        }

        /// <summary>
        /// Reads an attribute, content by default, HTML-decodes it and collapses its spaces; an
        /// absent attribute gives null.
        /// </summary>
        string GetAttribute(HtmlNode node, string attribute = "content")
        {
            return GetTextCollapseSpaces(WebUtility.HtmlDecode(node.GetAttributeValue(attribute, null)));
        }

        /// <summary>
        /// Убирает повторяющиеся пробелы одним пробелом.
        /// </summary>
        string GetTextCollapseSpaces(string input)
        {
            // For "  a \n b " the result is "a b"; null and empty input are returned as they came.
            if (!string.IsNullOrEmpty(input))
                input = _spaceRegex.Replace(input, " ").Trim();

            return input;
        }

        /// <summary>
        /// Counts characters other than whitespace: "a b  cd" splits into a, b and cd, giving 4.
        /// </summary>
        int GetSymbolsCount(string input)
        {
            if (string.IsNullOrEmpty(input))
                return 0;

            var splitted = _spaceRegex.Split(input);
            int result = 0;

            for (int i = 0; i < splitted.Length; i++)
            {
                var word = splitted[i];
                result += word.Length;
            }

            return result;
        }

        /// <summary>
        /// Counts non-empty pieces between separators: "Hello, world!" splits into Hello, world and
        /// an empty piece, giving 2; one looked-up piece is also not counted.
        /// </summary>
        int GetWordsCount(string input)
        {
            if (string.IsNullOrEmpty(input))
                return 0;

            var splitted = _wordSplitRegex.Split(input);
            int wordsCount = 0;

            for (int i = 0; i <= splitted.Length - 1; i++)
            {
                var word = splitted[i];
                if ((word != string.Empty) && word != StringTable.a(64656))
                    wordsCount += 1;
            }

            return wordsCount;
        }

        /// <summary>
        /// Splits each value on commas, lowercases and trims the parts, drops empty parts and keeps
        /// the first of each duplicate in order. Null or an empty list gives null, which callers
        /// treat as nothing found.
        /// </summary>
        List<string> ConcatParseArray(List<string> values)
        {
            if (values == null || values.Count() == 0)
                return null;

            return values.SelectMany(value => value.Split(',').Select(item => item.ToLowerInvariant().Trim()))
                         .Where(value => !string.IsNullOrEmpty(value))
                         .GroupBy(value => value)
                         .Select(grouping => grouping.Key)
                         .ToList();
        }

        /// <summary>
        /// Filter used by Links: HTTP targets and unresolved ones pass, ignored schemes such as
        /// mailto fail, and any other scheme passes with its target cleared so no URL is stored for
        /// it.
        /// </summary>
        bool ValidateRelativeOrIgnored(LinkTarget target)
        {
            if (target.TargetUri == null || WebHelper.IsHttpScheme(target.TargetUri))
                return true;

            if (!string.IsNullOrEmpty(target.TargetUri.Scheme) && _ignoreShemes.Contains(target.TargetUri.Scheme))
                return false;

            target.TargetUri = null;
            return true;
        }

        /// <summary>
        /// Pairs an anchor with its resolved target while Links works; TargetUri may be cleared by
        /// ValidateRelativeOrIgnored.
        /// </summary>
        class LinkTarget
        {
            public AnchorLink Link { get; set; }

            public Uri TargetUri { get; set; }
        }

        #endregion Private
    }
}
