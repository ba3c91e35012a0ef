/*
 * Eight redirect parameter kinds, from Position at zero to OriginTo at seven, in declaration
 * order.
 */
namespace VelneRio.Models.Types {
    enum RedirectParameterType {
        Position,
        SourceURL,
        SourceStatusCode,
        DestinationURL,
        DestinationStatusCode,
        ContentType,
        RobotsTxt,
        OriginTo
    }
}
