using VelneRio.Components.Controls.DataGrids;

namespace Scanning
{
	internal static class InstanceHolder95
	{
		public static bool a(BaseDataGrid dataGrid)
		{
			return dataGrid.IsBeingEdited;
		}
	}
}
