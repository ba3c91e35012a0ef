/*
 * Five string matching modes, from Contains at zero to Ends at four, including Regex.
 */
namespace VelneRio.Models.Types.Filters {
    enum StringCompareType {
        Contains,
        Equal,
        Regex,
        Starts,
        Ends
    }
}
