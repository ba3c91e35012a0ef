/*
 * Collects everything learned about one scanned page: the queued link with its depth, request and
 * response headers, parsed HTML nodes, status and timing, text counts, titles and headings,
 * extracted links, and canonical and redirect data. URL and Depth are read through the wrapped
 * Link, URI and StartUri are fixed by the constructor, and the remaining fields are plain public
 * fields. Computed properties turn these fields into decisions and merge the header and meta
 * robots flags. Two one-way flags mark the page to be left out of results or of further queueing.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Net;
using VelneRio.Models.Types;

namespace Scanning
{
    class PageScanResult
    {
        /// <summary>
        /// Source of URL and Depth. It must not be null, because the constructor does not check it
        /// and both properties dereference it.
        /// </summary>
        private readonly VelneRio.Models.Scan.Link _link;
        /// <summary>
        /// Set only through SkipResult and SkipAddingToQueue, and nothing in the class clears them,
        /// so a page that has been marked stays marked.
        /// </summary>
        private bool _skipResult;
        private bool _skipAddingToQueue;

        public PageScanResult(VelneRio.Models.Scan.Link link, Uri uri, Uri startUri)
        {
            _link = link;
            URI = uri;
            StartUri = startUri;
        }

        public string URL
        {
            get
            {
                return _link.Url;
            }
        }

        public int Depth
        {
            get
            {
                return _link.Depth;
            }
        }

        public Uri URI { get; private set; }
        public Uri StartUri { get; private set; }

        public int Id;
        public PageType Type;

        public string Method;
        public WebHeaderCollection RequestHeaders;
        public WebHeaderCollection ResponseHeaders;
        public bool HasUriFragment;

        public bool Status2xx;
        public bool IsInternal;
        public bool WasGzipType;
        public bool XMLwithUTF8withBOM;
        public bool InvalidHtmlDocumentStructure;

        public string ResultString;
        public HtmlNode Root;
        public HtmlNode Head;
        public HtmlNode Body;
        public UrlNodePair[] HtmlLinks;
        public NodeAttribute[] HtmlMetas;
        public string BodyText;
        public string ParagraphsText;
        public Uri BaseUri;

        // Основные результаты.
        public string RobotsBotName;
		public String Refresh;
        public String RefreshOriginURL;
        public String RefreshURL;
        public RobotsDirectives RobotsResult;
        public bool NoIndexMetaRobots;
        public bool NoFollowMetaRobots;
        public bool NoIndexXRobotsTag;
        public bool NoFollowXRobotsTag;
        public VelneRio.Models.Scan.AnchorLink[] ImageLinks;
        public VelneRio.Models.Scan.AnchorLink[] InternalLinks;
        public VelneRio.Models.Scan.AnchorLink[] ExternalLinks;
        public List<VelneRio.Models.Scan.CanonicalChain> CanonicalChains;
        public List<VelneRio.Models.Scan.AnchorLink> Anchors;
        public int? StatusCode;
        public int? LastStatusCode;
        public WebExceptionStatus? WebExceptionStatus;
        public string OtherFailedStatusError;
        public long ResponseTime;
        public long ContentDownloadTime;

        public string BaseURL;
        public string MetaRobots;
        public string XRobotsTag;
        public string ContentType;
        public string PageHash;
        public string BodyContentHash;
        public int HTMLSize;
        public int ContentSize;
        public int AllTextCharacters;
        public int AllTextWords;
        public int ParagraphCharacters;
        public int ParagraphWords;
        public string CanonicalURL;
        public string NextLinkURL;
        public string PrevLinkURL;
        public string ContentEncoding;
        public long ContentLength;
        public int ResultBytes;

        public string Charset;
        public string[] Titles;
        public string[] Descriptions;
        public string[] Keywords;
        public string[] H1;
        public string[] H2;
        public string[] H3;
        public string[] H4;
        public string[] H5;
        public string[] H6;

        public List<VelneRio.Models.Scan.Redirect> Redirects;

        /// <summary>
        /// True only when RobotsBotName is exactly "*"; null, empty or any other bot name gives
        /// false.
        /// </summary>
        public bool IsAllowed
        {
            get
            {
                return !String.IsNullOrEmpty(RobotsBotName) && String.Equals(RobotsBotName, "*");
            }
        }

        /// <summary>
        /// A page with no RobotsResult counts as not disallowed. Only a recorded result whose
        /// IsFollowable is false makes this true, and IsIndexable is not consulted.
        /// </summary>
        public bool IsDisallowed
        {
            get
            {
                return RobotsResult != null && !RobotsResult.IsFollowable;
            }
        }

        /// <summary>
        /// True when the page names a canonical other than itself. Ordinal, case-sensitive match
        /// against the address text; any difference in case or trailing slash counts as another
        /// address.
        /// </summary>
        public bool IsSelfCanonical
        {
            get
            {
                return !String.IsNullOrEmpty(CanonicalURL) && !String.Equals(CanonicalURL, URL);
            }
        }

        /// <summary>
        /// True when a refresh target is present and its text differs ordinally from URL, so a
        /// refresh to the same address with different case or a trailing slash still gives true.
        /// </summary>
        public bool IsSelfRefresh
        {
            get
            {
                return !String.IsNullOrEmpty(RefreshURL) && !String.Equals(RefreshURL, URL);
            }
        }

        /// <summary>
        /// Either source alone is enough: a noindex from the header or from the meta tag makes this
        /// true. RobotsResult is not consulted here.
        /// </summary>
        public bool IsNoIndex
        {
            get
            {
                return NoIndexXRobotsTag || NoIndexMetaRobots;
            }
        }

        /// <summary>
        /// Same rule for nofollow, and independent of IsDisallowed, which reads RobotsResult
        /// instead.
        /// </summary>
        public bool IsNoFollow
        {
            get
            {
                return NoFollowXRobotsTag || NoFollowMetaRobots;
            }
        }

        public bool IsResultIncluded
        {
            get
            {
                return !_skipResult;
            }
        }

        public bool IsQueueable
        {
            get
            {
                return !_skipAddingToQueue;
            }
        }

        /// <summary>
        /// One-way: calling it again has no further effect, and IsResultIncluded stays false from
        /// then on.
        /// </summary>
        public void SkipResult()
        {
            _skipResult = true;
        }

        public void SkipAddingToQueue()
        {
            _skipAddingToQueue = true;
        }
    }
}
