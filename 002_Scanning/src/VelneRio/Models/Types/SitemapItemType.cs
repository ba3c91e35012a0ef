/*
 * Four sitemap item kinds, from IndexSitemap at zero to URL at three.
 */
namespace VelneRio.Models.Types {
    enum SitemapItemType {
        IndexSitemap,
        Sitemap,
        TextPlain,
        URL
    }
}
