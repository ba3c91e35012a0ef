using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;

namespace Scanning
{
	internal static class InstanceHolder09
	{
		public static ObservableCollection<GroupDescription> Invoke(ItemCollection items)
		{
			return items.GroupDescriptions;
		}
	}
}
