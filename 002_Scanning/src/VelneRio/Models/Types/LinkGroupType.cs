/*
 * Link groups: Internal is zero and so is the default, and External is one.
 */
namespace VelneRio.Models.Types {
    enum LinkGroupType {
        Internal,
        External
    }
}
