/*
 * Lets a batch of items leave an observable collection with a single set of change notifications,
 * instead of one per removed item.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace System.Collections.ObjectModel
{
	/// <summary>
	/// An observable collection that removes many items with one Reset notification.
	/// </summary>
	internal sealed class ObservableRangeCollection<T> : ObservableCollection<T>
	{
		public ObservableRangeCollection()
		{
		}

		public ObservableRangeCollection(IEnumerable<T> items)
			: base(items)
		{
		}

		public void RemoveRange(IEnumerable<T> items)
		{
			// Removing through Items raises no per-item events; an absent item is skipped, and a
			// repeated item removes one more occurrence.
			foreach (T item in items)
				Items.Remove(item);

			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			// Reset is raised even when nothing was removed, so bound views rebuild from the whole
			// list.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
