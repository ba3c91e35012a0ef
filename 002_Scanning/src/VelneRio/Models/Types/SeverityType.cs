namespace VelneRio.Models.Types {
    /// <summary>
    /// Ordered from least to most serious, so severities can be compared with relational operators.
    /// </summary>
    enum SeverityType {
        Ignoring,
        Notice,
        Warning,
        Error
    }
}
