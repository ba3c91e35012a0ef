/*
 * Five issue parameter kinds, from Position at zero to Severity at four.
 */
namespace VelneRio.Models.Types {
    enum IssueParameterType {
        Position,
        FromURL,
        Parameter,
        Issue,
        Severity
    }
}
