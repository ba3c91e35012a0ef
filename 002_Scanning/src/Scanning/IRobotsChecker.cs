/*
 * Decides whether a Link is disallowed, takes an IRobotsTxtService through AttachRobotsService,
 * and exposes an IsEnabled flag.
 */
using VelneRio.Models.Scan;

namespace Scanning
{
    interface IRobotsChecker
    {
        bool IsEnabled { get; }

        void AttachRobotsService(IRobotsTxtService robotsTxtService);

        bool IsDisallowed(Link link);
    }
}
