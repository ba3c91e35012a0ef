/*
 * Filter over SitemapItemModel lists that produces SitemapRowModel rows, filtered or reset.
 * Initialize takes the parameter set and a SitemapModeModel, and IsFiltered changes are announced
 * by event.
 */
using System;
using System.Collections.Generic;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ISitemapFilter
    {
        event Action<Boolean> IsFilteredChanged;

        bool IsFiltered { get; }

        void Initialize(HashSet<SitemapParameterType> parameters, SitemapModeModel sitemapModeModel);

        FilterEditorViewModel GetFilterViewModel();
        
        /// <summary>
        /// Besides the rows, Filter hands back a group property name through an out string.
        /// </summary>
        List<SitemapRowModel> Filter(List<SitemapItemModel> items, FilterEditorViewModel filter, out String groupPropertyName);
        
        List<SitemapRowModel> Reset(List<SitemapItemModel> items);
    }
}
