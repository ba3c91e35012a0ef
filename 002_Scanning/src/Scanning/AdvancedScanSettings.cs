/*
 * Holds the advanced tab's nine on/off scan options as bindable properties, each setter passing
 * its backing field by reference to the base class's SetProperty. The tab identifies itself by the
 * Advanced scan setting type, takes its label from the resource strings, and reports itself as
 * resettable so that Reset can restore its defaults.
 */
using VelneRio.ViewModels.Dialogs;

namespace Scanning
{
    sealed class AdvancedScanSettings : SettingsTab
    {
        public override object TypeKey => ScanSettingType.Advanced;

        public override bool IsResettable => true;

        public override string GetTabName() {
            return VelneRio.Properties.Resources.ScanSettings_Tab_Button_Advanced;
        }



        #region Fields
        /// <summary>
        /// All nine flags start as false, the bool default, until Reset runs; after Reset every one
        /// of them is true.
        /// </summary>
        bool _includeRobotsTxt;
        bool _includeXRobotsTag;
        bool _includeMetaNameRobots;
        bool _includeMetaRefresh;
        bool _includeRelCanonical;
        bool _includeRelNextPrev;
        bool _includeRelNofollow;
        bool _analyze4xx;
        bool _enableCookies;
        #endregion


        #region Properties
        public bool IncludeRobotsTxt { get => _includeRobotsTxt; set => SetProperty(ref _includeRobotsTxt, value); }
        public bool IncludeXRobotsTag { get => _includeXRobotsTag; set => SetProperty(ref _includeXRobotsTag, value); }
        public bool IncludeMetaNameRobots { get => _includeMetaNameRobots; set => SetProperty(ref _includeMetaNameRobots, value); }
        public bool IncludeMetaRefresh { get => _includeMetaRefresh; set => SetProperty(ref _includeMetaRefresh, value); }
        public bool IncludeRelCanonical { get => _includeRelCanonical; set => SetProperty(ref _includeRelCanonical, value); }
        public bool IncludeRelNextPrev { get => _includeRelNextPrev; set => SetProperty(ref _includeRelNextPrev, value); }
        public bool IncludeRelNofollow { get => _includeRelNofollow; set => SetProperty(ref _includeRelNofollow, value); }
        public bool Analyze4xx { get => _analyze4xx; set => SetProperty(ref _analyze4xx, value); }
        public bool EnableCookies { get => _enableCookies; set => SetProperty(ref _enableCookies, value); }
        #endregion


        /// <summary>
        /// Runs the base reset first and then sets every flag to true; assigning through the
        /// properties rather than the fields sends each change through SetProperty.
        /// </summary>
        public override void Reset() {
            base.Reset();
            IncludeRobotsTxt = true;
            IncludeXRobotsTag = true;
            IncludeMetaNameRobots = true;
            IncludeMetaRefresh = true;
            IncludeRelCanonical = true;
            IncludeRelNextPrev = true;
            IncludeRelNofollow = true;
            Analyze4xx = true;
            EnableCookies = true;
        }
    }
}
