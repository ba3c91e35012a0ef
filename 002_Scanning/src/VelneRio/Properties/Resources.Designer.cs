namespace VelneRio.Properties {
    using Scanning;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager(StringTable.a(9976), typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About_Label_LastUpdates {
            get {
                return ResourceManager.GetString(StringTable.a(9947), resourceCulture);
            }
        }
        
        public static string About_TextBlock_AppPage {
            get {
                return ResourceManager.GetString(StringTable.a(9907), resourceCulture);
            }
        }
        
        public static string About_TextBlock_Creator {
            get {
                return ResourceManager.GetString(StringTable.a(9867), resourceCulture);
            }
        }
        
        public static string About_TextBlock_CreatorName {
            get {
                return ResourceManager.GetString(StringTable.a(9827), resourceCulture);
            }
        }
        
        public static string About_TextBlock_LastUpdates {
            get {
                return ResourceManager.GetString(StringTable.a(9799), resourceCulture);
            }
        }
        
        public static string About_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(9819), resourceCulture);
            }
        }
        
        public static string About_TextBlock_Release {
            get {
                return ResourceManager.GetString(StringTable.a(9776), resourceCulture);
            }
        }
        
        public static string About_TextBlock_SupportOrFeedback {
            get {
                return ResourceManager.GetString(StringTable.a(9736), resourceCulture);
            }
        }
        
        public static string About_TextBlock_WebsiteDeveloper {
            get {
                return ResourceManager.GetString(StringTable.a(8682), resourceCulture);
            }
        }
        
        public static string AbsentLauncher_Button_Download {
            get {
                return ResourceManager.GetString(StringTable.a(8651), resourceCulture);
            }
        }
        
        public static string AbsentLauncher_TextBlock_Message {
            get {
                return ResourceManager.GetString(StringTable.a(8618), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ExportIsSuccess {
            get {
                return ResourceManager.GetString(StringTable.a(8587), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_FilterApplied {
            get {
                return ResourceManager.GetString(StringTable.a(8555), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_FilterAppliedAndResultsAreFiltered {
            get {
                return ResourceManager.GetString(StringTable.a(8521), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_IssuesCopyPlus {
            get {
                return ResourceManager.GetString(StringTable.a(8452), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_IssuesSelectedCopy {
            get {
                return ResourceManager.GetString(StringTable.a(8475), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_MainSettingsIsSaved {
            get {
                return ResourceManager.GetString(StringTable.a(8390), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_OverviewCopyPlus {
            get {
                return ResourceManager.GetString(StringTable.a(8354), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_OverviewSelectedCopy {
            get {
                return ResourceManager.GetString(StringTable.a(8323), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_PageRankCalculationFinished {
            get {
                return ResourceManager.GetString(StringTable.a(8296), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_PageRankCounted {
            get {
                return ResourceManager.GetString(StringTable.a(8284), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_PageRankSavedInScanResults {
            get {
                return ResourceManager.GetString(StringTable.a(8252), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ProjectDeleted {
            get {
                return ResourceManager.GetString(StringTable.a(9191), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ProjectOpened {
            get {
                return ResourceManager.GetString(StringTable.a(9158), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ProjectOpenedAndScanSettingApplied {
            get {
                return ResourceManager.GetString(StringTable.a(9124), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ProjectSaved {
            get {
                return ResourceManager.GetString(StringTable.a(9111), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ScanFinished {
            get {
                return ResourceManager.GetString(StringTable.a(9076), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ScanSettingsApplied {
            get {
                return ResourceManager.GetString(StringTable.a(9033), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ScanSettingsSaved {
            get {
                return ResourceManager.GetString(StringTable.a(9013), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_SitemapIssuesCopyPlus {
            get {
                return ResourceManager.GetString(StringTable.a(8983), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_SitemapIssuesSelectedCopy {
            get {
                return ResourceManager.GetString(StringTable.a(8957), resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_Warning {
            get {
                return ResourceManager.GetString("Alert_TextBlock_Warning", resourceCulture);
            }
        }
        
        public static string Alert_TextBlock_ScanningPageOnlyCouldBeApplied {
            get {
                return ResourceManager.GetString("Alert_TextBlock_ScanningPageOnlyCouldBeApplied", resourceCulture);
            }
        }
        
        public static string All_Button_Cancel {
            get {
                return ResourceManager.GetString(StringTable.a(8871), resourceCulture);
            }
        }
        
        public static string All_Button_Close {
            get {
                return ResourceManager.GetString(StringTable.a(8881), resourceCulture);
            }
        }
        
        public static string All_Button_Delete {
            get {
                return ResourceManager.GetString(StringTable.a(8834), resourceCulture);
            }
        }
        
        public static string All_Button_Minimize {
            get {
                return ResourceManager.GetString(StringTable.a(8860), resourceCulture);
            }
        }
        
        public static string All_Button_Nope {
            get {
                return ResourceManager.GetString(StringTable.a(8808), resourceCulture);
            }
        }
        
        public static string All_Button_OK {
            get {
                return ResourceManager.GetString(StringTable.a(8824), resourceCulture);
            }
        }
        
        public static string All_Button_Open {
            get {
                return ResourceManager.GetString(StringTable.a(8782), resourceCulture);
            }
        }
        
        public static string All_Button_Save {
            get {
                return ResourceManager.GetString(StringTable.a(8798), resourceCulture);
            }
        }
        
        public static string All_Button_Yes {
            get {
                return ResourceManager.GetString(StringTable.a(8750), resourceCulture);
            }
        }
        
        public static string All_DataGrid_ValidationRule_TextBlock_URLisNotValid {
            get {
                return ResourceManager.GetString(StringTable.a(8765), resourceCulture);
            }
        }
        
        public static string All_DataGrid_ValidationRule_TextBlock_UrlProtocolIsNotValid {
            get {
                return ResourceManager.GetString(StringTable.a(24041), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BadUriFormatBaseTagURL {
            get {
                return ResourceManager.GetString(StringTable.a(23981), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BadUriFormatBaseTagURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23952), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BadUriFormatRedirects {
            get {
                return ResourceManager.GetString(StringTable.a(23872), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BadUriFormatRedirects_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23850), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByMetaRobots {
            get {
                return ResourceManager.GetString(StringTable.a(23833), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByMetaRobots_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23745), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByRobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(23734), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByRobotsTxt_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23709), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByRobotsTxtCanonicalChains {
            get {
                return ResourceManager.GetString(StringTable.a(23617), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByRobotsTxtCanonicalChains_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23615), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByRobotsTxtRedirects {
            get {
                return ResourceManager.GetString(StringTable.a(24562), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByRobotsTxtRedirects_Info {
            get {
                return ResourceManager.GetString(StringTable.a(24482), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByXRobotsTag {
            get {
                return ResourceManager.GetString(StringTable.a(24479), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BlockedByXRobotsTag_Info {
            get {
                return ResourceManager.GetString(StringTable.a(24391), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BrokenImage {
            get {
                return ResourceManager.GetString(StringTable.a(24372), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_BrokenImage_Info {
            get {
                return ResourceManager.GetString(StringTable.a(24340), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_CanonicalChain {
            get {
                return ResourceManager.GetString(StringTable.a(24305), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_CanonicalChain_Info {
            get {
                return ResourceManager.GetString(StringTable.a(24284), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ClientError {
            get {
                return ResourceManager.GetString(StringTable.a(24196), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ClientError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(24164), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ConnectionError {
            get {
                return ResourceManager.GetString(StringTable.a(24129), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ConnectionError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(24109), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DifferentURLAndCanonicalURL {
            get {
                return ResourceManager.GetString(StringTable.a(24086), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DifferentURLAndCanonicalURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22982), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateBodyContent {
            get {
                return ResourceManager.GetString(StringTable.a(22963), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateBodyContent_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22884), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateCanonicalURLs {
            get {
                return ResourceManager.GetString(StringTable.a(22858), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateCanonicalURLs_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22845), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateDescription {
            get {
                return ResourceManager.GetString(StringTable.a(22765), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateDescription_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22742), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateH1 {
            get {
                return ResourceManager.GetString(StringTable.a(22660), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateH1_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22628), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicatePage {
            get {
                return ResourceManager.GetString(StringTable.a(22593), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicatePage_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22563), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateTitle {
            get {
                return ResourceManager.GetString(StringTable.a(22538), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_DuplicateTitle_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23541), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_EndlessRedirect {
            get {
                return ResourceManager.GetString(StringTable.a(23517), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_EndlessRedirect_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23481), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ExternalBrokenLink {
            get {
                return ResourceManager.GetString(StringTable.a(23394), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ExternalBrokenLink_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23369), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ExternalNofollowedLinks {
            get {
                return ResourceManager.GetString(StringTable.a(23357), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ExternalNofollowedLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23265), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ExternalRedirect {
            get {
                return ResourceManager.GetString(StringTable.a(23250), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ExternalRedirect_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23231), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_InternalBadUriFormatLinks {
            get {
                return ResourceManager.GetString(StringTable.a(23137), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_InternalBadUriFormatLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(23127), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_InternalNofollowedLinks {
            get {
                return ResourceManager.GetString(StringTable.a(23042), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_InternalNofollowedLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22006), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_InvalidHtmlDocumentStructure {
            get {
                return ResourceManager.GetString(StringTable.a(21927), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_InvalidHtmlDocumentStructure_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21904), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_LongServerResponseTime {
            get {
                return ResourceManager.GetString(StringTable.a(21838), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_LongServerResponseTime_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21809), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxContentSize {
            get {
                return ResourceManager.GetString(StringTable.a(21729), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxContentSize_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21708), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxDescriptionLength {
            get {
                return ResourceManager.GetString(StringTable.a(21684), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxDescriptionLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21661), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxExternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(21571), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxExternalLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21544), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxH1TagsLength {
            get {
                return ResourceManager.GetString(StringTable.a(21522), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxH1TagsLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22526), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxHTMLSize {
            get {
                return ResourceManager.GetString(StringTable.a(22439), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxHTMLSize_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22407), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxImageSize {
            get {
                return ResourceManager.GetString(StringTable.a(22380), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxImageSize_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22349), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxInternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(22315), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxInternalLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22288), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxRedirection {
            get {
                return ResourceManager.GetString(StringTable.a(22266), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxRedirection_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22181), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxTitleLength {
            get {
                return ResourceManager.GetString(StringTable.a(22157), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxTitleLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22120), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxURLLength {
            get {
                return ResourceManager.GetString(StringTable.a(22096), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MaxURLLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(22065), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MetaNofollowedPage {
            get {
                return ResourceManager.GetString(StringTable.a(22047), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MetaNofollowedPage_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20934), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MetaRefreshRedirected {
            get {
                return ResourceManager.GetString(StringTable.a(20906), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MetaRefreshRedirected_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20892), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MinContentRatio {
            get {
                return ResourceManager.GetString(StringTable.a(20803), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MinContentRatio_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20783), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MinContentSize {
            get {
                return ResourceManager.GetString(StringTable.a(20752), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MinContentSize_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20723), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingCanonicalTags {
            get {
                return ResourceManager.GetString(StringTable.a(20699), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingCanonicalTags_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20620), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingH1 {
            get {
                return ResourceManager.GetString(StringTable.a(20594), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingH1_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20560), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingImagesAltAttribute {
            get {
                return ResourceManager.GetString(StringTable.a(20531), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingImagesAltAttribute_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21473), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingInternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(21468), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingInternalLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21381), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingOrEmptyDescription {
            get {
                return ResourceManager.GetString(StringTable.a(21355), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingOrEmptyDescription_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21337), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingOrEmptyRobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(21268), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingOrEmptyRobotsTxt_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21240), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingOrEmptyTitle {
            get {
                return ResourceManager.GetString(StringTable.a(21161), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MissingOrEmptyTitle_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21137), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MultipleDescription {
            get {
                return ResourceManager.GetString(StringTable.a(21062), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MultipleDescription_Info {
            get {
                return ResourceManager.GetString(StringTable.a(21038), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MultipleH1 {
            get {
                return ResourceManager.GetString(StringTable.a(21011), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MultipleH1_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19954), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MultipleTitle {
            get {
                return ResourceManager.GetString(StringTable.a(19934), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_MultipleTitle_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19896), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_Non301Redirect {
            get {
                return ResourceManager.GetString(StringTable.a(19815), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_Non301Redirect_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19778), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_OtherFailedURL {
            get {
                return ResourceManager.GetString(StringTable.a(19754), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_OtherFailedURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19733), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_PageRankDeadNode {
            get {
                return ResourceManager.GetString(StringTable.a(19709), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_PageRankDeadNode_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19674), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_PageRankRedirected {
            get {
                return ResourceManager.GetString(StringTable.a(19596), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_PageRankRedirected_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19563), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_PageRankUnlinked {
            get {
                return ResourceManager.GetString(StringTable.a(19551), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_PageRankUnlinked_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19460), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_RedirectChain {
            get {
                return ResourceManager.GetString(StringTable.a(20462), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_RedirectChain_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20424), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_Redirected {
            get {
                return ResourceManager.GetString(StringTable.a(20407), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_Redirected_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20374), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_RedirectToClientError {
            get {
                return ResourceManager.GetString(StringTable.a(20338), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_RedirectToClientError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20260), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_SameTitleAndH1 {
            get {
                return ResourceManager.GetString(StringTable.a(20235), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_SameTitleAndH1_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20214), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ServerError {
            get {
                return ResourceManager.GetString(StringTable.a(20190), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ServerError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20158), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ShortDescription {
            get {
                return ResourceManager.GetString(StringTable.a(20123), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ShortDescription_Info {
            get {
                return ResourceManager.GetString(StringTable.a(20032), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ShortTitle {
            get {
                return ResourceManager.GetString(StringTable.a(20010), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_ShortTitle_Info {
            get {
                return ResourceManager.GetString(StringTable.a(19977), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_URLProtocolIsNotHttps {
            get {
                return ResourceManager.GetString(StringTable.a(18933), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_URLProtocolIsNotHttps_Info {
            get {
                return ResourceManager.GetString(StringTable.a(18911), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_XRobotsTagNofollowedPage {
            get {
                return ResourceManager.GetString(StringTable.a(18830), resourceCulture);
            }
        }
        
        public static string All_Error_TextBlock_XRobotsTagNofollowedPage_Info {
            get {
                return ResourceManager.GetString(StringTable.a(18803), resourceCulture);
            }
        }
        
        public static string All_Filter_Comparable_TextBlock_Equal {
            get {
                return ResourceManager.GetString(StringTable.a(18733), resourceCulture);
            }
        }
        
        public static string All_Filter_Comparable_TextBlock_Greater {
            get {
                return ResourceManager.GetString(StringTable.a(18699), resourceCulture);
            }
        }
        
        public static string All_Filter_Comparable_TextBlock_GreaterOrEqual {
            get {
                return ResourceManager.GetString(StringTable.a(18675), resourceCulture);
            }
        }
        
        public static string All_Filter_Comparable_TextBlock_Less {
            get {
                return ResourceManager.GetString(StringTable.a(18594), resourceCulture);
            }
        }
        
        public static string All_Filter_Comparable_TextBlock_LessOrEqual {
            get {
                return ResourceManager.GetString(StringTable.a(18575), resourceCulture);
            }
        }
        
        public static string All_Filter_Condition_TextBlock_Exclude {
            get {
                return ResourceManager.GetString(StringTable.a(18547), resourceCulture);
            }
        }
        
        public static string All_Filter_Condition_TextBlock_Include {
            get {
                return ResourceManager.GetString(StringTable.a(18522), resourceCulture);
            }
        }
        
        public static string All_Filter_LinkGroup_TextBlock_External {
            get {
                return ResourceManager.GetString(StringTable.a(18433), resourceCulture);
            }
        }
        
        public static string All_Filter_LinkGroup_TextBlock_Internal {
            get {
                return ResourceManager.GetString(StringTable.a(19433), resourceCulture);
            }
        }
        
        public static string All_Filter_Parameters_TextBlock_All {
            get {
                return ResourceManager.GetString(StringTable.a(19409), resourceCulture);
            }
        }
        
        public static string All_Filter_Parameters_TextBlock_HasError {
            get {
                return ResourceManager.GetString(StringTable.a(19389), resourceCulture);
            }
        }
        
        public static string All_Filter_ScanParameters_TextBlock_LinkGroup {
            get {
                return ResourceManager.GetString(StringTable.a(19302), resourceCulture);
            }
        }
        
        public static string All_Filter_String_TextBlock_Contains {
            get {
                return ResourceManager.GetString(StringTable.a(19284), resourceCulture);
            }
        }
        
        public static string All_Filter_String_TextBlock_Ends {
            get {
                return ResourceManager.GetString(StringTable.a(19249), resourceCulture);
            }
        }
        
        public static string All_Filter_String_TextBlock_Equal {
            get {
                return ResourceManager.GetString(StringTable.a(19218), resourceCulture);
            }
        }
        
        public static string All_Filter_String_TextBlock_Regex {
            get {
                return ResourceManager.GetString(StringTable.a(19196), resourceCulture);
            }
        }
        
        public static string All_Filter_String_TextBlock_Starts {
            get {
                return ResourceManager.GetString(StringTable.a(19166), resourceCulture);
            }
        }
        
        public static string All_Filter_StringAdditional_TextBlock_Length {
            get {
                return ResourceManager.GetString(StringTable.a(19129), resourceCulture);
            }
        }
        
        public static string All_HttpStatus_TextBlock_EndlessRedirect {
            get {
                return ResourceManager.GetString(StringTable.a(19054), resourceCulture);
            }
        }
        
        public static string All_HttpStatus_TextBlock_RedirectsLimit {
            get {
                return ResourceManager.GetString(StringTable.a(19031), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_AllLinksPageRank {
            get {
                return ResourceManager.GetString(StringTable.a(19007), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_AllLinksPageRank_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17888), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_AllTextCharacters {
            get {
                return ResourceManager.GetString(StringTable.a(17878), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_AllTextCharacters_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17848), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_AllTextWords {
            get {
                return ResourceManager.GetString(StringTable.a(17775), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_AllTextWords_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17748), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_BaseTagURL {
            get {
                return ResourceManager.GetString(StringTable.a(17726), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_BaseTagURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17689), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_BodyContentHash {
            get {
                return ResourceManager.GetString(StringTable.a(17601), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_BodyContentHash_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17577), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_CanonicalChains {
            get {
                return ResourceManager.GetString(StringTable.a(17566), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_CanonicalChains_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17478), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_CanonicalURL {
            get {
                return ResourceManager.GetString(StringTable.a(17451), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_CanonicalURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17424), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentDownloadTime {
            get {
                return ResourceManager.GetString(StringTable.a(18426), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentDownloadTime_Info {
            get {
                return ResourceManager.GetString(StringTable.a(18350), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentEncoding {
            get {
                return ResourceManager.GetString(StringTable.a(18335), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentEncoding_Info {
            get {
                return ResourceManager.GetString(StringTable.a(18247), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentLength {
            get {
                return ResourceManager.GetString(StringTable.a(18228), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(18194), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentSize {
            get {
                return ResourceManager.GetString(StringTable.a(18117), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentSize_Info {
            get {
                return ResourceManager.GetString(StringTable.a(18081), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentType {
            get {
                return ResourceManager.GetString(StringTable.a(18058), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentType_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(18038), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ContentType_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17959), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Description {
            get {
                return ResourceManager.GetString(StringTable.a(17928), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Description_Info {
            get {
                return ResourceManager.GetString(StringTable.a(16884), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_DescriptionLength {
            get {
                return ResourceManager.GetString(StringTable.a(16861), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_DescriptionLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(16775), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ExternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(16758), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ExternalLinks_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(16732), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ExternalLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(16655), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H1 {
            get {
                return ResourceManager.GetString(StringTable.a(16626), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H1_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(16597), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H1_Info {
            get {
                return ResourceManager.GetString(StringTable.a(16573), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H1Value {
            get {
                return ResourceManager.GetString(StringTable.a(16541), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H1Value_Info {
            get {
                return ResourceManager.GetString(StringTable.a(16509), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H1ValueLength {
            get {
                return ResourceManager.GetString(StringTable.a(16474), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H1ValueLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(16384), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H2 {
            get {
                return ResourceManager.GetString(StringTable.a(17387), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H2_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(17358), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H2_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17334), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H3 {
            get {
                return ResourceManager.GetString(StringTable.a(17302), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H3_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(17257), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H3_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17233), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H4 {
            get {
                return ResourceManager.GetString(StringTable.a(17201), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H4_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(17172), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H4_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17148), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H5 {
            get {
                return ResourceManager.GetString(StringTable.a(17116), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H5_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(17079), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H5_Info {
            get {
                return ResourceManager.GetString(StringTable.a(17055), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H6 {
            get {
                return ResourceManager.GetString(StringTable.a(17023), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H6_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(16978), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_H6_Info {
            get {
                return ResourceManager.GetString(StringTable.a(16954), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_HTMLSize {
            get {
                return ResourceManager.GetString(StringTable.a(16922), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_HTMLSize_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32251), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Images {
            get {
                return ResourceManager.GetString(StringTable.a(32161), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Images_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(32128), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Images_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32116), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_IncomingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(32080), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_IncomingLinks_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(32062), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_IncomingLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31977), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_InternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(31964), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_InternalLinks_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(31930), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_InternalLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31861), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Issues {
            get {
                return ResourceManager.GetString(StringTable.a(31832), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Issues_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(31807), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Issues_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32739), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Keywords {
            get {
                return ResourceManager.GetString(StringTable.a(32719), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Keywords_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32680), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_KeywordsLength {
            get {
                return ResourceManager.GetString(StringTable.a(32662), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_KeywordsLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32637), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Level {
            get {
                return ResourceManager.GetString(StringTable.a(32545), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Level_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32519), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_LinkNext {
            get {
                return ResourceManager.GetString(StringTable.a(32482), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_LinkNext_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32451), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_LinkPrev {
            get {
                return ResourceManager.GetString(StringTable.a(32425), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_LinkPrev_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32394), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_MetaRefresh {
            get {
                return ResourceManager.GetString(StringTable.a(32368), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_MetaRefresh_Info {
            get {
                return ResourceManager.GetString(StringTable.a(32348), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_MetaRobots {
            get {
                return ResourceManager.GetString(StringTable.a(32261), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_MetaRobots_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31200), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_OutgoingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(31176), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_OutgoingLinks_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(31158), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_OutgoingLinks_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31073), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_PageHash {
            get {
                return ResourceManager.GetString(StringTable.a(31060), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_PageHash_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31029), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_PageRank {
            get {
                return ResourceManager.GetString(StringTable.a(30995), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_PageRank_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(30972), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_PageRank_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30882), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ParagraphCharacters {
            get {
                return ResourceManager.GetString(StringTable.a(30856), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ParagraphCharacters_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30844), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ParagraphWords {
            get {
                return ResourceManager.GetString(StringTable.a(30765), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ParagraphWords_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30740), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(31736), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Position_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(31705), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Position_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31631), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Redirects {
            get {
                return ResourceManager.GetString(StringTable.a(31605), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Redirects_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(31575), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Redirects_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31494), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ResponseTime {
            get {
                return ResourceManager.GetString(StringTable.a(31469), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_ResponseTime_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31434), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_RobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(31420), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_RobotsTxt_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31390), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_StatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(31301), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_StatusCode_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(31264), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_StatusCode_Info {
            get {
                return ResourceManager.GetString(StringTable.a(31248), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_TargetRedirect {
            get {
                return ResourceManager.GetString(StringTable.a(30200), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_TargetRedirect_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30119), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_TextHTMLRatio {
            get {
                return ResourceManager.GetString(StringTable.a(30091), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_TextHTMLRatio_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30065), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Title {
            get {
                return ResourceManager.GetString(StringTable.a(29988), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_Title_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30010), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_TitleLength {
            get {
                return ResourceManager.GetString(StringTable.a(29925), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_TitleLength_Info {
            get {
                return ResourceManager.GetString(StringTable.a(29889), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(29866), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_URL_AdditionInfo {
            get {
                return ResourceManager.GetString(StringTable.a(29838), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_URL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(29815), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_XRobotsTag {
            get {
                return ResourceManager.GetString(StringTable.a(29776), resourceCulture);
            }
        }
        
        public static string All_Parameter_TextBlock_XRobotsTag_Info {
            get {
                return ResourceManager.GetString(StringTable.a(29747), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Content {
            get {
                return ResourceManager.GetString(StringTable.a(29723), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Content_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30657), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_General {
            get {
                return ResourceManager.GetString(StringTable.a(30644), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_General_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30610), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Headers {
            get {
                return ResourceManager.GetString(StringTable.a(30533), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Headers_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30499), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Indexation {
            get {
                return ResourceManager.GetString(StringTable.a(30486), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Indexation_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30463), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Links {
            get {
                return ResourceManager.GetString(StringTable.a(30381), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Links_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30345), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_LinksNextPrev {
            get {
                return ResourceManager.GetString(StringTable.a(30322), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_LinksNextPrev_Info {
            get {
                return ResourceManager.GetString(StringTable.a(30246), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Parameters {
            get {
                return ResourceManager.GetString(StringTable.a(30231), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Parameters_Info {
            get {
                return ResourceManager.GetString(StringTable.a(29176), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Size {
            get {
                return ResourceManager.GetString(StringTable.a(29102), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Size_Info {
            get {
                return ResourceManager.GetString(StringTable.a(29065), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Special {
            get {
                return ResourceManager.GetString(StringTable.a(29041), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Special_Info {
            get {
                return ResourceManager.GetString(StringTable.a(29023), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Tags {
            get {
                return ResourceManager.GetString(StringTable.a(28930), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_Tags_Info {
            get {
                return ResourceManager.GetString(StringTable.a(28909), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_UniqueHashes {
            get {
                return ResourceManager.GetString(StringTable.a(28885), resourceCulture);
            }
        }
        
        public static string All_ParametersGroup_TextBlock_UniqueHashes_Info {
            get {
                return ResourceManager.GetString(StringTable.a(28856), resourceCulture);
            }
        }
        
        public static string All_Severity_TextBlock_Error {
            get {
                return ResourceManager.GetString(StringTable.a(28776), resourceCulture);
            }
        }
        
        public static string All_Severity_TextBlock_Notice {
            get {
                return ResourceManager.GetString(StringTable.a(28749), resourceCulture);
            }
        }
        
        public static string All_Severity_TextBlock_Warning {
            get {
                return ResourceManager.GetString(StringTable.a(28707), resourceCulture);
            }
        }
        
        public static string All_TextBlock_AppName {
            get {
                return ResourceManager.GetString(StringTable.a(28674), resourceCulture);
            }
        }
        
        public static string AllSettings_Button_Reset {
            get {
                return ResourceManager.GetString(StringTable.a(28696), resourceCulture);
            }
        }
        
        public static string App_SystemWideSemaphore_VelneRio_4_1_1_354 {
            get {
                return ResourceManager.GetString("App_SystemWideSemaphore_VelneRio_4_1_1_354", resourceCulture);
            }
        }
        
        public static string CanonicalChains_Error_TextBlock_BlockedByRobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(29681), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Error_TextBlock_CanonicalChain {
            get {
                return ResourceManager.GetString(StringTable.a(29612), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(29587), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Parameter_TextBlock_ContentType {
            get {
                return ResourceManager.GetString(StringTable.a(29554), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(29474), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Parameter_TextBlock_RobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(29463), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Parameter_TextBlock_SourceCanonicalURL {
            get {
                return ResourceManager.GetString(StringTable.a(29381), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Parameter_TextBlock_SourceURL {
            get {
                return ResourceManager.GetString(StringTable.a(29372), resourceCulture);
            }
        }
        
        public static string CanonicalChains_Parameter_TextBlock_TargetCanonicalURL {
            get {
                return ResourceManager.GetString(StringTable.a(29282), resourceCulture);
            }
        }
        
        public static string Captcha_Button_Ignore {
            get {
                return ResourceManager.GetString(StringTable.a(29273), resourceCulture);
            }
        }
        
        public static string Captcha_Label_CaptchaText {
            get {
                return ResourceManager.GetString(StringTable.a(29239), resourceCulture);
            }
        }
        
        public static string Captcha_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(29193), resourceCulture);
            }
        }
        
        public static string CommonDialogs_Button_Export {
            get {
                return ResourceManager.GetString(StringTable.a(28128), resourceCulture);
            }
        }
        
        public static string CommonDialogs_Button_Export_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(28100), resourceCulture);
            }
        }
        
        public static string CommonDialogs_Button_Export_ToolTip_EmptyData {
            get {
                return ResourceManager.GetString(StringTable.a(28064), resourceCulture);
            }
        }
        
        public static string CommonDialogs_Button_Filter {
            get {
                return ResourceManager.GetString(StringTable.a(28054), resourceCulture);
            }
        }
        
        public static string CommonDialogs_Button_Refresh {
            get {
                return ResourceManager.GetString(StringTable.a(28010), resourceCulture);
            }
        }
        
        public static string CommonDialogs_Button_Refresh_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(27983), resourceCulture);
            }
        }
        
        public static string CommonDialogs_Button_ResetFilter {
            get {
                return ResourceManager.GetString(StringTable.a(27956), resourceCulture);
            }
        }
        
        public static string CommonDialogs_DataGrid_TextBlock_Loading {
            get {
                return ResourceManager.GetString(StringTable.a(27925), resourceCulture);
            }
        }
        
        public static string CommonDialogs_LabelFormat_CurrentTable {
            get {
                return ResourceManager.GetString(StringTable.a(27902), resourceCulture);
            }
        }
        
        public static string CommonDialogs_LabelFormat_SelectionType {
            get {
                return ResourceManager.GetString(StringTable.a(27813), resourceCulture);
            }
        }
        
        public static string CommonDialogs_TextBlock_Selection_Group {
            get {
                return ResourceManager.GetString(StringTable.a(27789), resourceCulture);
            }
        }
        
        public static string CommonDialogs_TextBlock_Selection_Summary {
            get {
                return ResourceManager.GetString(StringTable.a(27765), resourceCulture);
            }
        }
        
        public static string CommonRobotsTxt {
            get {
                return ResourceManager.GetString("CommonRobotsTxt", resourceCulture);
            }
        }
        
        public static string Confirm_CheckBox_DontShowItAgain {
            get {
                return ResourceManager.GetString(StringTable.a(27743), resourceCulture);
            }
        }
        
        public static string Confirm_GoogleScanner_TextFormat_StatusCodeError {
            get {
                return ResourceManager.GetString(StringTable.a(27704), resourceCulture);
            }
        }
        
        public static string Confirm_Scan_TextBlock_ClearResults {
            get {
                return ResourceManager.GetString(StringTable.a(28649), resourceCulture);
            }
        }
        
        public static string Confirm_Scan_TextBlock_StopCrawling {
            get {
                return ResourceManager.GetString(StringTable.a(28629), resourceCulture);
            }
        }
        
        public static string Confirm_Scan_URLComboBox_TextFormat_ApplyProjectSettings {
            get {
                return ResourceManager.GetString(StringTable.a(28593), resourceCulture);
            }
        }
        
        public static string Confirm_Scan_URLComboBox_TextFormat_DeleteProject {
            get {
                return ResourceManager.GetString(StringTable.a(28522), resourceCulture);
            }
        }
        
        public static string Confirm_Settings_TextBlock_ApplySettingForOpendProject {
            get {
                return ResourceManager.GetString(StringTable.a(28452), resourceCulture);
            }
        }
        
        public static string Confirm_Settings_TextFormat_Reset {
            get {
                return ResourceManager.GetString(StringTable.a(28435), resourceCulture);
            }
        }
        
        public static string Confirm_TextBlock_AppIsWorkingCloseMainWindow {
            get {
                return ResourceManager.GetString(StringTable.a(28413), resourceCulture);
            }
        }
        
        public static string Confirm_TextBlock_CloseMainWindow {
            get {
                return ResourceManager.GetString(StringTable.a(28323), resourceCulture);
            }
        }
        
        public static string CustomList_Button_AddURL {
            get {
                return ResourceManager.GetString(StringTable.a(28301), resourceCulture);
            }
        }
        
        public static string CustomList_Button_AddURL_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(28262), resourceCulture);
            }
        }
        
        public static string CustomList_Button_ClearAll {
            get {
                return ResourceManager.GetString(StringTable.a(28231), resourceCulture);
            }
        }
        
        public static string CustomList_Button_DeleteDuplicates {
            get {
                return ResourceManager.GetString(StringTable.a(28250), resourceCulture);
            }
        }
        
        public static string CustomList_Button_DeleteDuplicates_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(28165), resourceCulture);
            }
        }
        
        public static string CustomList_Button_PasteURLs {
            get {
                return ResourceManager.GetString(StringTable.a(27112), resourceCulture);
            }
        }
        
        public static string CustomList_Button_PasteURLs_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(27084), resourceCulture);
            }
        }
        
        public static string CustomList_Button_SaveTxtFile {
            get {
                return ResourceManager.GetString(StringTable.a(27048), resourceCulture);
            }
        }
        
        public static string CustomList_Button_SaveTxtFile_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(27022), resourceCulture);
            }
        }
        
        public static string CustomList_Button_UploadTxtFileURLs {
            get {
                return ResourceManager.GetString(StringTable.a(26996), resourceCulture);
            }
        }
        
        public static string CustomList_Button_UploadTxtFileURLs_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(26960), resourceCulture);
            }
        }
        
        public static string CustomList_Context_MenuItem_BeginEdit {
            get {
                return ResourceManager.GetString(StringTable.a(26884), resourceCulture);
            }
        }
        
        public static string CustomList_Context_MenuItem_CancelEdit {
            get {
                return ResourceManager.GetString(StringTable.a(26850), resourceCulture);
            }
        }
        
        public static string CustomList_Context_MenuItem_DeleteURL {
            get {
                return ResourceManager.GetString(StringTable.a(26825), resourceCulture);
            }
        }
        
        public static string CustomList_DataGrid_TextBlock_Empty {
            get {
                return ResourceManager.GetString(StringTable.a(26807), resourceCulture);
            }
        }
        
        public static string CustomList_DataGrid_TextBlock_Loading {
            get {
                return ResourceManager.GetString(StringTable.a(26771), resourceCulture);
            }
        }
        
        public static string CustomList_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(26745), resourceCulture);
            }
        }
        
        public static string CustomList_Parameter_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(26657), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_CleaningALL {
            get {
                return ResourceManager.GetString(StringTable.a(26636), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_ClipboadIsEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(27646), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_CopingFromClipboard {
            get {
                return ResourceManager.GetString(StringTable.a(27572), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_DeletingURL {
            get {
                return ResourceManager.GetString(StringTable.a(27502), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_FileIsSaved {
            get {
                return ResourceManager.GetString(StringTable.a(27480), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_FilesIsEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(27402), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_InvalidURL {
            get {
                return ResourceManager.GetString(StringTable.a(27333), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_LoadingSaved {
            get {
                return ResourceManager.GetString(StringTable.a(27318), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_LoadingURLsFromFiles {
            get {
                return ResourceManager.GetString(StringTable.a(27233), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_OpeningURL {
            get {
                return ResourceManager.GetString(StringTable.a(27172), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_Ready {
            get {
                return ResourceManager.GetString(StringTable.a(27157), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_Saving {
            get {
                return ResourceManager.GetString(StringTable.a(26105), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_SavingInTXTFile {
            get {
                return ResourceManager.GetString(StringTable.a(26030), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_Validated {
            get {
                return ResourceManager.GetString(StringTable.a(25956), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_Status_TextBlock_ValidatingURLs {
            get {
                return ResourceManager.GetString(StringTable.a(25940), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_TextBlock_Added {
            get {
                return ResourceManager.GetString(StringTable.a(25857), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_TextBlock_Deleted {
            get {
                return ResourceManager.GetString(StringTable.a(25838), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_TextBlock_Duplicated {
            get {
                return ResourceManager.GetString(StringTable.a(25813), resourceCulture);
            }
        }
        
        public static string CustomList_StatusBar_TextBlock_Wrong {
            get {
                return ResourceManager.GetString(StringTable.a(25791), resourceCulture);
            }
        }
        
        public static string CustomList_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(25700), resourceCulture);
            }
        }
        
        public static string DataGrid_TextBlock_NoGroupContent {
            get {
                return ResourceManager.GetString(StringTable.a(25726), resourceCulture);
            }
        }
        
        public static string Exception_about_app_string_isEmpty_or_null {
            get {
                return ResourceManager.GetString("Exception_about_app_string_isEmpty_or_null", resourceCulture);
            }
        }
        
        public static string Exceptions_UnknownParameterType {
            get {
                return ResourceManager.GetString("Exceptions_UnknownParameterType", resourceCulture);
            }
        }
        
        public static string Export_ParameterTypes {
            get {
                return ResourceManager.GetString("Export_ParameterTypes", resourceCulture);
            }
        }
        
        public static string ExportData_WriteDialog_Window {
            get {
                return ResourceManager.GetString("ExportData_WriteDialog_Window", resourceCulture);
            }
        }
        
        public static string FilenameForExportCurrentRows {
            get {
                return ResourceManager.GetString("FilenameForExportCurrentRows", resourceCulture);
            }
        }
        
        public static string Filter_Button_AddFilter {
            get {
                return ResourceManager.GetString(StringTable.a(25688), resourceCulture);
            }
        }
        
        public static string Filter_Button_ClearFilter {
            get {
                return ResourceManager.GetString(StringTable.a(25648), resourceCulture);
            }
        }
        
        public static string Filter_Button_DeleteFilter_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(25610), resourceCulture);
            }
        }
        
        public static string Filter_Button_Filter {
            get {
                return ResourceManager.GetString(StringTable.a(26613), resourceCulture);
            }
        }
        
        public static string Filter_Label_And {
            get {
                return ResourceManager.GetString(StringTable.a(26562), resourceCulture);
            }
        }
        
        public static string Filter_Label_Logic {
            get {
                return ResourceManager.GetString(StringTable.a(26579), resourceCulture);
            }
        }
        
        public static string Filter_Label_Or {
            get {
                return ResourceManager.GetString(StringTable.a(26542), resourceCulture);
            }
        }
        
        public static string Filter_TextBlock_And {
            get {
                return ResourceManager.GetString(StringTable.a(26558), resourceCulture);
            }
        }
        
        public static string Filter_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(26507), resourceCulture);
            }
        }
        
        public static string Filter_TextBlock_Or {
            get {
                return ResourceManager.GetString(StringTable.a(26465), resourceCulture);
            }
        }
        
        public static string Filter_TextBox_Watermark_Empty {
            get {
                return ResourceManager.GetString(StringTable.a(26493), resourceCulture);
            }
        }
        
        public static string Filter_ToolTip_LogicInfo {
            get {
                return ResourceManager.GetString(StringTable.a(26460), resourceCulture);
            }
        }
        
        public static string Headers_Error_TextBlock_MaxLength {
            get {
                return ResourceManager.GetString(StringTable.a(26421), resourceCulture);
            }
        }
        
        public static string Headers_Error_TextBlock_MissingValue {
            get {
                return ResourceManager.GetString(StringTable.a(26391), resourceCulture);
            }
        }
        
        public static string Headers_Name_TextBlock_H1 {
            get {
                return ResourceManager.GetString(StringTable.a(26364), resourceCulture);
            }
        }
        
        public static string Headers_Name_TextBlock_H2 {
            get {
                return ResourceManager.GetString(StringTable.a(26326), resourceCulture);
            }
        }
        
        public static string Headers_Name_TextBlock_H3 {
            get {
                return ResourceManager.GetString(StringTable.a(26280), resourceCulture);
            }
        }
        
        public static string Headers_Name_TextBlock_H4 {
            get {
                return ResourceManager.GetString(StringTable.a(26242), resourceCulture);
            }
        }
        
        public static string Headers_Name_TextBlock_H5 {
            get {
                return ResourceManager.GetString(StringTable.a(26212), resourceCulture);
            }
        }
        
        public static string Headers_Name_TextBlock_H6 {
            get {
                return ResourceManager.GetString(StringTable.a(26238), resourceCulture);
            }
        }
        
        public static string Headers_Parameter_TextBlock_FromURL {
            get {
                return ResourceManager.GetString(StringTable.a(26192), resourceCulture);
            }
        }
        
        public static string Headers_Parameter_TextBlock_Length {
            get {
                return ResourceManager.GetString(StringTable.a(26172), resourceCulture);
            }
        }
        
        public static string Headers_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(26143), resourceCulture);
            }
        }
        
        public static string Headers_Parameter_TextBlock_Value {
            get {
                return ResourceManager.GetString(StringTable.a(25028), resourceCulture);
            }
        }
        
        public static string Headers_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(24998), resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Adidxbot {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Adidxbot", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Adidxbot_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Adidxbot_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_AdsbotGoogle {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_AdsbotGoogle", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_AdsbotGoogle_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_AdsbotGoogle_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_AdsbotGooglemobileapps {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_AdsbotGooglemobileapps", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_AdsbotGooglemobileapps_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_AdsbotGooglemobileapps_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_AdsbotGooglemobilesmartphones {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_AdsbotGooglemobilesmartphones", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_AdsbotGooglemobilesmartphones_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_AdsbotGooglemobilesmartphones_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Image {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Image", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Image_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Image_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_iPhone {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_iPhone", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_iPhone_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_iPhone_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Mobile {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Mobile", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Mobile_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Mobile_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_News {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_News", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_News_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_News_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Search_Preview {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Search_Preview", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Search_Preview_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Search_Preview_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Video {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Video", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Bingbot_Video_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Bingbot_Video_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_BingCustom {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_BingCustom", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_BingCustom_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_BingCustom_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_BotCustom {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_BotCustom", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_BotCustom_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_BotCustom_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_DuckDuckBot {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_DuckDuckBot", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_DuckDuckBot_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_DuckDuckBot_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_DuckDuckGroupBot {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_DuckDuckGroupBot", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_DuckDuckGroupBot_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_DuckDuckGroupBot_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox16 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox16", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox16_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox16_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox17 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox17", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox17_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox17_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox18 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox18", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox18_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox18_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox19 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox19", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox19_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox19_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox20 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox20", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox20_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox20_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox21 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox21", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox21_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox21_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox22 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox22", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox22_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox22_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox23 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox23", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox23_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox23_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox24 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox24", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox24_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox24_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox25 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox25", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox25_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox25_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox26 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox26", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox26_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox26_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox27 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox27", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox27_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox27_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox28 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox28", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Firefox28_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Firefox28_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_FirefoxMac {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_FirefoxMac", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_FirefoxMac_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_FirefoxMac_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Googlebot {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Googlebot", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Googlebot_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Googlebot_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Googlebot_Image {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Googlebot_Image", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Googlebot_Image_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Googlebot_Image_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Googlebot_News {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Googlebot_News", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Googlebot_News_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Googlebot_News_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE10 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE10", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE10_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE10_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE11 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE11", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE11_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE11_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE8 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE8", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE8_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE8_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE9 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE9", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_IE9_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_IE9_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerry9700 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerry9700", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerry9700_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerry9700_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerry9800 {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerry9800", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerry9800_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerry9800_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryBoldApp {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryBoldApp", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryBoldApp_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryBoldApp_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryCurveApp {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryCurveApp", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryCurveApp_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryCurveApp_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryEmulator {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryEmulator", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryEmulator_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryEmulator_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryTorchApp {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryTorchApp", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Mozilla_BlackBerryTorchApp_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Mozilla_BlackBerryTorchApp_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Predefined_Default {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Predefined_Default", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Safari {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Safari", resourceCulture);
            }
        }
        
        public static string HTTPRequestUserAgents_Safari_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString("HTTPRequestUserAgents_Safari_HTTPRequestUserAgent", resourceCulture);
            }
        }
        
        public static string IgnoreURLsPageRank_Button_RestoreAll {
            get {
                return ResourceManager.GetString(StringTable.a(25020), resourceCulture);
            }
        }
        
        public static string IgnoreURLsPageRank_Button_RestoreSelected {
            get {
                return ResourceManager.GetString(StringTable.a(24985), resourceCulture);
            }
        }
        
        public static string IgnoreURLsPageRank_Context_MenuItem_Restore {
            get {
                return ResourceManager.GetString(StringTable.a(24899), resourceCulture);
            }
        }
        
        public static string IgnoreURLsPageRank_DataGrid_TextBlock_Empty {
            get {
                return ResourceManager.GetString(StringTable.a(24887), resourceCulture);
            }
        }
        
        public static string IgnoreURLsPageRank_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(24859), resourceCulture);
            }
        }
        
        public static string IgnoreURLsPageRank_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(24773), resourceCulture);
            }
        }
        
        public static string IgnoreURLsPageRank_Parameter_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(24757), resourceCulture);
            }
        }
        
        public static string Issues_Parameter_TextBlock_FromURL {
            get {
                return ResourceManager.GetString(StringTable.a(24728), resourceCulture);
            }
        }
        
        public static string Issues_Parameter_TextBlock_Issue {
            get {
                return ResourceManager.GetString(StringTable.a(24699), resourceCulture);
            }
        }
        
        public static string Issues_Parameter_TextBlock_Parameter {
            get {
                return ResourceManager.GetString(StringTable.a(24612), resourceCulture);
            }
        }
        
        public static string Issues_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(24577), resourceCulture);
            }
        }
        
        public static string Issues_Parameter_TextBlock_Severity {
            get {
                return ResourceManager.GetString(StringTable.a(25581), resourceCulture);
            }
        }
        
        public static string Issues_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(25545), resourceCulture);
            }
        }
        
        public static string Issues_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(25511), resourceCulture);
            }
        }
        
        public static string Launcher_LicenceService_ServicePipeUrl {
            get {
                return ResourceManager.GetString("Launcher_LicenceService_ServicePipeUrl", resourceCulture);
            }
        }
        
        public static string License_VectorValidation {
            get {
                return ResourceManager.GetString("License_VectorValidation", resourceCulture);
            }
        }
        
        public static string Links_DataGrid_TextBlock_FiltersIsEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(25532), resourceCulture);
            }
        }
        
        public static string Links_DataGrid_TextBlock_Loading {
            get {
                return ResourceManager.GetString(StringTable.a(25444), resourceCulture);
            }
        }
        
        public static string Links_DataGrid_TextBlock_MissingResults {
            get {
                return ResourceManager.GetString(StringTable.a(25413), resourceCulture);
            }
        }
        
        public static string Links_Error_TextBlock_BadUriFormat {
            get {
                return ResourceManager.GetString(StringTable.a(25389), resourceCulture);
            }
        }
        
        public static string Links_Error_TextBlock_ImgWithoutAlt {
            get {
                return ResourceManager.GetString(StringTable.a(25352), resourceCulture);
            }
        }
        
        public static string Links_Error_TextBlock_RelNotFollow {
            get {
                return ResourceManager.GetString(StringTable.a(25332), resourceCulture);
            }
        }
        
        public static string Links_Images_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(25303), resourceCulture);
            }
        }
        
        public static string Links_IncomingLinks_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(25258), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Ahref {
            get {
                return ResourceManager.GetString(StringTable.a(25236), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_AhrefWithImg {
            get {
                return ResourceManager.GetString(StringTable.a(25195), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Canonical {
            get {
                return ResourceManager.GetString(StringTable.a(25169), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Css {
            get {
                return ResourceManager.GetString(StringTable.a(25148), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_GoogleSearch {
            get {
                return ResourceManager.GetString(StringTable.a(25105), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Img {
            get {
                return ResourceManager.GetString(StringTable.a(40447), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Js {
            get {
                return ResourceManager.GetString(StringTable.a(40412), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Link {
            get {
                return ResourceManager.GetString(StringTable.a(40368), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_MetaRefresh {
            get {
                return ResourceManager.GetString(StringTable.a(40342), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Redirect {
            get {
                return ResourceManager.GetString(StringTable.a(40307), resourceCulture);
            }
        }
        
        public static string Links_LinkType_TextBlock_Sitemap {
            get {
                return ResourceManager.GetString(StringTable.a(40285), resourceCulture);
            }
        }
        
        public static string Links_Name_TextBlock_ExternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40254), resourceCulture);
            }
        }
        
        public static string Links_Name_TextBlock_Images {
            get {
                return ResourceManager.GetString(StringTable.a(40217), resourceCulture);
            }
        }
        
        public static string Links_Name_TextBlock_IncomingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40189), resourceCulture);
            }
        }
        
        public static string Links_Name_TextBlock_InternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40152), resourceCulture);
            }
        }
        
        public static string Links_Name_TextBlock_OutgoingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40123), resourceCulture);
            }
        }
        
        public static string Links_OutgoingLinks_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(40038), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_Alt {
            get {
                return ResourceManager.GetString(StringTable.a(40000), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_Anchor {
            get {
                return ResourceManager.GetString(StringTable.a(39974), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_FromURL {
            get {
                return ResourceManager.GetString(StringTable.a(39943), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_OriginURL {
            get {
                return ResourceManager.GetString(StringTable.a(40929), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(40909), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_Rel {
            get {
                return ResourceManager.GetString(StringTable.a(40872), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_Type {
            get {
                return ResourceManager.GetString(StringTable.a(40846), resourceCulture);
            }
        }
        
        public static string Links_Parameter_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(40813), resourceCulture);
            }
        }
        
        public static string LinksPageRank_DirectionLink_TextBlock_IncomingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40771), resourceCulture);
            }
        }
        
        public static string LinksPageRank_DirectionLink_TextBlock_OutgoingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40767), resourceCulture);
            }
        }
        
        public static string LinksPageRank_DirectionLink_TextBlock_TargetLink {
            get {
                return ResourceManager.GetString(StringTable.a(40683), resourceCulture);
            }
        }
        
        public static string LinksPageRank_Name_TextBlock_IncomingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40612), resourceCulture);
            }
        }
        
        public static string LinksPageRank_Name_TextBlock_OutgoingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(40591), resourceCulture);
            }
        }
        
        public static string LinksPageRank_Name_TextBlock_TargetLink {
            get {
                return ResourceManager.GetString(StringTable.a(40562), resourceCulture);
            }
        }
        
        public static string Main_DataGrid_Context_MenuItem_OpenURLInBrowser {
            get {
                return ResourceManager.GetString(StringTable.a(40538), resourceCulture);
            }
        }
        
        public static string Main_DataGrid_Context_MenuItem_ViewSourcePage {
            get {
                return ResourceManager.GetString(StringTable.a(40458), resourceCulture);
            }
        }
        
        public static string Main_DataGridCell_ToolTip_Open {
            get {
                return ResourceManager.GetString("Main_DataGridCell_ToolTip_Open", resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_CalculatedPageRank {
            get {
                return ResourceManager.GetString(StringTable.a(39416), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_CalculatingPageRank {
            get {
                return ResourceManager.GetString(StringTable.a(39342), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_CompletedCrawling {
            get {
                return ResourceManager.GetString(StringTable.a(39325), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_ContinuesCrawling {
            get {
                return ResourceManager.GetString(StringTable.a(39234), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_OpenedProject {
            get {
                return ResourceManager.GetString(StringTable.a(39223), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_OpeningProject {
            get {
                return ResourceManager.GetString(StringTable.a(39192), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_Paused {
            get {
                return ResourceManager.GetString(StringTable.a(39106), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_Pausing {
            get {
                return ResourceManager.GetString(StringTable.a(39084), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_ProcessCrawling {
            get {
                return ResourceManager.GetString(StringTable.a(39055), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_Ready {
            get {
                return ResourceManager.GetString(StringTable.a(39026), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_SavedProject {
            get {
                return ResourceManager.GetString(StringTable.a(38995), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_SavingIncomingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(38971), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_SavingProject {
            get {
                return ResourceManager.GetString(StringTable.a(39914), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_StartingCrawling {
            get {
                return ResourceManager.GetString(StringTable.a(39891), resourceCulture);
            }
        }
        
        public static string Main_Info_Status_TextBlock_Stoped {
            get {
                return ResourceManager.GetString(StringTable.a(39815), resourceCulture);
            }
        }
        
        public static string Main_Info_TextBlock_Analyzed {
            get {
                return ResourceManager.GetString(StringTable.a(39777), resourceCulture);
            }
        }
        
        public static string Main_Info_TextBlock_InQueue {
            get {
                return ResourceManager.GetString(StringTable.a(39750), resourceCulture);
            }
        }
        
        public static string Main_Info_TextBlock_ScanTime {
            get {
                return ResourceManager.GetString(StringTable.a(39770), resourceCulture);
            }
        }
        
        public static string Main_Info_TextBlock_WithIssues {
            get {
                return ResourceManager.GetString(StringTable.a(39743), resourceCulture);
            }
        }
        
        public static string Main_Issues_Button_Copy_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(39710), resourceCulture);
            }
        }
        
        public static string Main_Issues_Button_CopyPlus {
            get {
                return ResourceManager.GetString(StringTable.a(39678), resourceCulture);
            }
        }
        
        public static string Main_Issues_Button_CopyPlus_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(39634), resourceCulture);
            }
        }
        
        public static string Main_Issues_Button_FilterIssues {
            get {
                return ResourceManager.GetString(StringTable.a(39614), resourceCulture);
            }
        }
        
        public static string Main_Issues_Expander_DisabledIssues_TextBlock_EmptyList {
            get {
                return ResourceManager.GetString(StringTable.a(39582), resourceCulture);
            }
        }
        
        public static string Main_Issues_Expander_DisabledIssues_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(39510), resourceCulture);
            }
        }
        
        public static string Main_Issues_Expander_NotDetectedIssues_TextBlock_EmptyList {
            get {
                return ResourceManager.GetString(StringTable.a(39482), resourceCulture);
            }
        }
        
        public static string Main_Issues_Expander_NotDetectedIssues_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(38397), resourceCulture);
            }
        }
        
        public static string Main_Issues_Expander_TextBlock_DisabledIssues {
            get {
                return ResourceManager.GetString(StringTable.a(38316), resourceCulture);
            }
        }
        
        public static string Main_Issues_Expander_TextBlock_NotDetectedIssues {
            get {
                return ResourceManager.GetString(StringTable.a(38290), resourceCulture);
            }
        }
        
        public static string Main_Issues_TextBlock_EmptyIssuesList {
            get {
                return ResourceManager.GetString(StringTable.a(38211), resourceCulture);
            }
        }
        
        public static string Main_Issues_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(38185), resourceCulture);
            }
        }
        
        public static string Main_Logo_TextBlock_Slogan {
            get {
                return ResourceManager.GetString(StringTable.a(38156), resourceCulture);
            }
        }
        
        public static string Main_Menu_Button_Help {
            get {
                return ResourceManager.GetString(StringTable.a(38119), resourceCulture);
            }
        }
        
        public static string Main_Menu_Button_Project {
            get {
                return ResourceManager.GetString(StringTable.a(38141), resourceCulture);
            }
        }
        
        public static string Main_Menu_Button_Settings {
            get {
                return ResourceManager.GetString(StringTable.a(38102), resourceCulture);
            }
        }
        
        public static string Main_Menu_Button_Tools {
            get {
                return ResourceManager.GetString(StringTable.a(38056), resourceCulture);
            }
        }
        
        public static string Main_Menu_Tooltip_ScanIsNotFinished {
            get {
                return ResourceManager.GetString(StringTable.a(38023), resourceCulture);
            }
        }
        
        public static string Main_Name_TextBlock_Trial {
            get {
                return ResourceManager.GetString(StringTable.a(37987), resourceCulture);
            }
        }
        
        public static string Main_Overview_Button_Copy_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(37957), resourceCulture);
            }
        }
        
        public static string Main_Overview_Button_CopyPlus {
            get {
                return ResourceManager.GetString(StringTable.a(37927), resourceCulture);
            }
        }
        
        public static string Main_Overview_Button_CopyPlus_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(37893), resourceCulture);
            }
        }
        
        public static string Main_Overview_Button_FilterValue {
            get {
                return ResourceManager.GetString(StringTable.a(38883), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Root_External {
            get {
                return ResourceManager.GetString(StringTable.a(38860), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Root_Internal {
            get {
                return ResourceManager.GetString(StringTable.a(38829), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_ContentType {
            get {
                return ResourceManager.GetString(StringTable.a(38798), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_Host {
            get {
                return ResourceManager.GetString(StringTable.a(38773), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_Level {
            get {
                return ResourceManager.GetString(StringTable.a(38741), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_MetaRobots {
            get {
                return ResourceManager.GetString(StringTable.a(38710), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_Protocol {
            get {
                return ResourceManager.GetString(StringTable.a(38684), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_RobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(38648), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_StatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(38565), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Section_XRobotsTag {
            get {
                return ResourceManager.GetString(StringTable.a(38531), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_ClientError_4xx {
            get {
                return ResourceManager.GetString(StringTable.a(38505), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_Informational_1xx {
            get {
                return ResourceManager.GetString(StringTable.a(38482), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_LevelMore10 {
            get {
                return ResourceManager.GetString(StringTable.a(38405), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_MissingOrEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(37346), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_OtherStatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(37322), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_Redirection_3xx {
            get {
                return ResourceManager.GetString(StringTable.a(37299), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_ServerError_5xx {
            get {
                return ResourceManager.GetString(StringTable.a(37220), resourceCulture);
            }
        }
        
        public static string Main_Overview_Item_Value_Success_2xx {
            get {
                return ResourceManager.GetString(StringTable.a(37197), resourceCulture);
            }
        }
        
        public static string Main_Overview_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(37162), resourceCulture);
            }
        }
        
        public static string Main_Overview_TextBlock_TreeViewIsEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(37135), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_CheckBox_TextBlock_CrawlingExternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(37111), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_CheckBox_TextBlock_CrawlingSubDomains {
            get {
                return ResourceManager.GetString(StringTable.a(37035), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_CheckBox_TextBlock_IncludeSubDomains {
            get {
                return ResourceManager.GetString(StringTable.a(36972), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_CheckBox_TextBlock_Pause429 {
            get {
                return ResourceManager.GetString(StringTable.a(36900), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_CheckBox_TextBlock_PauseTimeout {
            get {
                return ResourceManager.GetString(StringTable.a(36875), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_CheckBox_TextBlock_UseProxy {
            get {
                return ResourceManager.GetString(StringTable.a(37830), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(37813), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_TextBlock_Delay {
            get {
                return ResourceManager.GetString(StringTable.a(37783), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_TextBlock_MaxDepth {
            get {
                return ResourceManager.GetString(StringTable.a(37746), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_TextBlock_MaxURLs {
            get {
                return ResourceManager.GetString(StringTable.a(37720), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_TextBlock_Mode {
            get {
                return ResourceManager.GetString(StringTable.a(37637), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_TextBlock_Threads {
            get {
                return ResourceManager.GetString(StringTable.a(37607), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_TextBlock_Working {
            get {
                return ResourceManager.GetString(StringTable.a(37580), resourceCulture);
            }
        }
        
        public static string Main_QuickSettings_Working_TextBlock_AdditionThread_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(37545), resourceCulture);
            }
        }
        
        public static string Main_Results_All_TextBlock_IsEmptyWasNotStarted {
            get {
                return ResourceManager.GetString(StringTable.a(37485), resourceCulture);
            }
        }
        
        public static string Main_Results_All_TextBlock_IsEmptyWasStarted {
            get {
                return ResourceManager.GetString(StringTable.a(37469), resourceCulture);
            }
        }
        
        public static string Main_Results_Button_CurrentTableSummary {
            get {
                return ResourceManager.GetString(StringTable.a(37378), resourceCulture);
            }
        }
        
        public static string Main_Results_Button_Export {
            get {
                return ResourceManager.GetString(StringTable.a(36330), resourceCulture);
            }
        }
        
        public static string Main_Results_Button_Export_ToolTip_EmptyData {
            get {
                return ResourceManager.GetString(StringTable.a(36301), resourceCulture);
            }
        }
        
        public static string Main_Results_Button_Filter {
            get {
                return ResourceManager.GetString(StringTable.a(36274), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_CanonicalChains {
            get {
                return ResourceManager.GetString(StringTable.a(36245), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_ExternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(36219), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_H1 {
            get {
                return ResourceManager.GetString(StringTable.a(36143), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_H2 {
            get {
                return ResourceManager.GetString(StringTable.a(36104), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_H3 {
            get {
                return ResourceManager.GetString(StringTable.a(36073), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_H4 {
            get {
                return ResourceManager.GetString(StringTable.a(36042), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_H5 {
            get {
                return ResourceManager.GetString(StringTable.a(36011), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_H6 {
            get {
                return ResourceManager.GetString(StringTable.a(35988), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_Images {
            get {
                return ResourceManager.GetString(StringTable.a(35957), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_InternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(35922), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_Issues {
            get {
                return ResourceManager.GetString(StringTable.a(35846), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_LinksFromPage {
            get {
                return ResourceManager.GetString(StringTable.a(36835), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_LinksToPage {
            get {
                return ResourceManager.GetString(StringTable.a(36823), resourceCulture);
            }
        }
        
        public static string Main_Results_Context_MenuItem_Redirects {
            get {
                return ResourceManager.GetString(StringTable.a(36793), resourceCulture);
            }
        }
        
        public static string Main_Results_Errors_TextBlock_IsEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(36705), resourceCulture);
            }
        }
        
        public static string Main_Results_Filters_TextBlock_IsEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(36687), resourceCulture);
            }
        }
        
        public static string Main_Results_Filters_TextBlock_IsFiltering {
            get {
                return ResourceManager.GetString(StringTable.a(36662), resourceCulture);
            }
        }
        
        public static string Main_Results_TextBlock_Loading {
            get {
                return ResourceManager.GetString(StringTable.a(36633), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Clear_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(36600), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Continue {
            get {
                return ResourceManager.GetString(StringTable.a(36575), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_OpenLastUrls_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(36529), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_OpenXMLSitemap_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(36511), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Pause {
            get {
                return ResourceManager.GetString(StringTable.a(36423), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Restart {
            get {
                return ResourceManager.GetString(StringTable.a(36446), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Restart_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(36407), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_ScanSettings {
            get {
                return ResourceManager.GetString(StringTable.a(36368), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Start {
            get {
                return ResourceManager.GetString(StringTable.a(35318), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Start_Disabled_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(35277), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_Stop_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(35253), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_UploadUrlList {
            get {
                return ResourceManager.GetString(StringTable.a(35211), resourceCulture);
            }
        }
        
        public static string Main_Scan_Button_UrlList {
            get {
                return ResourceManager.GetString(StringTable.a(35178), resourceCulture);
            }
        }
        
        public static string Main_Scan_TextBlock_ScanStatus {
            get {
                return ResourceManager.GetString(StringTable.a(35139), resourceCulture);
            }
        }
        
        public static string Main_Scan_TextBox_Url_Watermark {
            get {
                return ResourceManager.GetString(StringTable.a(35106), resourceCulture);
            }
        }
        
        public static string Main_Scan_Tooltip_ScanIsNotFinished {
            get {
                return ResourceManager.GetString(StringTable.a(35074), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_Button_About {
            get {
                return ResourceManager.GetString(StringTable.a(35054), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_Button_CalculatePR {
            get {
                return ResourceManager.GetString(StringTable.a(35008), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_Button_Feedback {
            get {
                return ResourceManager.GetString(StringTable.a(34976), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_Button_New {
            get {
                return ResourceManager.GetString(StringTable.a(34949), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_Button_Open {
            get {
                return ResourceManager.GetString(StringTable.a(34973), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_Button_Save {
            get {
                return ResourceManager.GetString(StringTable.a(34934), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_Button_ViewSourceCode {
            get {
                return ResourceManager.GetString(StringTable.a(34895), resourceCulture);
            }
        }
        
        public static string Main_SubMenu_ToolTip_ResultsAreEmpty_Disabled {
            get {
                return ResourceManager.GetString(StringTable.a(34858), resourceCulture);
            }
        }
        
        public static string Main_Summary_SubMenu__Button_Issues {
            get {
                return ResourceManager.GetString(StringTable.a(34840), resourceCulture);
            }
        }
        
        public static string Main_Tab_Button_All {
            get {
                return ResourceManager.GetString(StringTable.a(35780), resourceCulture);
            }
        }
        
        public static string Main_Tab_Button_Filters {
            get {
                return ResourceManager.GetString(StringTable.a(35792), resourceCulture);
            }
        }
        
        public static string Main_Tab_Button_ResetFilter_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(35752), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_ConfirmClearResults {
            get {
                return ResourceManager.GetString(StringTable.a(35732), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_ConfirmCloseApp {
            get {
                return ResourceManager.GetString(StringTable.a(35704), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_ConfirmStopCrawling {
            get {
                return ResourceManager.GetString(StringTable.a(35616), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_Language {
            get {
                return ResourceManager.GetString(StringTable.a(35604), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_OpenExportedFile {
            get {
                return ResourceManager.GetString(StringTable.a(35573), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_OpenSavedCustomListTextFile {
            get {
                return ResourceManager.GetString(StringTable.a(35550), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_OpenSavedProjectFolder {
            get {
                return ResourceManager.GetString(StringTable.a(35466), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_OpenXMLWindowWhenAddedAllURLs {
            get {
                return ResourceManager.GetString(StringTable.a(35449), resourceCulture);
            }
        }
        
        public static string MainSettings_Main_Label_ShowStartPage {
            get {
                return ResourceManager.GetString(StringTable.a(35383), resourceCulture);
            }
        }
        
        public static string MainSettings_Tab_Button_Main {
            get {
                return ResourceManager.GetString(StringTable.a(35357), resourceCulture);
            }
        }
        
        public static string MainSettings_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(34290), resourceCulture);
            }
        }
        
        public static string MenuItem_Export_ExportCurrent_Name_MenuItem {
            get {
                return ResourceManager.GetString("MenuItem_Export_ExportCurrent_Name_MenuItem", resourceCulture);
            }
        }
        
        public static string MessageBox_TextBlock_CannotRunAppForProject {
            get {
                return ResourceManager.GetString(StringTable.a(34262), resourceCulture);
            }
        }
        
        public static string MessageBox_TextBlock_UnhandledException {
            get {
                return ResourceManager.GetString(StringTable.a(34234), resourceCulture);
            }
        }
        
        public static string MethodName_Main {
            get {
                return ResourceManager.GetString("MethodName_Main", resourceCulture);
            }
        }
        
        public static string NewVersion_Button_LearnMore {
            get {
                return ResourceManager.GetString(StringTable.a(34146), resourceCulture);
            }
        }
        
        public static string NewVersion_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(34118), resourceCulture);
            }
        }
        
        public static string NewVersion_XamlContent {
            get {
                return ResourceManager.GetString(StringTable.a(34136), resourceCulture);
            }
        }
        
        public static string OpenProject_Button_Open {
            get {
                return ResourceManager.GetString(StringTable.a(34103), resourceCulture);
            }
        }
        
        public static string OpenProject_Button_Select {
            get {
                return ResourceManager.GetString(StringTable.a(34063), resourceCulture);
            }
        }
        
        public static string OpenProject_CheckBox_ApplyScanSettingFromProject {
            get {
                return ResourceManager.GetString(StringTable.a(34017), resourceCulture);
            }
        }
        
        public static string OpenProject_Header_Label_ProjectInfo {
            get {
                return ResourceManager.GetString(StringTable.a(34002), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_AppVersion {
            get {
                return ResourceManager.GetString(StringTable.a(33983), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_CrawledURLs {
            get {
                return ResourceManager.GetString(StringTable.a(33948), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_Domain {
            get {
                return ResourceManager.GetString(StringTable.a(33906), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_EndDate {
            get {
                return ResourceManager.GetString(StringTable.a(33867), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_FirstDomain {
            get {
                return ResourceManager.GetString(StringTable.a(33837), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_ProjectFilePath {
            get {
                return ResourceManager.GetString(StringTable.a(33795), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_ProjectName {
            get {
                return ResourceManager.GetString(StringTable.a(34797), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_ResultsCount {
            get {
                return ResourceManager.GetString(StringTable.a(34755), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_ScanStatus {
            get {
                return ResourceManager.GetString(StringTable.a(34722), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_ScanTime {
            get {
                return ResourceManager.GetString(StringTable.a(34695), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_ScanType {
            get {
                return ResourceManager.GetString(StringTable.a(34714), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_StartDate {
            get {
                return ResourceManager.GetString(StringTable.a(34685), resourceCulture);
            }
        }
        
        public static string OpenProject_Label_StartUrl {
            get {
                return ResourceManager.GetString(StringTable.a(34641), resourceCulture);
            }
        }
        
        public static string OpenProject_TextBlock_Complete {
            get {
                return ResourceManager.GetString(StringTable.a(34612), resourceCulture);
            }
        }
        
        public static string OpenProject_TextBlock_LoadingProjectError {
            get {
                return ResourceManager.GetString(StringTable.a(34571), resourceCulture);
            }
        }
        
        public static string OpenProject_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(34557), resourceCulture);
            }
        }
        
        public static string OpenProject_TextBlock_Suspended {
            get {
                return ResourceManager.GetString(StringTable.a(34512), resourceCulture);
            }
        }
        
        public static string OS_NewLine_With_Rash {
            get {
                return ResourceManager.GetString("OS_NewLine_With_Rash", resourceCulture);
            }
        }
        
        public static string PageRank_Button_Clear_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(34480), resourceCulture);
            }
        }
        
        public static string PageRank_Button_IgnoreSelected {
            get {
                return ResourceManager.GetString(StringTable.a(34454), resourceCulture);
            }
        }
        
        public static string PageRank_Button_LearnMore {
            get {
                return ResourceManager.GetString(StringTable.a(34421), resourceCulture);
            }
        }
        
        public static string PageRank_Button_Next {
            get {
                return ResourceManager.GetString(StringTable.a(34383), resourceCulture);
            }
        }
        
        public static string PageRank_Button_Prev {
            get {
                return ResourceManager.GetString(StringTable.a(34340), resourceCulture);
            }
        }
        
        public static string PageRank_CheckBox_Label_OnlyForPagesOnTab {
            get {
                return ResourceManager.GetString(StringTable.a(34353), resourceCulture);
            }
        }
        
        public static string PageRank_CheckBox_Label_OnlyInternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(34331), resourceCulture);
            }
        }
        
        public static string PageRank_Context_MenuItem_Ignore {
            get {
                return ResourceManager.GetString(StringTable.a(33229), resourceCulture);
            }
        }
        
        public static string PageRank_FlexibleRow_TextBlock_SUM {
            get {
                return ResourceManager.GetString(StringTable.a(33198), resourceCulture);
            }
        }
        
        public static string PageRank_Header_TextBlock_AlgorithmicAnalysis {
            get {
                return ResourceManager.GetString(StringTable.a(33161), resourceCulture);
            }
        }
        
        public static string PageRank_Header_TextBlock_AlgorithmicAnalysis_Description {
            get {
                return ResourceManager.GetString(StringTable.a(33151), resourceCulture);
            }
        }
        
        public static string PageRank_Header_TextBlock_General {
            get {
                return ResourceManager.GetString(StringTable.a(33073), resourceCulture);
            }
        }
        
        public static string PageRank_Header_TextBlock_Indexation {
            get {
                return ResourceManager.GetString(StringTable.a(33043), resourceCulture);
            }
        }
        
        public static string PageRank_Header_TextBlock_Iterations {
            get {
                return ResourceManager.GetString(StringTable.a(33016), resourceCulture);
            }
        }
        
        public static string PageRank_Header_TextBlock_Page {
            get {
                return ResourceManager.GetString(StringTable.a(32933), resourceCulture);
            }
        }
        
        public static string PageRank_Header_TextBlock_Relations {
            get {
                return ResourceManager.GetString(StringTable.a(32900), resourceCulture);
            }
        }
        
        public static string PageRank_Label_DampedDown {
            get {
                return ResourceManager.GetString(StringTable.a(32864), resourceCulture);
            }
        }
        
        public static string PageRank_Label_Links {
            get {
                return ResourceManager.GetString(StringTable.a(32890), resourceCulture);
            }
        }
        
        public static string PageRank_Label_ValueType {
            get {
                return ResourceManager.GetString(StringTable.a(32855), resourceCulture);
            }
        }
        
        public static string PageRank_LinkState_TextBlock_Allowed {
            get {
                return ResourceManager.GetString(StringTable.a(32808), resourceCulture);
            }
        }
        
        public static string PageRank_LinkState_TextBlock_DeadNode {
            get {
                return ResourceManager.GetString(StringTable.a(32789), resourceCulture);
            }
        }
        
        public static string PageRank_LinkState_TextBlock_Redirected {
            get {
                return ResourceManager.GetString(StringTable.a(33779), resourceCulture);
            }
        }
        
        public static string PageRank_LinkState_TextBlock_Unlinked {
            get {
                return ResourceManager.GetString(StringTable.a(33755), resourceCulture);
            }
        }
        
        public static string PageRank_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(33665), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_CanonicalURL {
            get {
                return ResourceManager.GetString(StringTable.a(33689), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_ContentType {
            get {
                return ResourceManager.GetString(StringTable.a(33603), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_IncomingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(33588), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_Link {
            get {
                return ResourceManager.GetString(StringTable.a(33567), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_Link_Description {
            get {
                return ResourceManager.GetString(StringTable.a(33529), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_LinkStatus {
            get {
                return ResourceManager.GetString(StringTable.a(33455), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_MetaRobots {
            get {
                return ResourceManager.GetString(StringTable.a(33431), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_OutgoingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(33407), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(33314), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR0 {
            get {
                return ResourceManager.GetString(StringTable.a(33288), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR1 {
            get {
                return ResourceManager.GetString(StringTable.a(48617), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR10 {
            get {
                return ResourceManager.GetString(StringTable.a(48586), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR11 {
            get {
                return ResourceManager.GetString(StringTable.a(48564), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR12 {
            get {
                return ResourceManager.GetString(StringTable.a(48534), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR13 {
            get {
                return ResourceManager.GetString(StringTable.a(48496), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR14 {
            get {
                return ResourceManager.GetString(StringTable.a(48466), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR15 {
            get {
                return ResourceManager.GetString(StringTable.a(48444), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR16 {
            get {
                return ResourceManager.GetString(StringTable.a(48414), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR17 {
            get {
                return ResourceManager.GetString(StringTable.a(48376), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR18 {
            get {
                return ResourceManager.GetString(StringTable.a(48346), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR19 {
            get {
                return ResourceManager.GetString(StringTable.a(48260), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR2 {
            get {
                return ResourceManager.GetString(StringTable.a(48230), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR20 {
            get {
                return ResourceManager.GetString(StringTable.a(48199), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR21 {
            get {
                return ResourceManager.GetString(StringTable.a(48161), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR22 {
            get {
                return ResourceManager.GetString(StringTable.a(48131), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR23 {
            get {
                return ResourceManager.GetString(StringTable.a(49133), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR24 {
            get {
                return ResourceManager.GetString(StringTable.a(49103), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR25 {
            get {
                return ResourceManager.GetString(StringTable.a(49065), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR26 {
            get {
                return ResourceManager.GetString(StringTable.a(49035), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR27 {
            get {
                return ResourceManager.GetString(StringTable.a(49013), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR28 {
            get {
                return ResourceManager.GetString(StringTable.a(48983), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR29 {
            get {
                return ResourceManager.GetString(StringTable.a(48945), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR3 {
            get {
                return ResourceManager.GetString(StringTable.a(48915), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR30 {
            get {
                return ResourceManager.GetString(StringTable.a(48892), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR31 {
            get {
                return ResourceManager.GetString(StringTable.a(48862), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR32 {
            get {
                return ResourceManager.GetString(StringTable.a(48824), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR33 {
            get {
                return ResourceManager.GetString(StringTable.a(48794), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR34 {
            get {
                return ResourceManager.GetString(StringTable.a(48708), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR35 {
            get {
                return ResourceManager.GetString(StringTable.a(48678), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR36 {
            get {
                return ResourceManager.GetString(StringTable.a(48640), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR37 {
            get {
                return ResourceManager.GetString(StringTable.a(47586), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR38 {
            get {
                return ResourceManager.GetString(StringTable.a(47564), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR39 {
            get {
                return ResourceManager.GetString(StringTable.a(47534), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR4 {
            get {
                return ResourceManager.GetString(StringTable.a(47496), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR40 {
            get {
                return ResourceManager.GetString(StringTable.a(47465), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR41 {
            get {
                return ResourceManager.GetString(StringTable.a(47435), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR42 {
            get {
                return ResourceManager.GetString(StringTable.a(47413), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR43 {
            get {
                return ResourceManager.GetString(StringTable.a(47383), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR44 {
            get {
                return ResourceManager.GetString(StringTable.a(47345), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR45 {
            get {
                return ResourceManager.GetString(StringTable.a(47315), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR46 {
            get {
                return ResourceManager.GetString(StringTable.a(47293), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR47 {
            get {
                return ResourceManager.GetString(StringTable.a(47263), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR48 {
            get {
                return ResourceManager.GetString(StringTable.a(47225), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR49 {
            get {
                return ResourceManager.GetString(StringTable.a(47195), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR5 {
            get {
                return ResourceManager.GetString(StringTable.a(47109), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR50 {
            get {
                return ResourceManager.GetString(StringTable.a(48102), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR6 {
            get {
                return ResourceManager.GetString(StringTable.a(48064), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR7 {
            get {
                return ResourceManager.GetString(StringTable.a(48033), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR8 {
            get {
                return ResourceManager.GetString(StringTable.a(48002), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_PR9 {
            get {
                return ResourceManager.GetString(StringTable.a(47971), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_Refresh {
            get {
                return ResourceManager.GetString(StringTable.a(47948), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_RobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(47913), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_StatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(47888), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_TargetLink {
            get {
                return ResourceManager.GetString(StringTable.a(47864), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_TargetRedirect {
            get {
                return ResourceManager.GetString(StringTable.a(47776), resourceCulture);
            }
        }
        
        public static string PageRank_Parameter_TextBlock_XRobotsTag {
            get {
                return ResourceManager.GetString(StringTable.a(47764), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_AllItemsAreFiltered {
            get {
                return ResourceManager.GetString(StringTable.a(47740), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_AllLinksAreIgnored {
            get {
                return ResourceManager.GetString(StringTable.a(47656), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_ClickStart {
            get {
                return ResourceManager.GetString(StringTable.a(47643), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_DisabledInternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(46542), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_DisabledOutgoingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(46468), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_EmptyResults {
            get {
                return ResourceManager.GetString(StringTable.a(46450), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_ItemsIsNotIsFiltered {
            get {
                return ResourceManager.GetString(StringTable.a(46375), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_TextBlock_OldProjects {
            get {
                return ResourceManager.GetString(StringTable.a(46364), resourceCulture);
            }
        }
        
        public static string PageRank_ProjectState_Warning_TextFormat_IgnoredURLs {
            get {
                return ResourceManager.GetString(StringTable.a(46272), resourceCulture);
            }
        }
        
        public static string PageRank_Start_Button_CanNotContinue_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(46269), resourceCulture);
            }
        }
        
        public static string PageRank_Status_Panic_TextBlock_ErrorSearchOfTheNode {
            get {
                return ResourceManager.GetString("PageRank_Status_Panic_TextBlock_ErrorSearchOfTheNode", resourceCulture);
            }
        }
        
        public static string PageRank_Status_ParametersException_Empthy {
            get {
                return ResourceManager.GetString("PageRank_Status_ParametersException_Empthy", resourceCulture);
            }
        }
        
        public static string PageRank_Status_PartsName_TextBlock_Initialize {
            get {
                return ResourceManager.GetString(StringTable.a(46178), resourceCulture);
            }
        }
        
        public static string PageRank_Status_PartsName_TextBlock_Iterations {
            get {
                return ResourceManager.GetString(StringTable.a(46161), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_BaseAnalysis {
            get {
                return ResourceManager.GetString(StringTable.a(46080), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_CalculationFinished {
            get {
                return ResourceManager.GetString(StringTable.a(47087), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_CalculationPageRank {
            get {
                return ResourceManager.GetString(StringTable.a(47069), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_FinalAnalysis {
            get {
                return ResourceManager.GetString(StringTable.a(46979), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_LoadIncomingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(46955), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_LoadLinks {
            get {
                return ResourceManager.GetString(StringTable.a(46943), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_LoadOutgoingLinks {
            get {
                return ResourceManager.GetString(StringTable.a(46907), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_Paused {
            get {
                return ResourceManager.GetString(StringTable.a(46831), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_Pausing {
            get {
                return ResourceManager.GetString(StringTable.a(46792), resourceCulture);
            }
        }
        
        public static string PageRank_Status_TextBlock_Ready {
            get {
                return ResourceManager.GetString(StringTable.a(46762), resourceCulture);
            }
        }
        
        public static string PageRank_StatusBar_TextBlock_ScanTime {
            get {
                return ResourceManager.GetString(StringTable.a(46730), resourceCulture);
            }
        }
        
        public static string PageRank_TextBlock_Ignored {
            get {
                return ResourceManager.GetString(StringTable.a(46704), resourceCulture);
            }
        }
        
        public static string PageRank_TextBlock_Iterations {
            get {
                return ResourceManager.GetString(StringTable.a(46667), resourceCulture);
            }
        }
        
        public static string PageRank_ValueType_Label_Multiplied {
            get {
                return ResourceManager.GetString(StringTable.a(46633), resourceCulture);
            }
        }
        
        public static string PageRank_ValueType_Label_Real {
            get {
                return ResourceManager.GetString(StringTable.a(46613), resourceCulture);
            }
        }
        
        public static string Preloader_Export_TextBlock_ExportToExcel {
            get {
                return ResourceManager.GetString(StringTable.a(45547), resourceCulture);
            }
        }
        
        public static string Preloader_PageRank_TextBlock_Counting {
            get {
                return ResourceManager.GetString(StringTable.a(45532), resourceCulture);
            }
        }
        
        public static string Preloader_Project_TextBlock_Opening {
            get {
                return ResourceManager.GetString(StringTable.a(45498), resourceCulture);
            }
        }
        
        public static string Preloader_Project_TextBlock_SavingProject {
            get {
                return ResourceManager.GetString(StringTable.a(45414), resourceCulture);
            }
        }
        
        public static string Preloader_TextBlock_CheckingLicense {
            get {
                return ResourceManager.GetString(StringTable.a(45384), resourceCulture);
            }
        }
        
        public static string Protocol_Monitor_Text_and_MoreAssets {
            get {
                return ResourceManager.GetString("Protocol_Monitor_Text_and_MoreAssets", resourceCulture);
            }
        }
        
        public static string Redirects_Error_TextBlock_BadUriFormat {
            get {
                return ResourceManager.GetString(StringTable.a(45364), resourceCulture);
            }
        }
        
        public static string Redirects_Error_TextBlock_BlockedByRobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(45331), resourceCulture);
            }
        }
        
        public static string Redirects_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(45248), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_ContentType {
            get {
                return ResourceManager.GetString(StringTable.a(45273), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_DestinationStatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(45187), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_DestinationURL {
            get {
                return ResourceManager.GetString(StringTable.a(45183), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_OriginTo {
            get {
                return ResourceManager.GetString(StringTable.a(45100), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(45067), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_RobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(46066), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_SourceStatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(46042), resourceCulture);
            }
        }
        
        public static string Redirects_Parameter_TextBlock_SourceURL {
            get {
                return ResourceManager.GetString(StringTable.a(45961), resourceCulture);
            }
        }
        
        public static string Redirects_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(45937), resourceCulture);
            }
        }
        
        public static string Registry_ClickOnce {
            get {
                return ResourceManager.GetString("Registry_ClickOnce", resourceCulture);
            }
        }
        
        public static string Registry_DesktopSearch {
            get {
                return ResourceManager.GetString("Registry_DesktopSearch", resourceCulture);
            }
        }
        
        public static string Registry_Start {
            get {
                return ResourceManager.GetString("Registry_Start", resourceCulture);
            }
        }
        
        public static string Release_2_0_0_29 {
            get {
                return ResourceManager.GetString(StringTable.a(45897), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_30 {
            get {
                return ResourceManager.GetString(StringTable.a(45914), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_31 {
            get {
                return ResourceManager.GetString(StringTable.a(45867), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_32 {
            get {
                return ResourceManager.GetString(StringTable.a(45828), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_33 {
            get {
                return ResourceManager.GetString(StringTable.a(45845), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_34 {
            get {
                return ResourceManager.GetString(StringTable.a(45798), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_35 {
            get {
                return ResourceManager.GetString(StringTable.a(45815), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_36 {
            get {
                return ResourceManager.GetString(StringTable.a(45760), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_37 {
            get {
                return ResourceManager.GetString(StringTable.a(45777), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_38 {
            get {
                return ResourceManager.GetString(StringTable.a(45730), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_39 {
            get {
                return ResourceManager.GetString(StringTable.a(45747), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_40 {
            get {
                return ResourceManager.GetString(StringTable.a(45708), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_41 {
            get {
                return ResourceManager.GetString(StringTable.a(45725), resourceCulture);
            }
        }
        
        public static string Release_2_0_0_42 {
            get {
                return ResourceManager.GetString(StringTable.a(45678), resourceCulture);
            }
        }
        
        public static string Release_2_0_1_0 {
            get {
                return ResourceManager.GetString(StringTable.a(45695), resourceCulture);
            }
        }
        
        public static string Release_2_0_3_0 {
            get {
                return ResourceManager.GetString(StringTable.a(45647), resourceCulture);
            }
        }
        
        public static string Release_2_0_3_1 {
            get {
                return ResourceManager.GetString(StringTable.a(45663), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_0 {
            get {
                return ResourceManager.GetString(StringTable.a(45615), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_1 {
            get {
                return ResourceManager.GetString(StringTable.a(45631), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_2 {
            get {
                return ResourceManager.GetString(StringTable.a(45583), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_3 {
            get {
                return ResourceManager.GetString(StringTable.a(45599), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_4 {
            get {
                return ResourceManager.GetString(StringTable.a(44527), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_5 {
            get {
                return ResourceManager.GetString(StringTable.a(44543), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_6 {
            get {
                return ResourceManager.GetString(StringTable.a(44495), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_7 {
            get {
                return ResourceManager.GetString(StringTable.a(44511), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_8 {
            get {
                return ResourceManager.GetString(StringTable.a(44463), resourceCulture);
            }
        }
        
        public static string Release_2_1_0_9 {
            get {
                return ResourceManager.GetString(StringTable.a(44479), resourceCulture);
            }
        }
        
        public static string Release_2_1_1_0 {
            get {
                return ResourceManager.GetString(StringTable.a(44431), resourceCulture);
            }
        }
        
        public static string Release_2_1_1_1 {
            get {
                return ResourceManager.GetString(StringTable.a(44447), resourceCulture);
            }
        }
        
        public static string Release_2_1_1_2 {
            get {
                return ResourceManager.GetString(StringTable.a(44399), resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Adidxbot_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Adidxbot_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_AdsbotGoogle_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_AdsbotGoogle_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_AdsbotGooglemobileapps_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_AdsbotGooglemobileapps_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_AdsbotGooglemobilesmartphones_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_AdsbotGooglemobilesmartphones_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Bingbot_Image_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Bingbot_Image_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Bingbot_iPhone_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Bingbot_iPhone_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Bingbot_Mobile_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Bingbot_Mobile_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Bingbot_News_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Bingbot_News_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Bingbot_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Bingbot_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Bingbot_Search_Preview_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Bingbot_Search_Preview_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Bingbot_Video_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Bingbot_Video_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_BingCustom_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_BingCustom_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_BotCustom_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_BotCustom_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_DuckDuckBot_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_DuckDuckBot_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_DuckDuckGroupBot_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_DuckDuckGroupBot_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox16_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox16_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox17_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox17_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox18_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox18_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox19_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox19_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox20_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox20_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox21_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox21_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox22_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox22_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox23_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox23_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox24_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox24_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox25_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox25_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox26_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox26_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox27_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox27_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Firefox28_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Firefox28_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_FirefoxMac_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_FirefoxMac_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Googlebot_Image_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Googlebot_Image_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Googlebot_News_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Googlebot_News_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Googlebot_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Googlebot_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_IE10_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_IE10_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_IE11_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_IE11_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_IE8_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_IE8_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_IE9_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_IE9_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Mozilla_BlackBerry9700_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Mozilla_BlackBerry9700_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Mozilla_BlackBerry9800_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Mozilla_BlackBerry9800_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Mozilla_BlackBerryBoldApp_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Mozilla_BlackBerryBoldApp_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Mozilla_BlackBerryCurveApp_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Mozilla_BlackBerryCurveApp_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Mozilla_BlackBerryEmulator_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Mozilla_BlackBerryEmulator_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Mozilla_BlackBerryTorchApp_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Mozilla_BlackBerryTorchApp_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Predefined_Default {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Predefined_Default", resourceCulture);
            }
        }
        
        public static string RobotsUserAgents_Safari_RobotsUserAgent {
            get {
                return ResourceManager.GetString("RobotsUserAgents_Safari_RobotsUserAgent", resourceCulture);
            }
        }
        
        public static string SaveProject_Button_Select {
            get {
                return ResourceManager.GetString(StringTable.a(44415), resourceCulture);
            }
        }
        
        public static string SaveProject_CheckBox_OpenSavedProjectFolder {
            get {
                return ResourceManager.GetString(StringTable.a(44369), resourceCulture);
            }
        }
        
        public static string SaveProject_Error_TextBlock_NameContainsInvalidFileNameChars {
            get {
                return ResourceManager.GetString(StringTable.a(44293), resourceCulture);
            }
        }
        
        public static string SaveProject_Error_TextBlock_NameIsEmpty {
            get {
                return ResourceManager.GetString(StringTable.a(44282), resourceCulture);
            }
        }
        
        public static string SaveProject_Label_ProjectName {
            get {
                return ResourceManager.GetString(StringTable.a(44194), resourceCulture);
            }
        }
        
        public static string SaveProject_Label_ProjectPath {
            get {
                return ResourceManager.GetString(StringTable.a(44160), resourceCulture);
            }
        }
        
        public static string SaveProject_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(44134), resourceCulture);
            }
        }
        
        public static string SaveProject_TextBox_Watermark_ProjectName {
            get {
                return ResourceManager.GetString(StringTable.a(44153), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Header_Label_Consider {
            get {
                return ResourceManager.GetString(StringTable.a(44067), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_Analyze4xx {
            get {
                return ResourceManager.GetString(StringTable.a(44055), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_EnableCookies {
            get {
                return ResourceManager.GetString(StringTable.a(45054), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_IncludeMetaNameRobots {
            get {
                return ResourceManager.GetString(StringTable.a(44960), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_IncludeMetaRefresh {
            get {
                return ResourceManager.GetString(StringTable.a(44946), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_IncludeRelCanonical {
            get {
                return ResourceManager.GetString(StringTable.a(44865), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_IncludeRelNextPrev {
            get {
                return ResourceManager.GetString(StringTable.a(44849), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_IncludeRelNofollow {
            get {
                return ResourceManager.GetString(StringTable.a(44768), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_IncludeRobotsTxt {
            get {
                return ResourceManager.GetString(StringTable.a(44759), resourceCulture);
            }
        }
        
        public static string ScanSettings_Advanced_Label_IncludeXRobotsTag {
            get {
                return ResourceManager.GetString(StringTable.a(44676), resourceCulture);
            }
        }
        
        public static string ScanSettings_Constraints_Header_Label_ScanConstraints {
            get {
                return ResourceManager.GetString(StringTable.a(44650), resourceCulture);
            }
        }
        
        public static string ScanSettings_Constraints_Label_CanonicalsLimit {
            get {
                return ResourceManager.GetString(StringTable.a(44576), resourceCulture);
            }
        }
        
        public static string ScanSettings_Constraints_Label_RedirectsLimit {
            get {
                return ResourceManager.GetString(StringTable.a(44567), resourceCulture);
            }
        }
        
        public static string ScanSettings_Constraints_Label_RequestTimeout {
            get {
                return ResourceManager.GetString(StringTable.a(43461), resourceCulture);
            }
        }
        
        public static string ScanSettings_Constraints_Label_ResultCount {
            get {
                return ResourceManager.GetString(StringTable.a(43435), resourceCulture);
            }
        }
        
        public static string ScanSettings_Constraints_Label_ScanDeep {
            get {
                return ResourceManager.GetString(StringTable.a(43422), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Header_Label_AddToResultsTable {
            get {
                return ResourceManager.GetString(StringTable.a(43334), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_ContentType {
            get {
                return ResourceManager.GetString(StringTable.a(43319), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_CrawlingSubDomains {
            get {
                return ResourceManager.GetString(StringTable.a(43283), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeAnchor {
            get {
                return ResourceManager.GetString(StringTable.a(43206), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeCSS {
            get {
                return ResourceManager.GetString(StringTable.a(43180), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeExternalLinks {
            get {
                return ResourceManager.GetString(StringTable.a(43151), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeHtmlAndRedirects {
            get {
                return ResourceManager.GetString(StringTable.a(43132), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeImages {
            get {
                return ResourceManager.GetString(StringTable.a(43052), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeJavaScript {
            get {
                return ResourceManager.GetString(StringTable.a(43018), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeLinksExceptCssAndCanonical {
            get {
                return ResourceManager.GetString(StringTable.a(44028), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeOther {
            get {
                return ResourceManager.GetString(StringTable.a(43958), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_IncludeSubDomains {
            get {
                return ResourceManager.GetString(StringTable.a(43923), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_ScanType {
            get {
                return ResourceManager.GetString(StringTable.a(43845), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_Label_URLs {
            get {
                return ResourceManager.GetString(StringTable.a(43814), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_ScanTypes_TextBlock_OnCustomList {
            get {
                return ResourceManager.GetString(StringTable.a(43835), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_ScanTypes_TextBlock_OnGoogle {
            get {
                return ResourceManager.GetString(StringTable.a(43766), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_ScanTypes_TextBlock_OnSection {
            get {
                return ResourceManager.GetString(StringTable.a(43685), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_ScanTypes_TextBlock_OnSite {
            get {
                return ResourceManager.GetString(StringTable.a(43669), resourceCulture);
            }
        }
        
        public static string ScanSettings_Main_ScanTypes_TextBlock_OnXmlSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(43642), resourceCulture);
            }
        }
        
        public static string ScanSettings_Parameters_Header_Label_Errors {
            get {
                return ResourceManager.GetString(StringTable.a(43573), resourceCulture);
            }
        }
        
        public static string ScanSettings_Parameters_TextBlock_SelectParameter {
            get {
                return ResourceManager.GetString(StringTable.a(43545), resourceCulture);
            }
        }
        
        public static string ScanSettings_Parameters_TextBlock_TotalChosenParameters {
            get {
                return ResourceManager.GetString(StringTable.a(42443), resourceCulture);
            }
        }
        
        public static string ScanSettings_Parameters_TextBlock_TypeGroup {
            get {
                return ResourceManager.GetString(StringTable.a(42371), resourceCulture);
            }
        }
        
        public static string ScanSettings_Parameters_TextBlock_TypeParameter {
            get {
                return ResourceManager.GetString(StringTable.a(42359), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Error_TextBlock_AddressIsEmpry {
            get {
                return ResourceManager.GetString(StringTable.a(42279), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Error_TextBlock_HostNameUnknownType {
            get {
                return ResourceManager.GetString(StringTable.a(42257), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Error_TextBlock_InternetNotAvailable {
            get {
                return ResourceManager.GetString(StringTable.a(42184), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Error_TextBlock_ProxyError {
            get {
                return ResourceManager.GetString(StringTable.a(42112), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Header_Label_MainProxy {
            get {
                return ResourceManager.GetString(StringTable.a(42102), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Label_Address {
            get {
                return ResourceManager.GetString(StringTable.a(42072), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Label_Login {
            get {
                return ResourceManager.GetString(StringTable.a(42041), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Label_Password {
            get {
                return ResourceManager.GetString(StringTable.a(42008), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Label_Port {
            get {
                return ResourceManager.GetString(StringTable.a(43002), resourceCulture);
            }
        }
        
        public static string ScanSettings_Proxy_Label_UseProxy {
            get {
                return ResourceManager.GetString(StringTable.a(42968), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Button_AddRule {
            get {
                return ResourceManager.GetString(StringTable.a(42938), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Button_ClearFilter {
            get {
                return ResourceManager.GetString(StringTable.a(42852), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Button_DeleteRule_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(42818), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Header_Label_ScanRules {
            get {
                return ResourceManager.GetString(StringTable.a(42807), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Label_And {
            get {
                return ResourceManager.GetString(StringTable.a(42777), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Label_Logic {
            get {
                return ResourceManager.GetString(StringTable.a(42750), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Label_Or {
            get {
                return ResourceManager.GetString(StringTable.a(42717), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Label_ScanFiltered {
            get {
                return ResourceManager.GetString(StringTable.a(42673), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Label_UseRules {
            get {
                return ResourceManager.GetString(StringTable.a(42655), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_Parameters_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(42617), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_TextBlock_And {
            get {
                return ResourceManager.GetString(StringTable.a(42541), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_TextBlock_Or {
            get {
                return ResourceManager.GetString(StringTable.a(42510), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_TextBlock_WarningRulesIsEnabled {
            get {
                return ResourceManager.GetString(StringTable.a(41454), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_TextBox_Watermark_Empty {
            get {
                return ResourceManager.GetString(StringTable.a(41433), resourceCulture);
            }
        }
        
        public static string ScanSettings_Rules_ToolTip_LogicInfo {
            get {
                return ResourceManager.GetString(StringTable.a(41356), resourceCulture);
            }
        }
        
        public static string ScanSettings_Speed_CheckBox_Label_UseTimeoutStop {
            get {
                return ResourceManager.GetString(StringTable.a(41321), resourceCulture);
            }
        }
        
        public static string ScanSettings_Speed_CheckBox_Label_UseTooManyRequestStop {
            get {
                return ResourceManager.GetString(StringTable.a(41306), resourceCulture);
            }
        }
        
        public static string ScanSettings_Speed_Header_Label_ScanSiteSpeed {
            get {
                return ResourceManager.GetString(StringTable.a(41234), resourceCulture);
            }
        }
        
        public static string ScanSettings_Speed_Label_DelayBetweenRequests {
            get {
                return ResourceManager.GetString(StringTable.a(41152), resourceCulture);
            }
        }
        
        public static string ScanSettings_Speed_Label_ThreadCount {
            get {
                return ResourceManager.GetString(StringTable.a(41142), resourceCulture);
            }
        }
        
        public static string ScanSettings_Speed_Tooltip_DelayBetweenRequestsForOneThread {
            get {
                return ResourceManager.GetString(StringTable.a(41107), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_Advanced {
            get {
                return ResourceManager.GetString(StringTable.a(41047), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_Constraints {
            get {
                return ResourceManager.GetString(StringTable.a(41008), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_Main {
            get {
                return ResourceManager.GetString(StringTable.a(40988), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_Parameters {
            get {
                return ResourceManager.GetString(StringTable.a(41969), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_Proxy {
            get {
                return ResourceManager.GetString(StringTable.a(41948), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_Rules {
            get {
                return ResourceManager.GetString(StringTable.a(41906), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_Speed {
            get {
                return ResourceManager.GetString(StringTable.a(41872), resourceCulture);
            }
        }
        
        public static string ScanSettings_Tab_Button_UserAgents {
            get {
                return ResourceManager.GetString(StringTable.a(41846), resourceCulture);
            }
        }
        
        public static string ScanSettings_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(41809), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_GroupType_TextBlock_Browsers {
            get {
                return ResourceManager.GetString(StringTable.a(41781), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_GroupType_TextBlock_Custom {
            get {
                return ResourceManager.GetString(StringTable.a(41698), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_GroupType_TextBlock_Devices {
            get {
                return ResourceManager.GetString(StringTable.a(41693), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_GroupType_TextBlock_VelneRio {
            get {
                return ResourceManager.GetString(StringTable.a(41609), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_GroupType_TextBlock_SearchEngines {
            get {
                return ResourceManager.GetString(StringTable.a(41539), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_Header_Label_UserAgents {
            get {
                return ResourceManager.GetString(StringTable.a(41477), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_Label_HTTPRequestUserAgent {
            get {
                return ResourceManager.GetString(StringTable.a(56821), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_Label_RobotsUserAgent {
            get {
                return ResourceManager.GetString(StringTable.a(56736), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_Label_UserAgents {
            get {
                return ResourceManager.GetString(StringTable.a(56726), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_Label_UserAgentsGroup {
            get {
                return ResourceManager.GetString(StringTable.a(56703), resourceCulture);
            }
        }
        
        public static string ScanSettings_UserAgents_UserAgents_TextBlock_CustomSettings {
            get {
                return ResourceManager.GetString(StringTable.a(56621), resourceCulture);
            }
        }
        
        public static string SchemaErrorsXML_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(56545), resourceCulture);
            }
        }
        
        public static string SchemaErrorsXMLSitemap_Parameter_TextBlock_Log {
            get {
                return ResourceManager.GetString(StringTable.a(56512), resourceCulture);
            }
        }
        
        public static string SchemaErrorsXMLSitemap_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(56503), resourceCulture);
            }
        }
        
        public static string SchemaErrorsXMLSitemap_Parameter_TextBlock_Severity {
            get {
                return ResourceManager.GetString(StringTable.a(56419), resourceCulture);
            }
        }
        
        public static string Services_DataGrids_ExportWorksheetTitle {
            get {
                return ResourceManager.GetString("Services_DataGrids_ExportWorksheetTitle", resourceCulture);
            }
        }
        
        public static string ShowURLsCustomList_Name_TextBlock_Added {
            get {
                return ResourceManager.GetString(StringTable.a(56415), resourceCulture);
            }
        }
        
        public static string ShowURLsCustomList_Name_TextBlock_Deleted {
            get {
                return ResourceManager.GetString(StringTable.a(56327), resourceCulture);
            }
        }
        
        public static string ShowURLsCustomList_Name_TextBlock_Duplicated {
            get {
                return ResourceManager.GetString(StringTable.a(57321), resourceCulture);
            }
        }
        
        public static string ShowURLsCustomList_Name_TextBlock_Wrong {
            get {
                return ResourceManager.GetString(StringTable.a(57310), resourceCulture);
            }
        }
        
        public static string ShowURLsCustomList_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(57222), resourceCulture);
            }
        }
        
        public static string ShowURLsCustomList_Parameter_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(57206), resourceCulture);
            }
        }
        
        public static string StartPage_Button_Open {
            get {
                return ResourceManager.GetString(StringTable.a(57177), resourceCulture);
            }
        }
        
        public static string StartPage_CheckBox_ShowWindowOnStartup {
            get {
                return ResourceManager.GetString(StringTable.a(57143), resourceCulture);
            }
        }
        
        public static string StartPage_Label_Header_OpenProject {
            get {
                return ResourceManager.GetString(StringTable.a(57118), resourceCulture);
            }
        }
        
        public static string StartPage_Label_Header_ScanSite {
            get {
                return ResourceManager.GetString(StringTable.a(57081), resourceCulture);
            }
        }
        
        public static string StartPage_Step_TextBlock_1 {
            get {
                return ResourceManager.GetString(StringTable.a(57049), resourceCulture);
            }
        }
        
        public static string StartPage_Step_TextBlock_2 {
            get {
                return ResourceManager.GetString(StringTable.a(57020), resourceCulture);
            }
        }
        
        public static string StartPage_Step_TextBlock_3 {
            get {
                return ResourceManager.GetString(StringTable.a(56983), resourceCulture);
            }
        }
        
        public static string StartPage_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(56938), resourceCulture);
            }
        }
        
        public static string StartPage_TextBlock_Welcome {
            get {
                return ResourceManager.GetString(StringTable.a(56899), resourceCulture);
            }
        }
        
        public static string Tables_MultiSelect_String_All {
            get {
                return ResourceManager.GetString("Tables_MultiSelect_String_All", resourceCulture);
            }
        }
        
        public static string Tables_MultiSelect_String_Selected {
            get {
                return ResourceManager.GetString("Tables_MultiSelect_String_Selected", resourceCulture);
            }
        }
        
        public static string TitleWindow_Export {
            get {
                return ResourceManager.GetString("TitleWindow_Export", resourceCulture);
            }
        }
        
        public static string Uri_FieldName_IdnScope {
            get {
                return ResourceManager.GetString("Uri_FieldName_IdnScope", resourceCulture);
            }
        }
        
        public static string Uri_FieldName_IriParsing {
            get {
                return ResourceManager.GetString("Uri_FieldName_IriParsing", resourceCulture);
            }
        }
        
        public static string Uri_Scheme_Default_Port_80 {
            get {
                return ResourceManager.GetString("Uri_Scheme_Default_Port_80", resourceCulture);
            }
        }
        
        public static string URL_About_AppPage {
            get {
                return ResourceManager.GetString(StringTable.a(56871), resourceCulture);
            }
        }
        
        public static string URL_Community {
            get {
                return ResourceManager.GetString(StringTable.a(56881), resourceCulture);
            }
        }
        
        public static string URL_DownloadLauncher {
            get {
                return ResourceManager.GetString(StringTable.a(56839), resourceCulture);
            }
        }
        
        public static string URL_Feedback {
            get {
                return ResourceManager.GetString(StringTable.a(56860), resourceCulture);
            }
        }
        
        public static string URL_Logo_AppPage {
            get {
                return ResourceManager.GetString(StringTable.a(55777), resourceCulture);
            }
        }
        
        public static string URL_NewVersion_LearnMore {
            get {
                return ResourceManager.GetString(StringTable.a(55794), resourceCulture);
            }
        }
        
        public static string URL_OfficialWebsite {
            get {
                return ResourceManager.GetString(StringTable.a(55755), resourceCulture);
            }
        }
        
        public static string URL_PageRank_LearnMore {
            get {
                return ResourceManager.GetString(StringTable.a(55719), resourceCulture);
            }
        }
        
        public static string URL_TextBlock_AppPage {
            get {
                return ResourceManager.GetString(StringTable.a(55742), resourceCulture);
            }
        }
        
        public static string URL_TextBlock_Community {
            get {
                return ResourceManager.GetString(StringTable.a(55700), resourceCulture);
            }
        }
        
        public static string URL_TextBlock_OfficialWebsite {
            get {
                return ResourceManager.GetString(StringTable.a(55660), resourceCulture);
            }
        }
        
        public static string ViewLinks_Button_Filter {
            get {
                return ResourceManager.GetString(StringTable.a(55618), resourceCulture);
            }
        }
        
        public static string ViewLinks_Button_ResetFilter {
            get {
                return ResourceManager.GetString(StringTable.a(55642), resourceCulture);
            }
        }
        
        public static string ViewLinks_Context_MenuItem_Copy {
            get {
                return ResourceManager.GetString(StringTable.a(55615), resourceCulture);
            }
        }
        
        public static string ViewLinks_Parameters_TextBlock_Anchor {
            get {
                return ResourceManager.GetString(StringTable.a(55583), resourceCulture);
            }
        }
        
        public static string ViewLinks_Parameters_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(55493), resourceCulture);
            }
        }
        
        public static string ViewLinks_TextBlock_SelectedURLs {
            get {
                return ResourceManager.GetString(StringTable.a(55456), resourceCulture);
            }
        }
        
        public static string ViewLinks_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(55425), resourceCulture);
            }
        }
        
        public static string ViewLinks_TextBox_Watermark_FilterValue {
            get {
                return ResourceManager.GetString(StringTable.a(55449), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Button_GetResponse {
            get {
                return ResourceManager.GetString(StringTable.a(55361), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Button_StopRequest {
            get {
                return ResourceManager.GetString(StringTable.a(55331), resourceCulture);
            }
        }
        
        public static string ViewPageSource_FlowDocumentTextBox_General_ContentDownloadTime_Column {
            get {
                return ResourceManager.GetString("ViewPageSource_FlowDocumentTextBox_General_ContentDownloadTime_Column", resourceCulture);
            }
        }
        
        public static string ViewPageSource_FlowDocumentTextBox_General_IP_Column {
            get {
                return ResourceManager.GetString("ViewPageSource_FlowDocumentTextBox_General_IP_Column", resourceCulture);
            }
        }
        
        public static string ViewPageSource_FlowDocumentTextBox_General_ResponseTime_Column {
            get {
                return ResourceManager.GetString("ViewPageSource_FlowDocumentTextBox_General_ResponseTime_Column", resourceCulture);
            }
        }
        
        public static string ViewPageSource_FlowDocumentTextBox_General_StatusCode_Column {
            get {
                return ResourceManager.GetString("ViewPageSource_FlowDocumentTextBox_General_StatusCode_Column", resourceCulture);
            }
        }
        
        public static string ViewPageSource_Info_TextBlock_General {
            get {
                return ResourceManager.GetString(StringTable.a(55309), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Info_TextBlock_IsCleanData {
            get {
                return ResourceManager.GetString(StringTable.a(56299), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Info_TextBlock_QueryStringParameters {
            get {
                return ResourceManager.GetString(StringTable.a(56285), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Info_TextBlock_Redirects {
            get {
                return ResourceManager.GetString(StringTable.a(56201), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Info_TextBlock_RequestHeaders {
            get {
                return ResourceManager.GetString(StringTable.a(56177), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Info_TextBlock_ResponseHeaders {
            get {
                return ResourceManager.GetString(StringTable.a(56102), resourceCulture);
            }
        }
        
        public static string ViewPageSource_SearchPanel_TextBlock_ErrorText {
            get {
                return ResourceManager.GetString(StringTable.a(56084), resourceCulture);
            }
        }
        
        public static string ViewPageSource_SearchPanel_TextBlock_FindNextText {
            get {
                return ResourceManager.GetString(StringTable.a(56059), resourceCulture);
            }
        }
        
        public static string ViewPageSource_SearchPanel_TextBlock_FindPreviousText {
            get {
                return ResourceManager.GetString(StringTable.a(55989), resourceCulture);
            }
        }
        
        public static string ViewPageSource_SearchPanel_TextBlock_MatchCaseText {
            get {
                return ResourceManager.GetString(StringTable.a(55907), resourceCulture);
            }
        }
        
        public static string ViewPageSource_SearchPanel_TextBlock_MatchWholeWordsText {
            get {
                return ResourceManager.GetString(StringTable.a(55902), resourceCulture);
            }
        }
        
        public static string ViewPageSource_SearchPanel_TextBlock_NoMatchesFoundText {
            get {
                return ResourceManager.GetString(StringTable.a(55831), resourceCulture);
            }
        }
        
        public static string ViewPageSource_SearchPanel_TextBlock_UseRegexText {
            get {
                return ResourceManager.GetString(StringTable.a(54735), resourceCulture);
            }
        }
        
        public static string ViewPageSource_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(54713), resourceCulture);
            }
        }
        
        public static string ViewPageSource_TextBlock_Proxy {
            get {
                return ResourceManager.GetString(StringTable.a(54687), resourceCulture);
            }
        }
        
        public static string ViewPageSource_TextBlock_UrlLoading {
            get {
                return ResourceManager.GetString(StringTable.a(54654), resourceCulture);
            }
        }
        
        public static string ViewPageSource_TextBox_Url_Watermark {
            get {
                return ResourceManager.GetString(StringTable.a(54618), resourceCulture);
            }
        }
        
        public static string ViewPageSource_TextEditor_Message_TextBlock_TypeIsNotSupport {
            get {
                return ResourceManager.GetString(StringTable.a(54535), resourceCulture);
            }
        }
        
        public static string ViewPageSource_TextEditor_Message_TextFormat_InvalidStatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(54468), resourceCulture);
            }
        }
        
        public static string ViewPageSource_TextEditor_TextBlock_IsCleanData {
            get {
                return ResourceManager.GetString(StringTable.a(54459), resourceCulture);
            }
        }
        
        public static string ViewPageSource_Url_Default {
            get {
                return ResourceManager.GetString("ViewPageSource_Url_Default", resourceCulture);
            }
        }
        
        public static string Warning_App_TextBlock_ErrorOccurred {
            get {
                return ResourceManager.GetString(StringTable.a(54379), resourceCulture);
            }
        }
        
        public static string Warning_App_TextBlock_NotSaveCopyOfProject {
            get {
                return ResourceManager.GetString("Warning_App_TextBlock_NotSaveCopyOfProject", resourceCulture);
            }
        }
        
        public static string Warning_CommonDialogs_TextBlock_OutOfMemory {
            get {
                return ResourceManager.GetString(StringTable.a(54359), resourceCulture);
            }
        }
        
        public static string Warning_Export_TextBlock_SelectAnyColumns {
            get {
                return ResourceManager.GetString(StringTable.a(54331), resourceCulture);
            }
        }
        
        public static string Warning_Launcher_TextBlock_Default {
            get {
                return ResourceManager.GetString(StringTable.a(55277), resourceCulture);
            }
        }
        
        public static string Warning_Launcher_TextBlock_InternetError {
            get {
                return ResourceManager.GetString(StringTable.a(55240), resourceCulture);
            }
        }
        
        public static string Warning_Launcher_TextBlock_InvalidLicense {
            get {
                return ResourceManager.GetString("Warning_Launcher_TextBlock_InvalidLicense", resourceCulture);
            }
        }
        
        public static string Warning_Launcher_TextBlock_LicenseError {
            get {
                return ResourceManager.GetString(StringTable.a(55217), resourceCulture);
            }
        }
        
        public static string Warning_Launcher_TextBlock_ServerError {
            get {
                return ResourceManager.GetString(StringTable.a(55193), resourceCulture);
            }
        }
        
        public static string Warning_Main_DataGridCell_TextFormat_EmptyData {
            get {
                return ResourceManager.GetString(StringTable.a(55104), resourceCulture);
            }
        }
        
        public static string Warning_Project_TextBlock_OpenError {
            get {
                return ResourceManager.GetString(StringTable.a(55095), resourceCulture);
            }
        }
        
        public static string Warning_Project_TextBlock_OpenOldVersion {
            get {
                return ResourceManager.GetString(StringTable.a(55059), resourceCulture);
            }
        }
        
        public static string Warning_Project_TextBlock_ProjectIsExists {
            get {
                return ResourceManager.GetString(StringTable.a(54980), resourceCulture);
            }
        }
        
        public static string Warning_Project_TextBlock_SaveError {
            get {
                return ResourceManager.GetString(StringTable.a(54958), resourceCulture);
            }
        }
        
        public static string Warning_Scan_TextBlock_InternetNotAvailable {
            get {
                return ResourceManager.GetString(StringTable.a(54922), resourceCulture);
            }
        }
        
        public static string Warning_Scan_TextBlock_Timeout {
            get {
                return ResourceManager.GetString(StringTable.a(54910), resourceCulture);
            }
        }
        
        public static string Warning_Scan_TextBlock_TooManyRequest {
            get {
                return ResourceManager.GetString(StringTable.a(54877), resourceCulture);
            }
        }
        
        public static string Warning_ViewPageSource_TextBlock_BadUrlFormat {
            get {
                return ResourceManager.GetString(StringTable.a(54843), resourceCulture);
            }
        }
        
        public static string Warning_ViewPageSource_TextBlock_UrlProtocolIsNotSupported {
            get {
                return ResourceManager.GetString(StringTable.a(53737), resourceCulture);
            }
        }
        
        public static string Warning_XMLSitemap_TextBlock_UrlIsNotSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(53676), resourceCulture);
            }
        }
        
        public static string Warning_XMLSitemap_TextBlock_XMLIsNotSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(53649), resourceCulture);
            }
        }
        
        public static string XMLSitema_PingSE_Button_Ping {
            get {
                return ResourceManager.GetString(StringTable.a(53574), resourceCulture);
            }
        }
        
        public static string XMLSitemap_CheckBox_TextBlock_OpenXMLWindowWhenAddedAllURLs {
            get {
                return ResourceManager.GetString(StringTable.a(53595), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Context_MenuItem_ViewSourceParentURL {
            get {
                return ResourceManager.GetString(StringTable.a(53535), resourceCulture);
            }
        }
        
        public static string XMLSitemap_DataGrid_TextBlock_MissingResults {
            get {
                return ResourceManager.GetString(StringTable.a(53455), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_BrokenSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(53436), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_BrokenSitemap_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53349), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_CharsetIsNotUTF8 {
            get {
                return ResourceManager.GetString(StringTable.a(53323), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_CharsetIsNotUTF8_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53311), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_CompressionError {
            get {
                return ResourceManager.GetString(StringTable.a(54248), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_CompressionError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(54236), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_ContentTypeIsNotValid {
            get {
                return ResourceManager.GetString(StringTable.a(54157), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_ContentTypeIsNotValid_Info {
            get {
                return ResourceManager.GetString(StringTable.a(54142), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_DisallowedURL {
            get {
                return ResourceManager.GetString(StringTable.a(54068), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_DisallowedURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(54045), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_DuplicateURL {
            get {
                return ResourceManager.GetString(StringTable.a(53955), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_DuplicateURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53931), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_EmptySitemap {
            get {
                return ResourceManager.GetString(StringTable.a(53912), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_EmptySitemap_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53824), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_HasSchemaErrors {
            get {
                return ResourceManager.GetString(StringTable.a(53813), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_HasSchemaErrors_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53784), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_HasSchemaWarnings {
            get {
                return ResourceManager.GetString(StringTable.a(52680), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_HasSchemaWarnings_Info {
            get {
                return ResourceManager.GetString(StringTable.a(52669), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_IsCrossSubmissionError {
            get {
                return ResourceManager.GetString(StringTable.a(52591), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_IsCrossSubmissionError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(52569), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_IsNotSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(52496), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_IsNotSitemap_Info {
            get {
                return ResourceManager.GetString(StringTable.a(52472), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_LineUrlFormatError {
            get {
                return ResourceManager.GetString(StringTable.a(52397), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_LineUrlFormatError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(52371), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_LocInvalidCharacters {
            get {
                return ResourceManager.GetString(StringTable.a(52302), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_LocInvalidCharacters_Info {
            get {
                return ResourceManager.GetString(StringTable.a(52286), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_LocUrlFormatError {
            get {
                return ResourceManager.GetString(StringTable.a(53227), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_LocUrlFormatError_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53208), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_MaxFileSize {
            get {
                return ResourceManager.GetString(StringTable.a(53130), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_MaxFileSize_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53105), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_MaxURLsCount {
            get {
                return ResourceManager.GetString(StringTable.a(53029), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_MaxURLsCount_Info {
            get {
                return ResourceManager.GetString(StringTable.a(53005), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_RedirectedSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(52978), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_RedirectedSitemap_Info {
            get {
                return ResourceManager.GetString(StringTable.a(52903), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_RobotstxtNotContainsIndexSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(52881), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_RobotstxtNotContainsIndexSitemap_Info {
            get {
                return ResourceManager.GetString(StringTable.a(52821), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_RobotstxtNotContainsSitemap {
            get {
                return ResourceManager.GetString(StringTable.a(52758), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_RobotstxtNotContainsSitemap_Info {
            get {
                return ResourceManager.GetString(StringTable.a(51661), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_SkippedURL {
            get {
                return ResourceManager.GetString(StringTable.a(51585), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_SkippedURL_Info {
            get {
                return ResourceManager.GetString(StringTable.a(51567), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_UTF8withBOM {
            get {
                return ResourceManager.GetString(StringTable.a(51538), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Error_TextBlock_UTF8withBOM_Info {
            get {
                return ResourceManager.GetString(StringTable.a(51513), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_Button_Copy_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(51437), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_Button_CopyPlus {
            get {
                return ResourceManager.GetString(StringTable.a(51403), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_Button_CopyPlus_ToolTip {
            get {
                return ResourceManager.GetString(StringTable.a(51381), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_Button_FilterIssues {
            get {
                return ResourceManager.GetString(StringTable.a(51359), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_Expander_NotDetectedIssues_TextBlock_EmptyList {
            get {
                return ResourceManager.GetString(StringTable.a(51269), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_Expander_NotDetectedIssues_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(51206), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_Expander_TextBlock_NotDetectedIssues {
            get {
                return ResourceManager.GetString(StringTable.a(52211), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_TextBlock_EmptyIssuesList {
            get {
                return ResourceManager.GetString(StringTable.a(52138), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(52126), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Issues_XamlContent_Description {
            get {
                return ResourceManager.GetString(StringTable.a(52095), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Name_TextBlock {
            get {
                return ResourceManager.GetString(StringTable.a(52001), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_Changefreq {
            get {
                return ResourceManager.GetString(StringTable.a(52027), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_Charset {
            get {
                return ResourceManager.GetString(StringTable.a(51949), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_ContentType {
            get {
                return ResourceManager.GetString(StringTable.a(51924), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_FileSize {
            get {
                return ResourceManager.GetString(StringTable.a(51903), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_Lastmod {
            get {
                return ResourceManager.GetString(StringTable.a(51815), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_Line {
            get {
                return ResourceManager.GetString(StringTable.a(51790), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_Loc {
            get {
                return ResourceManager.GetString(StringTable.a(51754), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_ParentURL {
            get {
                return ResourceManager.GetString(StringTable.a(51733), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_Position {
            get {
                return ResourceManager.GetString(StringTable.a(50686), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_Priority {
            get {
                return ResourceManager.GetString(StringTable.a(50598), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_RedirectFromURL {
            get {
                return ResourceManager.GetString(StringTable.a(50574), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_SchemaValidation {
            get {
                return ResourceManager.GetString(StringTable.a(50557), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_SeedURL {
            get {
                return ResourceManager.GetString(StringTable.a(50477), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_State {
            get {
                return ResourceManager.GetString(StringTable.a(50452), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_StatusCode {
            get {
                return ResourceManager.GetString(StringTable.a(50417), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_TypeName {
            get {
                return ResourceManager.GetString(StringTable.a(50395), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_URL {
            get {
                return ResourceManager.GetString(StringTable.a(50307), resourceCulture);
            }
        }
        
        public static string XMLSitemap_Parameter_TextBlock_URLsCount {
            get {
                return ResourceManager.GetString(StringTable.a(50286), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_GridView_TextBlock_InRobots {
            get {
                return ResourceManager.GetString(StringTable.a(50263), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_GridView_TextBlock_InRobots_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(50181), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_GridView_TextBlock_SE {
            get {
                return ResourceManager.GetString(StringTable.a(51187), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_GridView_TextBlock_SE_Tooltip {
            get {
                return ResourceManager.GetString(StringTable.a(51163), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_GridView_TextBlock_Sended {
            get {
                return ResourceManager.GetString(StringTable.a(51083), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_TextBlock_Name {
            get {
                return ResourceManager.GetString(StringTable.a(51071), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_TextBlock_Sending {
            get {
                return ResourceManager.GetString(StringTable.a(51032), resourceCulture);
            }
        }
        
        public static string XMLSitemap_PingSE_XamlContent_Description {
            get {
                return ResourceManager.GetString(StringTable.a(50948), resourceCulture);
            }
        }
    }
}
