// Stand-in of WPF's PresentationFramework for the Mono test host (WPF does not run on Linux): the type
// names the app's non-UI classes carry in their fields and signatures, so that they load; no UI.
namespace System.Windows
{
	public class Application { public static Application Current => null; }
	public class Style { }
	public class Window { }
}
namespace System.Windows.Controls
{
	public class DataGrid { }
	public class DataGridTextColumn { }
}
namespace System.Windows.Data
{
	public class CollectionView { }
}
namespace System.Windows.Shell
{
	public enum TaskbarItemProgressState { None, Indeterminate, Normal, Error, Paused }
}
