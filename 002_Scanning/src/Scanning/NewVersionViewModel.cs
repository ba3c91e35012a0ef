/*
 * Backs a dialog that announces version 2.1.1.2. WorkTask and RequestClosePreloader both return
 * UpgradeHelper.IsGreater applied to the stored last-shown version and Version. Closing the dialog
 * and opening the learn-more link both first record Version as shown and save local settings.
 */
using System;
using System.Windows.Input;
using VelneRio.Commands;
using VelneRio.Models.Settings;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class NewVersionViewModel : DialogViewModel
    {
        private readonly ISettingsProvider _settings;

        public NewVersionViewModel(ISettingsProvider settings)
        {
            _settings = settings;
            CloseNewVersionCommand = new RelayCommand(Close);
            LearnMoreCommand = new RelayCommand(OpenLearnMore);
        }

        public ICommand CloseNewVersionCommand { get; private set; }
        public ICommand LearnMoreCommand { get; private set; }
        public bool WorkTask => UpgradeHelper.IsGreater(_settings.Local.LastShownVersion, Version);
        /// <summary>
        /// A new Version object is built on each read. It is the value Save stores and the value
        /// both checks compare against.
        /// </summary>
        public Version Version => new Version(2, 1, 1, 2);

        public bool RequestClosePreloader()
        {
            return UpgradeHelper.IsGreater(_settings.Local.LastShownVersion, Version);
        }

        private void OpenLearnMore(object p)
        {
            Save();
            GoUrl(Resources.URL_NewVersion_LearnMore);
        }

        private void Save()
        {
            // The value is assigned before LocalSettings.Save runs, so the record persists
            // whichever command the user picks.
            _settings.Local.LastShownVersion = Version;
            LocalSettings.Save();
        }

        private void Close(object p)
        {
            Save();
            DialogResult = false;
        }
    }
}
