/*
 * HTTP client built on System.Net: requests are created with a CookieContainer, sent to get an
 * HttpWebResponse, and read as a string or as bytes. GetCrawlingModel turns a Link into a
 * PageScanResult relative to a seed, and GetRobotsTxt returns robots.txt as text.
 */
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using System;
using System.Collections.Generic;
using System.Net;

namespace Scanning
{
    interface IWebClient
    {
        void AttachRobotsService(IRobotsTxtService robotsTxtService);

        /// <summary>
        /// Headers come as a string-to-string dictionary.
        /// </summary>
        void Initialize(Dictionary<string, string> headers);

        void InitializeForViewPageSource();

        HttpWebRequest CreateWebRequest(Uri url, CookieContainer cookies);

        HttpWebResponse GetWebResponse(HttpWebRequest request);

        string GetString(HttpWebResponse response);

        byte[] GetResponseBytes(HttpWebResponse response);

        /// <summary>
        /// targetedStringType defaults to PageType.HTML and downloadRedirected defaults to false.
        /// </summary>
        PageScanResult GetCrawlingModel(Link link, Uri seed, PageType targetedStringType = PageType.HTML, bool downloadRedirected = false);

        string GetRobotsTxt(Uri requestUrl);
    }
}
