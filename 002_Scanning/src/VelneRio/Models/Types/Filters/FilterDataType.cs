/*
 * Filter value data kinds: None is zero, then Long, Double and String.
 */
namespace VelneRio.Models.Types.Filters {
    enum FilterDataType {
        None,
        Long,
        Double,
        String
    }
}
