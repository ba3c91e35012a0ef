/*
 * Four cell value kinds: Long, String, Double and LongNotify, valued zero to three.
 */
namespace VelneRio.Models.Types {
    enum CellType {
        Long,
        String,
        Double,
        LongNotify
    }
}
