using System.Windows;
using System.Windows.Media;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// Every caller styles a table cell (a parameter value), so the styles are the application's
    /// Parameter...Style resources; the brushes are the colours of the sitemap issue badge. Ignoring
    /// and Unknown give none, leaving the grid's own look.
    /// </summary>
    internal sealed class SeverityStyleProvider : ISeverityStyleProvider
    {
        public SolidColorBrush GetBrush(SeverityType type)
        {
            switch (type)
            {
                case SeverityType.Error: return new SolidColorBrush(Color.FromRgb(251, 81, 68));
                case SeverityType.Warning: return new SolidColorBrush(Color.FromRgb(245, 182, 16));
                case SeverityType.Notice: return new SolidColorBrush(Color.FromRgb(59, 136, 205));
            }
            return null;
        }

        public Style GetStyle(SeverityType type)
        {
            switch (type)
            {
                case SeverityType.Error: return (Style)Application.Current.Resources["ParameterErrorStyle"];
                case SeverityType.Warning: return (Style)Application.Current.Resources["ParameterWarningStyle"];
                case SeverityType.Notice: return (Style)Application.Current.Resources["ParameterNoticeStyle"];
            }
            return null;
        }
    }
}
