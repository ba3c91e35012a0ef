// Stand-in for the DataGrid core (not served by any registry): the base of an items host and its container generator, over WPF's ItemContainerGenerator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Xceed.Wpf.DataGrid.Views;

namespace Xceed.Wpf.DataGrid
{
	/// <summary>
	/// A container generator with what an items host needs besides: the item count, recycling and
	/// the grid's current item.
	/// </summary>
	public interface ICustomItemContainerGenerator : IItemContainerGenerator
	{
		int ItemCount { get; }

		/// <summary>
		/// When true, Remove keeps the containers and GenerateNext hands them out again.
		/// </summary>
		bool IsRecyclingEnabled { get; set; }

		/// <summary>
		/// The index of the item the container shows, or -1.
		/// </summary>
		int GetRealizedIndexForContainer(DependencyObject container);

		/// <summary>
		/// Makes the item at this index the grid's current item. Throws DataGridException when there is none.
		/// </summary>
		void SetCurrentIndex(int newCurrentIndex);

		/// <summary>
		/// The index of the grid's current item, or -1.
		/// </summary>
		int GetCurrentIndex();

		void RestoreFocus(DependencyObject container);
	}

	/// <summary>
	/// An element in a grid's template that lays out the grid's item containers itself. When it
	/// enters a grid it gets the grid's generator and takes the view's [ViewProperty] values; it then
	/// hears of item changes through OnItemsAdded, OnItemsRemoved, OnItemsReset and OnContainersRemoved.
	/// </summary>
	public abstract class DataGridItemsHost : FrameworkElement
	{
		private IList<UIElement> m_children;

		protected DataGridControl ParentDataGridControl { get; private set; }

		protected ICustomItemContainerGenerator CustomItemContainerGenerator { get; private set; }

		/// <summary>
		/// The containers the host shows, made by CreateChildCollection on first use.
		/// </summary>
		protected internal IList<UIElement> Children
		{
			get { return m_children ?? (m_children = CreateChildCollection()); }
		}

		protected virtual IList<UIElement> CreateChildCollection()
		{
			return new List<UIElement>();
		}

		/// <summary>
		/// The children are the host's logical children, which the subclass adds with AddLogicalChild.
		/// </summary>
		protected override IEnumerator LogicalChildren
		{
			get { return Children.GetEnumerator(); }
		}

		protected abstract void OnItemsAdded();

		protected abstract void OnItemsRemoved(IList<DependencyObject> affectedContainers);

		protected abstract void OnItemsReset();

		/// <summary>
		/// Called after the items changed with the children whose items no longer have them.
		/// </summary>
		protected abstract void OnContainersRemoved(IList<DependencyObject> removedContainers);

		protected virtual void BringIntoViewCore(int index)
		{
		}

		/// <summary>
		/// Called by the grid when this host enters it, or with null when it leaves.
		/// </summary>
		internal void OnParentDataGridControlChanged(DataGridControl dataGridControl)
		{
			if (ParentDataGridControl != null)
				ParentDataGridControl.ItemContainerGenerator.ItemsChanged -= OnGeneratorItemsChanged;
			ParentDataGridControl = dataGridControl;
			CustomItemContainerGenerator = dataGridControl == null ? null : new GridItemContainerGenerator(dataGridControl);
			if (dataGridControl == null)
				return;

			// This host makes its own containers, so the rows realized for an earlier template go.
			CustomItemContainerGenerator.RemoveAll();
			dataGridControl.ItemContainerGenerator.ItemsChanged += OnGeneratorItemsChanged;

			// Each view property is the same DependencyProperty on the view and on the host (AddOwner),
			// so it is bound from the grid's view onto this host.
			var fields = dataGridControl.View?.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy) ?? new FieldInfo[0];
			foreach (var field in fields.Where(f => f.IsDefined(typeof(ViewPropertyAttribute), false)))
			{
				var property = (DependencyProperty)field.GetValue(null);
				SetBinding(property, new Binding { Source = dataGridControl, Path = new PropertyPath("(0).(1)", DataGridControl.ViewProperty, property) });
			}
		}

		private void OnGeneratorItemsChanged(object sender, ItemsChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				OnItemsAdded();
				return;
			}

