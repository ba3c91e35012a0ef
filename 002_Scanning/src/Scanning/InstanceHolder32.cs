using System.ComponentModel;
using Xceed.Wpf.DataGrid;

namespace Scanning
{
	internal static class InstanceHolder32
	{
		public static GroupDescription Invoke(string propertyName)
		{
			return new DataGridGroupDescription(propertyName);
		}
	}
}
