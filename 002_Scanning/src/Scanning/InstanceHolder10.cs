using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Scanning
{
	internal static class InstanceHolder10
	{
		public static void Invoke(ObservableCollection<GroupDescription> groups)
		{
			groups.Clear();
		}
	}
}
