/*
 * Filter condition kinds: Include is zero and so is the default, and Exclude is one.
 */
namespace VelneRio.Models.Types.Filters {
    enum ConditionType {
        Include,
        Exclude
    }
}
