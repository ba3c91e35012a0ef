/*
 * Parses a Link into a PageScanResult relative to a seed Uri; Initialize also receives a seed.
 */
using System;
using VelneRio.Models.Scan;

namespace Scanning
{
    interface IHtmlParser
    {
        void Initialize(Uri seed);

        PageScanResult Parse(Link link, Uri seed);
    }
}
