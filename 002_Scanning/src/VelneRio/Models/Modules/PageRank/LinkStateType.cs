/*
 * Four link states, Allowed through Unlinked, valued zero to three in declaration order.
 */
namespace VelneRio.Models.Modules.PageRank {
    enum LinkStateType {
        Allowed,
        DeadNode,
        Redirected,
        Unlinked
    }
}
