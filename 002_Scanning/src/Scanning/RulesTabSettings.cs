/*
 * Reports the rules tab's key, resettable flag and localized name, the same values RulesSettings
 * gives, without holding any rule state.
 */
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs;

namespace Scanning
{
    sealed class RulesTabSettings : SettingsTab
    {
        public override object TypeKey
        {
            get { return ScanSettingType.Rules; }
        }

        public override bool IsResettable
        {
            get { return true; }
        }

        public override string GetTabName()
        {
            return Resources.ScanSettings_Tab_Button_Rules;
        }
    }
}
