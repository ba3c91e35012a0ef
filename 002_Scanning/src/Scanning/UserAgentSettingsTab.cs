/*
 * Backs a scan-settings tab where the user picks a user agent, either from fixed groups of preset
 * entries or as one editable Custom entry. A dictionary built once in the constructor maps each
 * group type to its list of entries, and Groups holds one view model per key. Selection cascades
 * through the callbacks handed to SetProperty: choosing a group loads that group's list into
 * UserAgents and sets the Custom flag, and loading a list selects its first entry. Initialize
 * copies saved strings into the Custom entry and selects the matching entry, falling back to the
 * VelneRio group. Reset restores the Custom defaults and takes the same fallback.
 */
namespace Scanning
{
    using System.Collections.Generic;
    using System.Linq;
    using VelneRio.ViewModels.Dialogs;
    using VelneRio.ViewModels.Dialogs.Settings.Scan;
    using VelneRio.Properties;
    using VelneRio.Models.Types;

    /// <summary>
    /// The user-agents.
    /// </summary>
    internal sealed class UserAgentSettingsTab : SettingsTab
    {
        #region Fields

        /// <summary>
        /// Maps each of the five group types to its entries. The lists are handed out by reference
        /// through UserAgents, and the Custom list holds exactly one entry whose strings are
        /// changed in place rather than replaced.
        /// </summary>
        private readonly Dictionary<UserAgentsGroupType, List<UserAgent>> _userAgentsDictionary;

        /// <summary>
        /// Set only through SelectedGroupItem, so that every change also runs InitializeUserAgents.
        /// </summary>
        private UserAgentsGroupItemViewModel _selectedGroupItem;
        /// <summary>
        /// Always one of the lists held in the dictionary, never a copy, so entries selected from
        /// it keep their identity with the dictionary entries.
        /// </summary>
        private List<UserAgent> _userAgents;
        private UserAgent _selectedUserAgent;
        /// <summary>
        /// True only while the Custom group is selected; InitializeUserAgents recomputes it on
        /// every non-null group change.
        /// </summary>
        private bool _isCustomUserAgent;

        #endregion
        #region Properties

        /// <inheritdoc />
        public override object TypeKey
        {
            // Identifies this tab as the UserAgents scan setting.
            get
            {
                return ScanSettingType.UserAgents;
            }
        }

        /// <inheritdoc />
        public override bool IsResettable
        {
            get
            {
                return true;
            }
        }

        public List<UserAgentsGroupItemViewModel> Groups { get; private set; }

        /// <summary>
        /// Setting a group passes InitializeUserAgents to SetProperty, which starts the group, then
        /// list, then entry cascade.
        /// </summary>
        public UserAgentsGroupItemViewModel SelectedGroupItem
        {
            get
            {
                return _selectedGroupItem;
            }
            set
            {
                SetProperty(ref _selectedGroupItem, value, "SelectedGroupItem", InitializeUserAgents);
            }
        }

        /// <summary>
        /// Setting a list passes InitializeSelectedUserAgent to SetProperty, so a newly loaded list
        /// also selects its first entry.
        /// </summary>
        public List<UserAgent> UserAgents
        {
            get
            {
                return _userAgents;
            }
            set
            {
                SetProperty(ref _userAgents, value, "UserAgents", InitializeSelectedUserAgent);
            }
        }

        public UserAgent SelectedUserAgent
        {
            get
            {
                return _selectedUserAgent;
            }
            set
            {
                // No callback here, so choosing an entry changes nothing else on the tab.
                SetProperty(ref _selectedUserAgent, value, "SelectedUserAgent", null);
            }
        }

