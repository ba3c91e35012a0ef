/*
 * Decides whether a discovered link is skipped by combining a queue-state rule check with a
 * robots.txt check. Scan settings switch each check on at construction.
 */
using System;
using System.Linq;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class LinkFilter : IRobotsChecker
    {
        private readonly IUrlQueueState _skipUrlService;
        private IRobotsTxtService _robotsTxtService;
        private readonly bool _rulesIsEnabled;
        private readonly bool _robotsTxtIsEnabled;

        public bool IsEnabled { get; private set; }

        public LinkFilter(ISettingsProvider scanSettings, IUrlQueueState skipUrlService, IRobotsTxtService robotsTxtService)
        {
            _skipUrlService = skipUrlService;
            _robotsTxtService = robotsTxtService;

            // For scan types in the default list, both flags and IsEnabled stay false, so
            // IsDisallowed always returns false.
            if (!DefaultValues.DefaultScanTypes.Contains(scanSettings.Scan.ScanType))
            {
                _rulesIsEnabled = _skipUrlService.IsActive && !scanSettings.Scan.RulesScanFiltered;
                _robotsTxtIsEnabled = scanSettings.Scan.IncludeRobotsTxt;
                IsEnabled = _rulesIsEnabled || _robotsTxtIsEnabled;
            }
        }

        public void AttachRobotsService(IRobotsTxtService robotsTxtService)
        {
            // A null argument is ignored, so the previously held service stays in use.
            if (robotsTxtService == null) return;
            _robotsTxtService = robotsTxtService;
        }

        public bool IsDisallowed(Link link)
        {
            // A false result from AddURL disallows the link. Because of short-circuit evaluation,
            // robots.txt is consulted only when the rule check passes or is off.
            return _rulesIsEnabled && !_skipUrlService.AddURL(link.Url) || _robotsTxtIsEnabled && !_robotsTxtService.Check(link.Url).IsFollowable;
        }
    }
}
