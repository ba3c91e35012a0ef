// Stand-in of WPF's PresentationCore for the Mono test host (WPF does not run on Linux): the type
// names the app's non-UI classes carry in their fields and signatures, so that they load; no UI.
namespace System.Windows
{
	public class RoutedEventArgs : EventArgs { }
	public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}
namespace System.Windows.Input
{
	public class MouseButtonEventArgs : RoutedEventArgs { }
}
namespace System.Windows.Media
{
	public class SolidColorBrush { }
}
namespace System.Windows.Media.Imaging
{
	public class BitmapImage { }
}
