/*
 * Two redirect error kinds: BlockedByRobotsTxt at zero and BadUriFormat at one.
 */
namespace VelneRio.Models.Types {
    enum RedirectErrorType {
        BlockedByRobotsTxt,
        BadUriFormat
    }
}
