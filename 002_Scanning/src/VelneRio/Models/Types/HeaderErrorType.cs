/*
 * Two header error kinds: MissingValue at zero and MaxLength at one.
 */
namespace VelneRio.Models.Types {
    enum HeaderErrorType {
        MissingValue,
        MaxLength
    }
}
