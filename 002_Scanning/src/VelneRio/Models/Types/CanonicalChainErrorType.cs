/*
 * Two canonical chain error kinds: CanonicalChain is zero and BlockedByRobotsTxt is one.
 */
namespace VelneRio.Models.Types {
    enum CanonicalChainErrorType {
        CanonicalChain,
        BlockedByRobotsTxt
    }
}
