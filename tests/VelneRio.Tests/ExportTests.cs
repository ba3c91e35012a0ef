using System;
using System.Collections.Generic;
using System.IO;
using Scanning;
using VelneRio.Extensions;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class ExportTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "VelneRioExport" + Guid.NewGuid().ToString("N"));

		public ExportTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// Job: export a table to CSV or Excel. The exporter the grid exporter resolves by its key
		/// opens the file, then names the first column from the resources and stops there: the file
		/// is left behind, empty, and no header or row is written.
		/// </summary>
		[Theory]
		[InlineData(ExportType.CSV, "links.csv", "CsvExporter.Export")]
		[InlineData(ExportType.XLSX, "links.xlsx", "ExcelExporter.Export")]
		public void ExportATable_StopsAtTheFirstColumnName_LeavingAnEmptyFile(Enum exportType, string fileName, string exporterMethod)
		{
			var exporter = ServiceLocator.Resolve<IRowsExporter>(exportType);
			var filePath = Path.Combine(_folder, fileName);

			JobStop.AtResource(() => exporter.Export(filePath, Rows(), Columns(), "Export_"), null, exporterMethod);

			Assert.True(File.Exists(filePath));
			Assert.Equal(string.Empty, File.ReadAllText(filePath));
		}

		/// <summary>
		/// A blank file path or resource key, or no rows or columns, is refused before any file is
		/// made; the error always names the key.
		/// </summary>
		[Theory]
		[InlineData(ExportType.CSV, "path")]
		[InlineData(ExportType.CSV, "rows")]
		[InlineData(ExportType.CSV, "columns")]
		[InlineData(ExportType.CSV, "key")]
		[InlineData(ExportType.XLSX, "path")]
		[InlineData(ExportType.XLSX, "rows")]
		[InlineData(ExportType.XLSX, "columns")]
		[InlineData(ExportType.XLSX, "key")]
		public void Export_RefusesAMissingArgument_BeforeMakingTheFile(Enum exportType, string missing)
		{
			var exporter = ServiceLocator.Resolve<IRowsExporter>(exportType);
			var filePath = Path.Combine(_folder, "table");

			var error = Assert.Throws<ArgumentNullException>(() => exporter.Export(
				missing == "path" ? " " : filePath,
				missing == "rows" ? null : Rows(),
				missing == "columns" ? null : Columns(),
				missing == "key" ? "\t" : "Export_"));

			Assert.Equal("baseResourceKey", error.ParamName);
			Assert.Empty(Directory.GetFileSystemEntries(_folder));
		}

		private static List<ModelBase> Rows()
		{
			// A cell is a ParameterValue; its constructor takes a WPF Style, which the tests do not
			// compile against, so it is made by reflection.
			var row = new LinksFooterModel();
			row.ParametersDictionary[ParameterType.URL.ToString()] = Activator.CreateInstance(typeof(ParameterValue), "https://a.test/", null, null);
			row.ParametersDictionary[ParameterType.Title.ToString()] = Activator.CreateInstance(typeof(ParameterValue), null, null, null);
			return new List<ModelBase> { row };
		}

		private static List<Enum> Columns()
		{
			return new List<Enum> { ParameterType.URL, ParameterType.Title };
		}
	}
}
