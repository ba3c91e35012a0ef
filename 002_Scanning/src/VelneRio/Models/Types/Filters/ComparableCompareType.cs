/*
 * Five comparison operators for comparable values, from Equal at zero to Less at four.
 */
namespace VelneRio.Models.Types.Filters {
    enum ComparableCompareType {
        Equal,
        GreaterOrEqual,
        Greater,
        LessOrEqual,
        Less
    }
}
