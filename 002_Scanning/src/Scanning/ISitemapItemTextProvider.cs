/*
 * Turns a SitemapItemType value into a string.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface ISitemapItemTextProvider
    {
        string GetText(SitemapItemType type);
    }
}
