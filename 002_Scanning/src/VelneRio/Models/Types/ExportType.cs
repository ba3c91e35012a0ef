/*
 * Export formats, with None as the zero value, then XLSX at one and CSV at two.
 */
namespace VelneRio.Models.Types {
    enum ExportType {
        None,
        XLSX,
        CSV
    }
}
