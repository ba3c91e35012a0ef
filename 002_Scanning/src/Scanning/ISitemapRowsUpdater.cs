/*
 * Refreshes rows from SitemapItemModel items, given the sitemap parameter set.
 */
using System.Collections.Generic;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ISitemapRowsUpdater
    {
        void RefreshRows(List<SitemapItemModel> items, HashSet<SitemapParameterType> parameters);
    }
}
