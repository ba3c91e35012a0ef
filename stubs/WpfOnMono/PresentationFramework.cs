// Stand-in of WPF's PresentationFramework for the Mono test host (WPF does not run on Linux): the type
// names the app's non-UI classes carry in their fields and signatures, so that they load; no UI.
namespace System.Windows
{
	public class Application { public static Application Current => null; }
	public class FrameworkElement { }
	public class Style { }
	public struct Thickness { }
	public class Window { }
}
namespace System.Windows.Controls
{
	public class ColumnDefinition { }
	public class ComboBox { }
	/// <summary>
	/// With no running application no one handles the grid's events, so its overridable steps do nothing.
	/// </summary>
	public class DataGrid : DependencyObject
	{
		protected virtual bool HandlesScrolling => false;
		protected virtual void OnBeginningEdit(DataGridBeginningEditEventArgs e) { }
		protected virtual void OnRowEditEnding(DataGridRowEditEndingEventArgs e) { }
		protected virtual void OnSelectionChanged(SelectionChangedEventArgs e) { }
		protected virtual void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e) { }
		protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item) { }
	}
	public class DataGridBeginningEditEventArgs : EventArgs { }
	public class DataGridRowEditEndingEventArgs : EventArgs { }
	public class DataGridCell { }
	public class DataGridTextColumn { protected virtual FrameworkElement GenerateElement(DataGridCell cell, object dataItem) => null; }
	public class ListBox { }
	public class PasswordBox { }
	public class SelectionChangedEventArgs : RoutedEventArgs { }
	public class TextBox { }
	public class UserControl { }
	public abstract class ValidationRule { }
	public class ValidationResult { }
}
namespace System.Windows.Data
{
	public class CollectionView { }
	public interface IValueConverter { }
}
namespace System.Windows.Documents
{
	public class FlowDocument { }
}
namespace System.Windows.Shell
{
	public enum TaskbarItemProgressState { None, Indeterminate, Normal, Error, Paused }
}
