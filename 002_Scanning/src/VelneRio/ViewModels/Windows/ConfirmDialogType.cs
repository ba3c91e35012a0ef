/*
 * Three confirmation dialog kinds: Exit at zero, Results at one and StopCrawling at two.
 */
namespace VelneRio.ViewModels.Windows {
    enum ConfirmDialogType {
        Exit,
        Results,
        StopCrawling
    }
}
