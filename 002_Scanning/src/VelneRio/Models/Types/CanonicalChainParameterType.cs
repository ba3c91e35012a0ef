/*
 * Six canonical chain parameter kinds, from Position at zero to RobotsTxt at five.
 */
namespace VelneRio.Models.Types {
    enum CanonicalChainParameterType {
        Position,
        SourceURL,
        SourceCanonicalURL,
        TargetCanonicalURL,
        ContentType,
        RobotsTxt
    }
}
