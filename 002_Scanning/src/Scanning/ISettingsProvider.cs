/*
 * Exposes local, roaming and scan settings objects through get-only properties.
 */
using VelneRio.Models.Settings;

namespace Scanning
{
    interface ISettingsProvider
    {
        LocalSettings Local { get; }

        RoamingSettings Roaming { get; }

        ScanSettings Scan { get; }
    }
}
