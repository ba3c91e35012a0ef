/*
 * Writes grid rows to an Excel workbook with EPPlus, using a single worksheet. Row 1 holds bold,
 * localized column titles, and each model gets one data row below. Header text comes from the base
 * resource key plus the column enum's name. Cell values come from each row's parameter dictionary,
 * keyed by that same name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelneRio.Extensions;
using VelneRio.Properties;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Scanning
{
    internal sealed class ExcelExporter : IRowsExporter
    {
        public void Export(string filePath, List<ModelBase> rows, List<Enum> columns, string baseResourceKey)
        {
            if (filePath.IsBlank() || rows == null || columns == null || baseResourceKey.IsBlank())
                throw new ArgumentNullException(nameof(baseResourceKey));

            using (var fileStream = File.Create(filePath))
            using (var excelPackage = new ExcelPackage(fileStream))
            using (var excelWorkSheet = excelPackage.Workbook.Worksheets.Add("VelneRio"))
            {
                // Freezes the panes above row 2 and left of column 2, so the header row and first
                // column stay visible while scrolling.
                excelWorkSheet.View.FreezePanes(2, 2);
                var style = excelWorkSheet.Cells.Style;
                style.Font.Size = 11f;
                style.Font.Name = "FontName";
                style.HorizontalAlignment = ExcelHorizontalAlignment.Left;

                var startColumn = 1;
                // Headers occupy row startRow - 1, which is row 1. Data starts at row 2, and sheet
                // columns are 1-based.
                var startRow = 2;
                var resourceManager = Resources.ResourceManager;
                for (int i = 0; i < columns.Count; i++)
                {
                    var column = columns[i];
                    var headerCell = excelWorkSheet.Cells[startRow - 1, i + startColumn];
                    headerCell.Style.Font.Bold = true;
                    headerCell.Value = resourceManager.GetString(baseResourceKey + column);

                    // Url and any column whose name contains "position" get a fixed width of 60.
                    // Other columns are auto-fitted between widths 10 and 20.
                    if (column.ToString() == "Url" || column.ToString().ContainsIgnoreCase("position"))
                        excelWorkSheet.Column(i + 1).AutoFit(60, 60);
                    else excelWorkSheet.Column(i + 1).AutoFit(10, 20);
                }

                var dynamicRows = rows.ToArray();
                string[] fields = columns.Select(x => x.ToString()).ToArray();

                for (int i = 0; i < dynamicRows.Length; i++)
                {
                    var cellParameters = dynamicRows[i].Parameters as IDictionary<string, object>;
                    for (int j = 0; j < fields.Length; j++)
                    {
                        var cell = excelWorkSheet.Cells[i + startRow, j + startColumn];
                        // List item i goes to sheet row i + 2, so the first model lands in row 2.
                        // A null value becomes an empty cell.
                        cell.Value = ((ParameterValue)cellParameters[fields[j]]).V ?? string.Empty;
                    }
                }

                // Nothing reaches the file stream until Save is called, before the usings dispose
                // the package and stream.
                excelPackage.Save();
            }
        }
    }
}
