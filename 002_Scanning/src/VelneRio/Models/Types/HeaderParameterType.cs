/*
 * Four header parameter kinds, from Position at zero to Length at three.
 */
namespace VelneRio.Models.Types {
    enum HeaderParameterType {
        Position,
        FromURL,
        Value,
        Length
    }
}
