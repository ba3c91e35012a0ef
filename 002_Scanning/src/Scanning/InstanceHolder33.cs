using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Scanning
{
	internal static class InstanceHolder33
	{
		public static void Invoke(ObservableCollection<GroupDescription> groups, GroupDescription group)
		{
			groups.Add(group);
		}
	}
}
