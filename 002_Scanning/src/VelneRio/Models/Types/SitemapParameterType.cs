/*
 * Eighteen sitemap parameter kinds, numbered in declaration order from Position at zero to
 * ParentURL at seventeen.
 */
namespace VelneRio.Models.Types {
    enum SitemapParameterType {
        Position,
        URL,
        State,
        StatusCode,
        TypeName,
        RedirectFromURL,
        URLsCount,
        SchemaValidation,
        SeedURL,
        Loc,
        Lastmod,
        Changefreq,
        Priority,
        Line,
        ContentType,
        Charset,
        FileSize,
        ParentURL
    }
}
