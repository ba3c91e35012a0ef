/*
 * How filter conditions combine: Or is zero and so is the default, and And is one.
 */
namespace VelneRio.Models.Types.Filters {
    enum FilterLogicType {
        Or,
        And
    }
}
