// Stand-in for the DataGrid core (not served by any registry): the grid control and the grid types 002 and 004 call, over WPF's own DataGrid.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Xceed.Wpf.DataGrid
{
	/// <summary>
	/// WPF's DataGrid under the names 002 and 004 call. With no view or a TableflowView it keeps WPF's
	/// own look. A MultiSurfaceViewBase view takes the template that the view's assembly gives under
	/// ComponentResourceKey(view type, "DataGridControlTemplate").
	/// </summary>
	public class DataGridControl : System.Windows.Controls.DataGrid, INotifyPropertyChanged
	{
		/// <summary>
		/// Inherited, so every element inside the grid reaches its grid. An items host is told when it
		/// enters a grid or leaves it.
		/// </summary>
		private static readonly DependencyProperty DataGridContextProperty = DependencyProperty.RegisterAttached(
			"DataGridContext", typeof(DataGridContext), typeof(DataGridControl),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnDataGridContextChanged));

		public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
			"View", typeof(Views.ViewBase), typeof(DataGridControl), new FrameworkPropertyMetadata(null, OnViewChanged));

		static DataGridControl()
		{
			// The columns are those in Columns only, and no blank row is shown for new items.
			AutoGenerateColumnsProperty.OverrideMetadata(typeof(DataGridControl), new FrameworkPropertyMetadata(false));
			CanUserAddRowsProperty.OverrideMetadata(typeof(DataGridControl), new FrameworkPropertyMetadata(false));
		}

		public DataGridControl()
		{
			SetValue(DataGridContextProperty, new DataGridContext(this));
			Columns.CollectionChanged += OnColumnsChanged;
			// Groups made by Items.GroupDescriptions show under a plain header.
			GroupStyle.Add(System.Windows.Controls.GroupStyle.Default);
			SetBinding(FrozenColumnCountProperty, new Binding("View.FixedColumnCount") { RelativeSource = RelativeSource.Self });
		}

		public Views.ViewBase View
		{
			get { return (Views.ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}

		/// <summary>
		/// Hides WPF's Columns, whose items have no FieldName. WPF's list follows this one.
		/// </summary>
		public new ObservableCollection<ColumnBase> Columns { get; } = new ObservableCollection<ColumnBase>();

		/// <summary>
		/// Kept but not drawn: WPF's DataGrid has a single header row.
		/// </summary>
		public ObservableCollection<MergedHeader> MergedHeaders { get; } = new ObservableCollection<MergedHeader>();

		/// <summary>
		/// Raised after WPF's own selection changed. It hides Selector.SelectionChanged.
		/// </summary>
		public new event DataGridSelectionChangedEventHandler SelectionChanged;

		/// <summary>
		/// Raised with "CurrentItem" when the current item changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		public static DataGridContext GetDataGridContext(DependencyObject obj)
		{
			return (DataGridContext)obj.GetValue(DataGridContextProperty);
		}

		public static void SetSelectedItemsBindingPathEvent(DataGridControl dataGridControl, DataGridSelectionChangedEventHandler handler)
		{
			dataGridControl.SelectionChanged += handler;
		}

		/// <summary>
		/// Commits the row being edited. BeginEdit and CancelEdit are WPF's own.
		/// </summary>
		public void EndEdit()
		{
			CommitEdit(DataGridEditingUnit.Row, true);
		}

		/// <summary>
		/// True from the start of an edit until its row's edit ends, committed or cancelled.
		/// </summary>
		public bool IsBeingEdited { get; private set; }

		protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
		{
			base.OnBeginningEdit(e);
			IsBeingEdited = !e.Cancel;
		}

		protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
		{
			base.OnRowEditEnding(e);
			IsBeingEdited = e.Cancel;
		}

		/// <summary>
		/// WPF's DataGrid moves through cells with the arrow and page keys. A multi-surface view has no
		/// cells, so the scroll viewer in its template takes those keys.
		/// </summary>
		protected override bool HandlesScrolling
		{
			get { return !(View is Views.MultiSurfaceViewBase) && base.HandlesScrolling; }
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			SelectionChanged?.Invoke(this, new DataGridSelectionChangedEventArgs());
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == CurrentItemProperty)
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentItem"));
		}

		/// <summary>
		/// An items host prepares a container before making it its child, so the container is given
		/// the context here.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			element.SetValue(DataGridContextProperty, GetDataGridContext(this));
		}

		private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
				base.Columns.Clear();
			foreach (ColumnBase column in e.OldItems ?? new ColumnBase[0])
				base.Columns.Remove(column);
			for (int i = 0; e.NewItems != null && i < e.NewItems.Count; i++)
				base.Columns.Insert(e.NewStartingIndex + i, (ColumnBase)e.NewItems[i]);
		}

		private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var dataGridControl = (DataGridControl)d;
			if (e.NewValue is Views.MultiSurfaceViewBase)
				dataGridControl.SetResourceReference(TemplateProperty, new ComponentResourceKey(e.NewValue.GetType(), "DataGridControlTemplate"));
			else if (e.OldValue is Views.MultiSurfaceViewBase)
				dataGridControl.ClearValue(TemplateProperty);
		}

		private static void OnDataGridContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DataGridItemsHost)?.OnParentDataGridControlChanged(((DataGridContext)e.NewValue)?.DataGridControl);
		}
	}

	/// <summary>
	/// The grid an element belongs to, as DataGridControl.GetDataGridContext gives it.
	/// </summary>
	public class DataGridContext
	{
		internal DataGridContext(DataGridControl dataGridControl)
		{
			DataGridControl = dataGridControl;
		}

		public DataGridControl DataGridControl { get; }
	}

	/// <summary>
	/// Thrown when the grid refuses a change, such as a current index with no item.
	/// </summary>
	public class DataGridException : Exception
	{
		public DataGridException(string message)
			: base(message)
		{
		}
	}

	public delegate void DataGridSelectionChangedEventHandler(object sender, DataGridSelectionChangedEventArgs e);

	public class DataGridSelectionChangedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// The grid's editing commands, which are WPF DataGrid's own.
	/// </summary>
	public static class DataGridCommands
	{
		public static readonly RoutedCommand BeginEdit = System.Windows.Controls.DataGrid.BeginEditCommand;
		public static readonly RoutedCommand CancelEdit = System.Windows.Controls.DataGrid.CancelEditCommand;
	}

	public class DataGridGroupDescription : PropertyGroupDescription
	{
		public DataGridGroupDescription(string propertyName)
			: base(propertyName)
		{
		}
	}
}
