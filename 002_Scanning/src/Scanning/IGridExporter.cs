/*
 * Exports a BaseDataGrid using a base resource key and a type name.
 */
using VelneRio.Components.Controls.DataGrids;

namespace Scanning
{
    interface IGridExporter
    {
        void Export(BaseDataGrid dataGrid, string baseResourceKey, string typeName);
    }
}