			// The generator no longer knows the containers of removed items (nor recycled ones, which
			// the host takes back when the generator hands them out again).
			var removed = Children.Where(child => CustomItemContainerGenerator.GetRealizedIndexForContainer(child) < 0).ToList<DependencyObject>();
			if (e.Action == NotifyCollectionChangedAction.Reset)
				OnItemsReset();
			else
				OnItemsRemoved(removed);
			if (removed.Count > 0)
				OnContainersRemoved(removed);
		}
	}

	/// <summary>
	/// The grid's own ItemContainerGenerator, with one change: a container it hands back from its
	/// recycle queue counts as newly realized, because it must be prepared for its new item.
	/// </summary>
	internal sealed class GridItemContainerGenerator : ICustomItemContainerGenerator
	{
		private readonly DataGridControl m_dataGridControl;
		private readonly ItemContainerGenerator m_generator;
		private int m_nextIndex;
		private int m_step;

		public GridItemContainerGenerator(DataGridControl dataGridControl)
		{
			m_dataGridControl = dataGridControl;
			m_generator = dataGridControl.ItemContainerGenerator;
		}

		private IItemContainerGenerator Generator
		{
			get { return m_generator; }
		}

		public int ItemCount
		{
			get { return m_dataGridControl.Items.Count; }
		}

		public bool IsRecyclingEnabled { get; set; }

		public int GetRealizedIndexForContainer(DependencyObject container)
		{
			return m_generator.IndexFromContainer(container);
		}

		public void SetCurrentIndex(int newCurrentIndex)
		{
			if (newCurrentIndex < 0 || newCurrentIndex >= ItemCount)
				throw new DataGridException("There is no item at index " + newCurrentIndex + ".");
			m_dataGridControl.CurrentItem = m_dataGridControl.Items[newCurrentIndex];
		}

		public int GetCurrentIndex()
		{
			return m_dataGridControl.Items.IndexOf(m_dataGridControl.CurrentItem);
		}

		/// <summary>
		/// Focuses the container when the keyboard focus was in the grid already.
		/// </summary>
		public void RestoreFocus(DependencyObject container)
		{
			if (m_dataGridControl.IsKeyboardFocusWithin)
				(container as UIElement)?.Focus();
		}

		public IDisposable StartAt(GeneratorPosition position, GeneratorDirection direction)
		{
			return StartAt(position, direction, false);
		}

		public IDisposable StartAt(GeneratorPosition position, GeneratorDirection direction, bool allowStartAtRealizedItem)
		{
			// The index of the first item GenerateNext gives: a realized item at the position is
			// skipped unless allowed, as WPF's generator does.
			m_step = direction == GeneratorDirection.Forward ? 1 : -1;
			m_nextIndex = IndexFromGeneratorPosition(position) + (position.Offset == 0 && !allowStartAtRealizedItem ? m_step : 0);
			return Generator.StartAt(position, direction, allowStartAtRealizedItem);
		}

		public DependencyObject GenerateNext()
		{
			return GenerateNext(out _);
		}

		public DependencyObject GenerateNext(out bool isNewlyRealized)
		{
			bool hadContainer = m_generator.ContainerFromIndex(m_nextIndex) != null;
			m_nextIndex += m_step;
			var container = Generator.GenerateNext(out isNewlyRealized);
			isNewlyRealized = container != null && !hadContainer;
			return container;
		}

		public void PrepareItemContainer(DependencyObject container)
		{
			Generator.PrepareItemContainer(container);
		}

		public void Remove(GeneratorPosition position, int count)
		{
			if (IsRecyclingEnabled)
				((IRecyclingItemContainerGenerator)m_generator).Recycle(position, count);
			else
				Generator.Remove(position, count);
		}

		public void RemoveAll()
		{
			Generator.RemoveAll();
		}

		public GeneratorPosition GeneratorPositionFromIndex(int itemIndex)
		{
			return Generator.GeneratorPositionFromIndex(itemIndex);
		}

		public int IndexFromGeneratorPosition(GeneratorPosition position)
		{
			return Generator.IndexFromGeneratorPosition(position);
		}

		public ItemContainerGenerator GetItemContainerGeneratorForPanel(Panel panel)
		{
			return Generator.GetItemContainerGeneratorForPanel(panel);
		}
	}
}
