using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VelneRio.Views.Dialogs
{
    /// <summary>
    /// Shows a tab's panel only while the bound tab value has the name given as the parameter.
    /// </summary>
    internal sealed class TabVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value?.ToString(), parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
