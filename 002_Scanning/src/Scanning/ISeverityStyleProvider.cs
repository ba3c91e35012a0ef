/*
 * Maps a SeverityType to a WPF SolidColorBrush and to a WPF Style.
 */
using VelneRio.Models.Types;
using System.Windows;
using System.Windows.Media;

namespace Scanning
{
    interface ISeverityStyleProvider
    {
        SolidColorBrush GetBrush(SeverityType type);

        Style GetStyle(SeverityType type);
    }
}
