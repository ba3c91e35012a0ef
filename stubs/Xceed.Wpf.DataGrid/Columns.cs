// Stand-in for the DataGrid core (not served by any registry): the columns and merged headers 002 builds, as WPF DataGrid text columns.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
	/// <summary>
	/// A width in pixels. It converts to the DataGridLength that a column's Width takes.
	/// </summary>
	public struct ColumnWidth
	{
		private readonly double m_pixels;

		public ColumnWidth(double pixels)
		{
			m_pixels = pixels;
		}

		public static implicit operator DataGridLength(ColumnWidth width)
		{
			return new DataGridLength(width.m_pixels);
		}
	}

	/// <summary>
	/// A WPF text column under the names 002 sets. Header, Width and MinWidth are WPF's own.
	/// </summary>
	public abstract class ColumnBase : DataGridTextColumn
	{
		private string m_fieldName;
		private object m_headerToolTip;

		/// <summary>
		/// The item property the cells show and edit.
		/// </summary>
		public string FieldName
		{
			get { return m_fieldName; }
			set
			{
				m_fieldName = value;
				Binding = new Binding(value);
			}
		}

		public object HeaderToolTip
		{
			get { return m_headerToolTip; }
			set
			{
				m_headerToolTip = value;
				HeaderStyle = new Style(typeof(DataGridColumnHeader)) { Setters = { new Setter(FrameworkElement.ToolTipProperty, value) } };
			}
		}

		public bool ReadOnly
		{
			get { return IsReadOnly; }
			set { IsReadOnly = value; }
		}

		public int VisiblePosition
		{
			get { return DisplayIndex; }
			set { DisplayIndex = value; }
		}

		/// <summary>
		/// Kept only: WPF's DataGrid has no column chooser.
		/// </summary>
		public bool ShowInColumnChooser { get; set; }
	}

	public class Column : ColumnBase
	{
	}

	/// <summary>
	/// One row of merged headers over the column headers. It is kept but not drawn.
	/// </summary>
	public class MergedHeader
	{
		public ObservableCollection<MergedColumn> MergedColumns { get; } = new ObservableCollection<MergedColumn>();
	}

	/// <summary>
	/// A header spanning its child columns.
	/// </summary>
	public class MergedColumn : ColumnBase
	{
		public ObservableCollection<ColumnBase> ChildColumns { get; } = new ObservableCollection<ColumnBase>();

		/// <summary>
		/// The same list as ChildColumns.
		/// </summary>
		public ObservableCollection<ColumnBase> Columns
		{
			get { return ChildColumns; }
		}

		public HorizontalAlignment HeaderTextAlignment { get; set; }
	}
}
