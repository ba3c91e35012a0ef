using System;
using System.Collections.Concurrent;
using VelbeZa;

namespace Scanning
{
    /// <summary>
    /// Reads each host's robots.txt once, through the web client, and checks addresses against it
    /// for the scan's robots user agent.
    /// </summary>
    internal sealed class RobotsTxtService : IRobotsTxtService
    {
        private readonly ISettingsProvider _settings;
        private readonly IWebClient _web;
        private readonly ConcurrentDictionary<string, IRobotsTxt> _robots = new ConcurrentDictionary<string, IRobotsTxt>();

        public RobotsTxtService(ISettingsProvider settings, IWebClient web)
        {
            _settings = settings;
            _web = web;
        }

        /// <summary>
        /// An address that does not parse, or is not HTTP, is not governed by any robots.txt.
        /// </summary>
        public RobotsDirectives Check(string requestUrl)
        {
            var uri = WebHelper.ParseUriOrNull(requestUrl);
            var allowed = uri == null || !WebHelper.IsHttpScheme(uri)
                || GetRobots(uri).IsPathAllowedInUri(_settings.Scan.RobotsUserAgent ?? "*", uri).IsAllowed;
            return new RobotsDirectives(allowed, allowed);
        }

        /// <summary>
        /// A host without a readable robots.txt gets an empty one, which allows everything.
        /// </summary>
        public IRobotsTxt GetRobots(Uri requestUrl)
        {
            return _robots.GetOrAdd(requestUrl.GetLeftPart(UriPartial.Authority), _ => new RobotsTxt(_web.GetRobotsTxt(requestUrl) ?? string.Empty));
        }
    }
}
