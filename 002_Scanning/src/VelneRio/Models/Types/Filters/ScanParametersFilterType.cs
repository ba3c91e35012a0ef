/*
 * LinkGroup is the sole member, valued zero, so it is also the default.
 */
namespace VelneRio.Models.Types.Filters {
    enum ScanParametersFilterType {
        LinkGroup
    }
}
