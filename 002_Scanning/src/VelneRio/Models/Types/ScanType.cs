/*
 * A public set of five scan kinds; Site is zero and so is the default.
 */
namespace VelneRio.Models.Types {
    public enum ScanType {
        Site,
        CustomList,
        XmlSitemap,
        Section,
        Google
    }
}
