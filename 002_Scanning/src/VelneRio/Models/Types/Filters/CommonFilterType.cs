/*
 * Two common filter choices: All at zero, which is also the default, and HasError at one.
 */
namespace VelneRio.Models.Types.Filters {
    enum CommonFilterType {
        All,
        HasError
    }
}
