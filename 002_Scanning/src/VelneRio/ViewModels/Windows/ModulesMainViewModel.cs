/*
 * Holds the XML sitemap, custom list and page rank modules passed to the constructor as read-only
 * properties, and inherits dialog and UI-thread handling from DialogViewModel2.
 */
using VelneRio.ViewModels.Windows.Modules;
using Scanning;

namespace VelneRio.ViewModels.Windows
{
    internal sealed class ModulesMainViewModel : DialogViewModel2
    {
        public XmlSitemapModule XMLSitemap { get; private set; }
        public CustomListModule CustomList { get; private set; }
        public PageRankModule PageRank { get; private set; }

        public ModulesMainViewModel(
            XmlSitemapModule xmlSitemap,
            CustomListModule custom,
            PageRankModule pageRank)
        {
            XMLSitemap = xmlSitemap;
            CustomList = custom;
            PageRank = pageRank;
        }
    }
}
