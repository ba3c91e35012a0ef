/*
 * Fifteen application status values in declaration order, from Ready at zero, which is also the
 * default, to SavingIncomingLinks at fourteen.
 */
namespace VelneRio.ViewHelper {
    enum AppStatus {
        Ready,
        StartingCrawling,
        ProcessCrawling,
        Pausing,
        Paused,
        Stoped,
        ContinuesCrawling,
        CompletedCrawling,
        SavingProject,
        SavedProject,
        OpeningProject,
        OpenedProject,
        CalculatingPageRank,
        CalculatedPageRank,
        SavingIncomingLinks
    }
}
