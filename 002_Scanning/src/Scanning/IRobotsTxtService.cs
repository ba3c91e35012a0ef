/*
 * Returns RobotsDirectives for a URL string and an IRobotsTxt for a request Uri.
 */
using System;
using VelbeZa;

namespace Scanning
{
    interface IRobotsTxtService
    {
        RobotsDirectives Check(String requestUrl);

        IRobotsTxt GetRobots(Uri requestUrl);
    }
}
