using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// Leaves out of the results the pages the scan settings exclude: file types that are not
    /// included, and pages that robots.txt, meta robots or X-Robots-Tag keep out when those rules
    /// are followed.
    /// </summary>
    internal sealed class CrawlingModelChecker : ICrawlingModelChecker
    {
        private readonly ISettingsProvider _settings;

        public CrawlingModelChecker(ISettingsProvider settings)
        {
            _settings = settings;
        }

        public void Check(PageScanResult crawlingModel)
        {
            var scan = _settings.Scan;
            if (!IsTypeIncluded(crawlingModel.Type)
                || scan.IncludeRobotsTxt && crawlingModel.IsDisallowed
                || scan.IncludeMetaNameRobots && crawlingModel.NoIndexMetaRobots
                || scan.IncludeXRobotsTag && crawlingModel.NoIndexXRobotsTag)
                crawlingModel.SkipResult();
        }

        private bool IsTypeIncluded(PageType type)
        {
            var scan = _settings.Scan;
            switch (type)
            {
                case PageType.HTML:
                case PageType.Redirect:
                case PageType.None:
                    return true;
                case PageType.Javascript:
                    return scan.IncludeJavaScript;
                case PageType.CSS:
                    return scan.IncludeCSS;
                case PageType.Image:
                    return scan.IncludeImages;
                default:
                    return scan.IncludeOther;
            }
        }
    }
}
