/*
 * Returns the SitemapIssueRecord for one SitemapErrorType and the records for a
 * SitemapParameterType, and lists SitemapErrorType values.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ISitemapErrorInfoProvider
    {
        SitemapIssueRecord GetInfo(SitemapErrorType type);

        List<SitemapIssueRecord> GetErrors(SitemapParameterType parameter);

        List<SitemapErrorType> GetAllErrorTypes();
    }
}
