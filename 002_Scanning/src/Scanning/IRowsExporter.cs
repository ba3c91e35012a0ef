/*
 * Writes ModelBase rows with the given Enum columns to a file path, using a base resource key.
 */
using System.Collections.Generic;

namespace Scanning
{
    interface IRowsExporter
    {
        void Export(string filePath, List<ModelBase> rows, List<System.Enum> columns, string baseResourceKey);
    }
}