        public bool IsCustomUserAgent
        {
            get
            {
                return _isCustomUserAgent;
            }
            set
            {
                SetProperty(ref _isCustomUserAgent, value, "IsCustomUserAgent", null);
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// The dictionary must exist before Groups, because Groups is derived from its keys.
        /// </summary>
        public UserAgentSettingsTab()
        {
            this._userAgentsDictionary = InitializeUserAgentsDictionary();
            // Groups are sorted by the enum's value, not by the order the dictionary entries were
            // added. One view model is created per key, which gives five groups.
            Groups = _userAgentsDictionary.Keys.OrderBy(type => type).Select(type => new UserAgentsGroupItemViewModel(type)).ToList();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Call after construction, before the tab is used. Matching needs both strings to be equal
        /// to an entry's strings; matching only one of them is not enough.
        /// </summary>
        public void Initialize(string customHTTPRequestUserAgent, string customRobotsUserAgent, string httpRequestUserAgent, string robotsUserAgent)
        {
            // The Custom strings are written before the search so that saved custom values can be
            // matched by the Custom entry itself.
            this._userAgentsDictionary[UserAgentsGroupType.Custom][0].HTTPRequestUserAgent = customHTTPRequestUserAgent;
            this._userAgentsDictionary[UserAgentsGroupType.Custom][0].RobotsUserAgent = customRobotsUserAgent;

            // If the saved strings equal both the Custom entry and another entry, for example the
            // defaults shared with VelneRio, the winner depends on the order in which the
            // dictionary yields its entries.
            foreach (var pair in this._userAgentsDictionary)
            {
                var item = pair.Value.FirstOrDefault(x => x.HTTPRequestUserAgent == httpRequestUserAgent && x.RobotsUserAgent == robotsUserAgent);
                if (item != null)
                {
                    // Selecting the group loads its list and selects that list's first entry. The
                    // next line then replaces that first entry with the matched one.
                    this.SelectedGroupItem = Groups.Single(x => x.Item == pair.Key);
                    // This relies on the group setter having already loaded pair.Value into
                    // UserAgents. ReferenceEquals picks the exact instance found above, not an
                    // equal-looking entry.
                    this.SelectedUserAgent = this.UserAgents.Single(x => ReferenceEquals(x, item));
                    break;
                }
            }

            // The fallback runs only when nothing is selected. On a repeated call that finds no
            // match, the earlier selection stays.
            if (this.SelectedUserAgent == null)
            {
                this.InitializeSelectedGroupItem();
            }
        }

        #endregion

        #region Behaviors

        public override string GetTabName()
        {
            return Resources.ScanSettings_Tab_Button_UserAgents;
        }

        /// <summary>
        /// Returns the single Custom entry itself, not a copy. The caller sees whatever strings
        /// Initialize, Reset or edits through the bound entry left in it.
        /// </summary>
        public UserAgent RequestClosePreloader()
        {
            return this._userAgentsDictionary[UserAgentsGroupType.Custom][0];
        }

        /// <summary>
        /// A null group returns early, leaving UserAgents and IsCustomUserAgent as they were.
        /// </summary>
        private void InitializeUserAgents(UserAgentsGroupItemViewModel selectedGroupItem)
        {
            if (selectedGroupItem == null)
            {
                return;
            }

            // Assigning through the property rather than the field is what triggers selection of
            // the list's first entry.
            UserAgents = this._userAgentsDictionary[selectedGroupItem.Item];
            IsCustomUserAgent = selectedGroupItem.Item == UserAgentsGroupType.Custom;
        }

        /// <summary>
        /// A null list leaves SelectedUserAgent unchanged.
        /// </summary>
        private void InitializeSelectedUserAgent(List<UserAgent> userAgents)
        {
            if (userAgents == null)
            {
                return;
            }

            // First throws on an empty list. Every list built in InitializeUserAgentsDictionary
            // has at least one entry.
            this.SelectedUserAgent = userAgents.First();
        }

        /// <inheritdoc />
        public override void Reset()
        {
            // The entry is changed in place, so any reference obtained earlier from
            // RequestClosePreloader or UserAgents sees the restored defaults.
            var customUserAgent = this._userAgentsDictionary[UserAgentsGroupType.Custom][0];
            customUserAgent.HTTPRequestUserAgent = Resources.HTTPRequestUserAgents_Predefined_Default;
            customUserAgent.RobotsUserAgent = Resources.RobotsUserAgents_Predefined_Default;

            // Re-selects VelneRio even if it is already selected. That selection goes through the
            // same setter cascade as Initialize's fallback.
            InitializeSelectedGroupItem();
        }

        /// <summary>
        /// Selecting the VelneRio group cascades to its list and selects that list's only entry.
        /// </summary>
        private void InitializeSelectedGroupItem()
        {
            // Single throws if the VelneRio group is missing from Groups. The dictionary below
            // always adds it.
            this.SelectedGroupItem = this.Groups.Single(group => group.Item == UserAgentsGroupType.VelneRio);
        }

        /// <summary>
        /// Called once from the constructor. Add throws on a duplicate key, so each of the five
        /// group types appears exactly once.
        /// </summary>
        private Dictionary<UserAgentsGroupType, List<UserAgent>> InitializeUserAgentsDictionary()
        {
            var result = new Dictionary<UserAgentsGroupType, List<UserAgent>>();

            // The Custom entry starts with the same default strings as the VelneRio entry.
            // Initialize and Reset later overwrite its strings.
            result.Add(UserAgentsGroupType.Custom, new List<UserAgent>
            {
                new UserAgent(Resources.ScanSettings_UserAgents_UserAgents_TextBlock_CustomSettings, Resources.HTTPRequestUserAgents_Predefined_Default, Resources.RobotsUserAgents_Predefined_Default)
            });

            // VelneRio has one entry. It is what both Initialize's fallback and Reset end up
            // selecting.
            result.Add(UserAgentsGroupType.VelneRio, new List<UserAgent>
            {
                new UserAgent(Resources.All_TextBlock_AppName, Resources.HTTPRequestUserAgents_Predefined_Default, Resources.RobotsUserAgents_Predefined_Default)
            });

            // Each entry takes three resource strings. List order is display order, and the first
            // entry is selected whenever this group is chosen; there are eighteen entries here.
            result.Add(UserAgentsGroupType.SearchEngines, new List<UserAgent>
            {
                new UserAgent(Resources.HTTPRequestUserAgents_BotCustom, Resources.HTTPRequestUserAgents_BotCustom_HTTPRequestUserAgent, Resources.RobotsUserAgents_BotCustom_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_BingCustom, Resources.HTTPRequestUserAgents_BingCustom_HTTPRequestUserAgent, Resources.RobotsUserAgents_BingCustom_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_AdsbotGoogle, Resources.HTTPRequestUserAgents_AdsbotGoogle_HTTPRequestUserAgent, Resources.RobotsUserAgents_AdsbotGoogle_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_AdsbotGooglemobilesmartphones, Resources.HTTPRequestUserAgents_AdsbotGooglemobilesmartphones_HTTPRequestUserAgent, Resources.RobotsUserAgents_AdsbotGooglemobilesmartphones_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_AdsbotGooglemobileapps, Resources.HTTPRequestUserAgents_AdsbotGooglemobileapps_HTTPRequestUserAgent, Resources.RobotsUserAgents_AdsbotGooglemobileapps_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Adidxbot, Resources.HTTPRequestUserAgents_Adidxbot_HTTPRequestUserAgent, Resources.RobotsUserAgents_Adidxbot_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Bingbot, Resources.HTTPRequestUserAgents_Bingbot_HTTPRequestUserAgent, Resources.RobotsUserAgents_Bingbot_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Bingbot_Search_Preview, Resources.HTTPRequestUserAgents_Bingbot_Search_Preview_HTTPRequestUserAgent, Resources.RobotsUserAgents_Bingbot_Search_Preview_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Bingbot_Image, Resources.HTTPRequestUserAgents_Bingbot_Image_HTTPRequestUserAgent, Resources.RobotsUserAgents_Bingbot_Image_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Bingbot_Video, Resources.HTTPRequestUserAgents_Bingbot_Video_HTTPRequestUserAgent, Resources.RobotsUserAgents_Bingbot_Video_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Bingbot_Mobile, Resources.HTTPRequestUserAgents_Bingbot_Mobile_HTTPRequestUserAgent, Resources.RobotsUserAgents_Bingbot_Mobile_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Bingbot_iPhone, Resources.HTTPRequestUserAgents_Bingbot_iPhone_HTTPRequestUserAgent, Resources.RobotsUserAgents_Bingbot_iPhone_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Bingbot_News, Resources.HTTPRequestUserAgents_Bingbot_News_HTTPRequestUserAgent, Resources.RobotsUserAgents_Bingbot_News_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_DuckDuckBot, Resources.HTTPRequestUserAgents_DuckDuckBot_HTTPRequestUserAgent, Resources.RobotsUserAgents_DuckDuckBot_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_DuckDuckGroupBot, Resources.HTTPRequestUserAgents_DuckDuckGroupBot_HTTPRequestUserAgent, Resources.RobotsUserAgents_DuckDuckGroupBot_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Googlebot, Resources.HTTPRequestUserAgents_Googlebot_HTTPRequestUserAgent, Resources.RobotsUserAgents_Googlebot_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Googlebot_Image, Resources.HTTPRequestUserAgents_Googlebot_Image_HTTPRequestUserAgent, Resources.RobotsUserAgents_Googlebot_Image_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Googlebot_News, Resources.HTTPRequestUserAgents_Googlebot_News_HTTPRequestUserAgent, Resources.RobotsUserAgents_Googlebot_News_RobotsUserAgent),
            });

            // Six entries; the first becomes the selection when the Devices group is chosen.
            result.Add(UserAgentsGroupType.Devices, new List<UserAgent>
            {
                new UserAgent(Resources.HTTPRequestUserAgents_Mozilla_BlackBerry9700, Resources.HTTPRequestUserAgents_Mozilla_BlackBerry9700_HTTPRequestUserAgent, Resources.RobotsUserAgents_Mozilla_BlackBerry9700_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Mozilla_BlackBerry9800, Resources.HTTPRequestUserAgents_Mozilla_BlackBerry9800_HTTPRequestUserAgent, Resources.RobotsUserAgents_Mozilla_BlackBerry9800_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Mozilla_BlackBerryBoldApp, Resources.HTTPRequestUserAgents_Mozilla_BlackBerryBoldApp_HTTPRequestUserAgent, Resources.RobotsUserAgents_Mozilla_BlackBerryBoldApp_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Mozilla_BlackBerryCurveApp, Resources.HTTPRequestUserAgents_Mozilla_BlackBerryCurveApp_HTTPRequestUserAgent, Resources.RobotsUserAgents_Mozilla_BlackBerryCurveApp_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Mozilla_BlackBerryTorchApp, Resources.HTTPRequestUserAgents_Mozilla_BlackBerryTorchApp_HTTPRequestUserAgent, Resources.RobotsUserAgents_Mozilla_BlackBerryTorchApp_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Mozilla_BlackBerryEmulator, Resources.HTTPRequestUserAgents_Mozilla_BlackBerryEmulator_HTTPRequestUserAgent, Resources.RobotsUserAgents_Mozilla_BlackBerryEmulator_RobotsUserAgent),
            });

            // Nineteen entries, in display order; the first becomes the selection when the
            // Browsers group is chosen.
            result.Add(UserAgentsGroupType.Browsers, new List<UserAgent>
            {
                new UserAgent(Resources.HTTPRequestUserAgents_FirefoxMac, Resources.HTTPRequestUserAgents_FirefoxMac_HTTPRequestUserAgent, Resources.RobotsUserAgents_FirefoxMac_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Safari, Resources.HTTPRequestUserAgents_Safari_HTTPRequestUserAgent, Resources.RobotsUserAgents_Safari_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_IE11, Resources.HTTPRequestUserAgents_IE11_HTTPRequestUserAgent, Resources.RobotsUserAgents_IE11_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_IE10, Resources.HTTPRequestUserAgents_IE10_HTTPRequestUserAgent, Resources.RobotsUserAgents_IE10_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_IE9, Resources.HTTPRequestUserAgents_IE9_HTTPRequestUserAgent, Resources.RobotsUserAgents_IE9_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_IE8, Resources.HTTPRequestUserAgents_IE8_HTTPRequestUserAgent, Resources.RobotsUserAgents_IE8_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox28, Resources.HTTPRequestUserAgents_Firefox28_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox28_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox27, Resources.HTTPRequestUserAgents_Firefox27_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox27_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox26, Resources.HTTPRequestUserAgents_Firefox26_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox26_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox25, Resources.HTTPRequestUserAgents_Firefox25_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox25_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox24, Resources.HTTPRequestUserAgents_Firefox24_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox24_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox23, Resources.HTTPRequestUserAgents_Firefox23_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox23_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox22, Resources.HTTPRequestUserAgents_Firefox22_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox22_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox21, Resources.HTTPRequestUserAgents_Firefox21_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox21_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox20, Resources.HTTPRequestUserAgents_Firefox20_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox20_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox19, Resources.HTTPRequestUserAgents_Firefox19_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox19_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox18, Resources.HTTPRequestUserAgents_Firefox18_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox18_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox17, Resources.HTTPRequestUserAgents_Firefox17_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox17_RobotsUserAgent),
                new UserAgent(Resources.HTTPRequestUserAgents_Firefox16, Resources.HTTPRequestUserAgents_Firefox16_HTTPRequestUserAgent, Resources.RobotsUserAgents_Firefox16_RobotsUserAgent),
            });

            // The lists returned here are the ones later exposed through UserAgents, so edits to
            // their entries persist for the life of the tab.
            return result;
        }

        #endregion
    }
}
