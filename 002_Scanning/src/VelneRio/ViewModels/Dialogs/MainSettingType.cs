/*
 * Main setting choices: Main is zero and so is the default, while None is one.
 */
namespace VelneRio.ViewModels.Dialogs {
    enum MainSettingType {
        Main,
        None
    }
}
