/*
 * Overview item kinds: Value at zero, Section at one and Root at two.
 */
namespace VelneRio.ViewModels.Windows.OverviewPanel.Types {
    enum OverviewItemType {
        Value,
        Section,
        Root
    }
}
