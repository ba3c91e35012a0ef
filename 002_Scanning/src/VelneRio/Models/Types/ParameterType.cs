/*
 * Fifty page parameter kinds, numbered in declaration order from Position at zero to
 * BodyContentHash at forty-nine. Because each value follows its position, inserting or reordering
 * a member changes the number of every later one, so anything that stores these integers would
 * afterwards read different members.
 */
namespace VelneRio.Models.Types {
    enum ParameterType {
        Position,
        URL,
        StatusCode,
        ContentType,
        Issues,
        ResponseTime,
        ContentDownloadTime,
        PageRank,
        Title,
        TitleLength,
        Description,
        DescriptionLength,
        RobotsTxt,
        MetaRobots,
        CanonicalURL,
        Redirects,
        TargetRedirect,
        IncomingLinks,
        OutgoingLinks,
        InternalLinks,
        ExternalLinks,
        Images,
        H1Value,
        H1ValueLength,
        H1,
        H2,
        H3,
        H4,
        H5,
        H6,
        HTMLSize,
        ContentSize,
        TextHTMLRatio,
        AllTextCharacters,
        AllTextWords,
        ParagraphCharacters,
        ParagraphWords,
        Level,
        BaseTagURL,
        XRobotsTag,
        MetaRefresh,
        CanonicalChains,
        Keywords,
        KeywordsLength,
        LinkNext,
        LinkPrev,
        ContentLength,
        ContentEncoding,
        PageHash,
        BodyContentHash
    }
}
