/*
 * Builds grid cells for link rows. For each enabled link parameter, a column is made with a
 * default value, a cell type and a function that turns the row's link errors into a severity
 * style. Each row's settings then get one cell per column. The columns are built once per refresh
 * and shared by every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelneRio.Models.Types;

namespace Scanning {
	internal sealed class LinkDefaultsService : ILinkDefaultValueProvider {

		public object GetDefaultValue(LinkParameterType linkParameterType) {
			// The boxed 0 is the value Position cells show when a row has no data for it.
			return linkParameterType == LinkParameterType.Position ? (object) 0 : null;
		}

		public LinkDefaultsService() {
		}
	}

	internal sealed class LinkRowPresenter : ILinkRowsUpdater {

		private readonly ILinkDefaultValueProvider _defaultsService;
		private readonly ISeverityStyleProvider _colorService;

		public LinkRowPresenter(ILinkDefaultValueProvider defaultsService, ISeverityStyleProvider colorService) {
			_defaultsService = defaultsService;
			_colorService = colorService;
		}

		/// <summary>
		/// A null or empty item list returns without touching any row. Otherwise one column is made
		/// per enabled parameter, in the set's enumeration order.
		/// </summary>
		public void RefreshRows(List<ItemModel> items, HashSet<LinkParameterType> linkParameters) {
			if(items == null || items.Any() == false) {
				return;
			}

			var columns = this.CreateColumns(linkParameters);

			foreach(var gridRow in items) {
				this.FillRow(gridRow, columns);
			}
		}

		private ParameterColumn[] CreateColumns(HashSet<LinkParameterType> linkParameters) {
			return linkParameters
				.Select(enabledParam => this.CreateColumn(enabledParam))
				.ToArray();
		}

		/// <summary>
		/// An empty error set yields no style without calling the column's function. Otherwise the
		/// function decides: for example, errors {ImgWithoutAlt} on the Alt column give the Warning
		/// style.
		/// </summary>
		private Style GetErrorStyle(HashSet<LinkErrorType> linkErrors, Func<HashSet<LinkErrorType>, Style> errorFunc) {
			if(linkErrors.Any() == false) {
				return null;
			}

			return errorFunc(linkErrors);
		}

		private ParameterColumn CreateColumn(LinkParameterType columnType) {
			// The enum member name is both the column text and the key its cell is stored under in
			// the row parameters.
			var columnName = columnType.ToString();
			string parameterName = null;
			// Columns not matched in the switch below keep this function, so their cells never get
			// an error style.
			Func<HashSet<LinkErrorType>, Style> errorFunc = e => null;

			CellType cellType = CellType.String;

			// Only Position gets a long cell and a parameter name; every other column passes a
			// null name.
			if(columnType == LinkParameterType.Position) {
				cellType = CellType.Long;
				parameterName = StringTable.a(64261);
			}

			switch(columnType) {
				case LinkParameterType.OriginURL:
					errorFunc = this.GetOriginUrlStyle;
					break;
				case LinkParameterType.Alt:
					errorFunc = this.GetAltStyle;
					break;
				case LinkParameterType.Rel:
					errorFunc = this.GetRelStyle;
					break;
			}

			return new ParameterColumn(
				columnName,
				columnType,
				this._defaultsService.GetDefaultValue(columnType),
				parameterName,
				cellType,
				errorFunc);
		}

		/// <summary>
		/// Each of these three checks a single error type. OriginURL with BadUriFormat gets Error,
		/// Alt with ImgWithoutAlt gets Warning, and Rel with RelNotFollow gets Notice.
		/// </summary>
		private Style GetOriginUrlStyle(HashSet<LinkErrorType> linkErrors) {
			return linkErrors.Contains(LinkErrorType.BadUriFormat)
				? this._colorService.GetStyle(SeverityType.Error)
				: null;
		}

		private Style GetAltStyle(HashSet<LinkErrorType> linkErrors) {
			return linkErrors.Contains(LinkErrorType.ImgWithoutAlt)
				? this._colorService.GetStyle(SeverityType.Warning)
				: null;
		}

		private Style GetRelStyle(HashSet<LinkErrorType> linkErrors) {
			return linkErrors.Contains(LinkErrorType.RelNotFollow)
				? this._colorService.GetStyle(SeverityType.Notice)
				: null;
		}

		private void FillRow(ItemModel row, ParameterColumn[] columns) {
			// A row without settings gets a new RowData, which is stored back on the row once
			// every cell is added.
			var rowSettings = row.Settings ?? new RowData();
			var parameters = rowSettings.Parameters as IDictionary<string, object>;

			for(int i = 0; i < columns.Length; i++) {
				var column = columns[i];

				object cellValue = null;
				// A parameter missing from the row's data falls back to the column's default, so
				// Position shows 0 and other columns show null.
				bool res = row.Data.TryGetValue(column.LinkParameterType, out cellValue);
				if(res == false) {
					cellValue = column.DefaultValue;
				}
				parameters.Add(column.Name, column.CreateCell(cellValue, this.GetErrorStyle(row.Errors, column.ErrorStyleFunc)));
			}

			row.Settings = rowSettings;
		}

		/// <summary>
		/// Adds to the base column the parameter type used to look up row data and the function
		/// that picks the cell's error style.
		/// </summary>
		private class ParameterColumn : ColumnBase2 {

			public LinkParameterType LinkParameterType { get; private set; }
			public Func<HashSet<LinkErrorType>, Style> ErrorStyleFunc { get; private set; }

			public ParameterColumn(string text, LinkParameterType linkParameterType, object dataValue, string parameterName, CellType cellType, Func<HashSet<LinkErrorType>, Style> getStyle)
				: base(text, dataValue, parameterName, cellType) {

				this.LinkParameterType = linkParameterType;
				this.ErrorStyleFunc = getStyle;

			}
		}

	}
}
