/*
 * Gives a default value and SitemapParameterColumn information for a SitemapParameterType.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface ISitemapParameterInfoProvider
    {
        object GetDefaultValue(SitemapParameterType parameter);

        SitemapParameterColumn GetInfo(SitemapParameterType type);
    }
}
