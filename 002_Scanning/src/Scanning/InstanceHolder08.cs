using System.Windows.Controls;
using VelneRio.Components.Controls.DataGrids;

namespace Scanning
{
	internal static class InstanceHolder08
	{
		public static ItemCollection Invoke(BaseDataGrid dataGrid)
		{
			return dataGrid.Items;
		}
	}
}
