/*
 * Unknown is set explicitly to -1, so Ignoring is 0, Notice 1, Warning 2 and Error 3.
 */
namespace VelneRio.Models.Types {
    enum SeverityType {
        Unknown = -1,
        Ignoring,
        Notice,
        Warning,
        Error
    }
}
