/*
 * Extra string comparison kinds: the single member Length has value zero.
 */
namespace VelneRio.Models.Types.Filters {
    enum StringAdditionalCompareType {
        Length
    }
}
