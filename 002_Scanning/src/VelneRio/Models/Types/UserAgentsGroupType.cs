/*
 * Five user agent groups, from VelneRio at zero to Browsers at four.
 */
namespace VelneRio.Models.Types {
    enum UserAgentsGroupType {
        VelneRio,
        Custom,
        SearchEngines,
        Devices,
        Browsers
    }
}
