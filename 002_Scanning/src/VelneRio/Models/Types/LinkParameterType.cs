/*
 * Eight link parameter kinds, from Position at zero to OriginURL at seven.
 */
namespace VelneRio.Models.Types {
    enum LinkParameterType {
        Position,
        FromURL,
        URL,
        Type,
        Anchor,
        Alt,
        Rel,
        OriginURL
    }
}
