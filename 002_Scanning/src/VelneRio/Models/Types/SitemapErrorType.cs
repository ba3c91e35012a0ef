/*
 * Twenty-two sitemap error kinds, numbered in order from None at zero to
 * RobotstxtNotContainsSitemap at twenty-one. None is the zero value and so is what default yields,
 * which means an unset field reads as None.
 */
namespace VelneRio.Models.Types {
    enum SitemapErrorType {
        None,
        BrokenSitemap,
        IsNotSitemap,
        EmptySitemap,
        CharsetIsNotUTF8,
        ContentTypeIsNotValid,
        IsCrossSubmissionError,
        DisallowedURL,
        DuplicateURL,
        LocInvalidCharacters,
        LocUrlFormatError,
        MaxURLsCount,
        SkippedURL,
        MaxFileSize,
        HasSchemaErrors,
        UTF8withBOM,
        LineUrlFormatError,
        CompressionError,
        RedirectedSitemap,
        HasSchemaWarnings,
        RobotstxtNotContainsIndexSitemap,
        RobotstxtNotContainsSitemap
    }
}
