/*
 * Holds a count badge's number, a flag for showing it and its background brush, each as a property
 * that raises change notification through the inherited SetProperty.
 */
#region Using Directives

using System.Windows.Media;

#endregion

namespace Scanning
{
    internal sealed class CountBadge : ObservableViewModel
    {
        private int _count;
        private bool _showCount;
        private SolidColorBrush _background;

        /// <summary>
        /// The name string passed to SetProperty must match the property's name. Renaming a
        /// property without updating the string breaks bindings that listen for that name.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set
            {
                SetProperty(ref _count, value, "Count", null);
            }
        }

        public bool ShowCount
        {
            get { return _showCount; }
            set
            {
                SetProperty(ref _showCount, value, "ShowCount", null);
            }
        }
        public SolidColorBrush Background
        {
            get { return _background; }
            set
            {
                SetProperty(ref _background, value, "Background", null);
            }
        }
    }
}
