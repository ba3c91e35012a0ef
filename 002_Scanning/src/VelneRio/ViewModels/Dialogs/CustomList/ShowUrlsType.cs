/*
 * A public set of four URL display kinds, from Added at zero to Deleted at three.
 */
namespace VelneRio.ViewModels.Dialogs.CustomList {
    public enum ShowUrlsType {
        Added,
        Duplicated,
        Wrong,
        Deleted
    }
}
