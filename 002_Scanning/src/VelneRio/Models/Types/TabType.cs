/*
 * Two tab kinds: All is zero and so is the default, and Filters is one.
 */
namespace VelneRio.Models.Types {
    enum TabType {
        All,
        Filters
    }
}
