using VelneRio.Models.Settings;

namespace Scanning
{
    /// <summary>
    /// Hands out the application's settings: the scan settings are the roaming ones in force.
    /// </summary>
    internal sealed class SettingsProvider : ISettingsProvider
    {
        public LocalSettings Local => LocalSettings.Get;

        public RoamingSettings Roaming => RoamingSettings.Get;

        public ScanSettings Scan => RoamingSettings.Get.Scan;
    }
}
