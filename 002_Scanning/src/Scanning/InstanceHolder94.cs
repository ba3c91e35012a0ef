using VelneRio.Components.Controls.DataGrids;

namespace Scanning
{
	internal static class InstanceHolder94
	{
		public static void a(BaseDataGrid dataGrid, object item)
		{
			dataGrid.SelectedItem = item;
		}
	}
}
