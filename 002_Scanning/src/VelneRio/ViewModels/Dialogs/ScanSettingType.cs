/*
 * Eight scan setting sections, from Main at zero to Proxy at seven.
 */
namespace VelneRio.ViewModels.Dialogs {
    enum ScanSettingType {
        Main,
        Parameters,
        Advanced,
        UserAgents,
        Speed,
        Constraints,
        Rules,
        Proxy
    }
}
