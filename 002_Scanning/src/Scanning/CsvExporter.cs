/*
 * Writes grid rows to a CSV file. The first record holds localized column titles, each looked up
 * by appending the column enum to a base resource key. Each following record holds one row's
 * values, read from that row's parameter dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using VelneRio.Extensions;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class CsvExporter : IRowsExporter
    {
        public void Export(string filePath, List<ModelBase> rows, List<Enum> columns, string baseResourceKey)
        {
            if (filePath.IsBlank() || rows == null || columns == null || baseResourceKey.IsBlank())
                throw new ArgumentNullException(nameof(baseResourceKey));

            using (var writer = new StreamWriter(filePath))
            using (var exporter = new CsvWriter(writer))
            {
                var resourceManager = Resources.ResourceManager;
                foreach (var column in columns)
                    exporter.WriteField(resourceManager.GetString(baseResourceKey + column));
                exporter.NextRecord();

                // Enum names are computed once so every row looks up its values with the same
                // keys, in the same order as the header fields.
                string[] fields = columns.Select(col => col.ToString()).ToArray();
                foreach (var row in rows)
                {
                    var objects = row.Parameters as IDictionary<string, object>;
                    // A null value is written as an empty field, so each record keeps exactly one
                    // field per column.
                    for (int i = 0; i < fields.Length; i++) exporter.WriteField(((ParameterValue)objects[fields[i]]).V ?? string.Empty);
                    exporter.NextRecord();
                }
            }
        }
    }
}
