/*
 * Twenty-two alert kinds, from ExportIsSuccess at zero to ScanningPageOnlyCouldBeApplied at
 * twenty-one. Several come in pairs, a selected copy and a copy plus, for overview, issues and
 * sitemap issues.
 */
namespace VelneRio.ViewHelper {
    enum Alert {
        ExportIsSuccess,
        FilterApplied,
        FilterAppliedAndResultsAreFiltered,
        PageRankCounted,
        ProjectSaved,
        ProjectOpened,
        ProjectOpenedAndScanSettingApplied,
        ScanFinished,
        ScanSettingsApplied,
        ScanSettingsSaved,
        MainSettingsIsSaved,
        ProjectDeleted,
        OverviewSelectedCopy,
        OverviewCopyPlus,
        IssuesSelectedCopy,
        IssuesCopyPlus,
        SitemapIssuesSelectedCopy,
        SitemapIssuesCopyPlus,
        PageRankCalculationFinished,
        PageRankSavedInScanResults,
        Warning,
        ScanningPageOnlyCouldBeApplied
    }
}
