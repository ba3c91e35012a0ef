/*
 * Eleven link source kinds, from Ahref at zero to Sitemap at ten.
 */
namespace VelneRio.Models.Types {
    enum LinkType {
        Ahref,
        AhrefWithImg,
        Img,
        Css,
        Js,
        Redirect,
        Canonical,
        MetaRefresh,
        Link,
        GoogleSearch,
        Sitemap
    }
}
