/*
 * Builds the column layout for a grid of PageRank results. A fixed table of header groups, each
 * listing parameter columns, is filtered down to the requested parameters. Each group that remains
 * becomes text columns under one shared row of merged headers. InitDataGrid must run before
 * AddColumn, because it stores the grid and the Iterations merged column that AddColumn appends
 * per-iteration columns to. GetColumn picks the width for every column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Components.Controls.DataGridColumns;
using VelneRio.Core;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;

namespace Scanning
{
	/// <summary>
	/// Инициализатор <see cref="BaseDataGrid"/> для <see cref="PageRankParameterType"/>.
	/// </summary>
	internal sealed class PageRankGridColumns : ColumnFactoryBase, IPageRankColumnInitializer
	{
		/// <summary>
		/// Width shared by the PR0 column and every iteration column added later, so that all
		/// iteration columns line up at 75.
		/// </summary>
		private const Double _iterationWidth = 75;
		private readonly PageRankParameterType[] _mainWidth;
		private readonly PageRankParameterType[] _middleWidth;
		/// <summary>
		/// Set by InitDataGrid; AddColumn reads it directly, so AddColumn depends on InitDataGrid
		/// having been called on the grid first.
		/// </summary>
		private BaseDataGrid _dataGrid;
		/// <summary>
		/// Assigned only when the Iterations group survives filtering, which happens only if PR0 is
		/// among the requested parameters.
		/// </summary>
		private MergedColumn _iterationsMergedColumn;

		/// <summary>
		/// Инициализация <see cref="BaseDataGrid"/>.
		/// </summary>
		/// <param name="dataGrid">Таблица.</param>
		/// <param name="getColumnType">Метод, позволяющий получить тип столбца.</param>
		/// <param name="parameters">Список типов столбцов для добавления в начале.</param>
		public void InitDataGrid(BaseDataGrid dataGrid, Func<PageRankParameterType, ColumnType> getColumnType, HashSet<PageRankParameterType> parameters)
		{
			_dataGrid = dataGrid;
			var pageRankHeaders = GetPageRankHeaders();
		
			// Clearing grouping, sorting, merged headers and columns lets the method run again on
			// the same grid without duplicating anything.
			_dataGrid.Items.GroupDescriptions.Clear();
			_dataGrid.Items.SortDescriptions.Clear();
			_dataGrid.MergedHeaders.Clear();
			_dataGrid.Columns.Clear();

			foreach (var pageRankHeader in pageRankHeaders)
			{
				// ToList snapshots the items to drop, because removing from a list while
				// enumerating it directly would throw. For example, with parameters {Position,
				// PR0} the Page group keeps only Position and the Relations group becomes empty.
				foreach (var parameter in pageRankHeader.Value.Where(x => !parameters.Contains(x)).ToList())
					pageRankHeader.Value.Remove(parameter);
			}

			var mergedHeader = new MergedHeader();
			_dataGrid.MergedHeaders.Add(mergedHeader);

			foreach (var pageRankHeader in pageRankHeaders)
			{
				// A group emptied by the filter gets neither columns nor a merged header cell.
				if (pageRankHeader.Value.Count == 0)
					continue;

				// Columns keep the order of their group's list in GetPageRankHeaders, so Position
				// comes before Link.
				var parameterTextBaseDataGridColumns = pageRankHeader.Value.Select(x => GetColumn(x, getColumnType)).ToList();

				foreach (var column in parameterTextBaseDataGridColumns)
					_dataGrid.Columns.Add(column);

				var mergedColumn = CreateMergedColumn((PageRankHeaderType) pageRankHeader.Key, parameterTextBaseDataGridColumns, string.Empty);

				mergedHeader.MergedColumns.Add(mergedColumn);

				if (pageRankHeader.Key == PageRankHeaderType.Iterations)
					_iterationsMergedColumn = mergedColumn;
			}

			// Pinning applies only to a TableflowView; with any other view this step is skipped.
			var tableflowView = dataGrid.View as TableflowView;

			// Pins the first grid column so it stays visible while the user scrolls horizontally.
			if (tableflowView != null)
				tableflowView.FixedColumnCount = 1;
		}

		/// <summary>
		/// Добавление столбца.
		/// </summary>
		/// <param name="getColumnType">Метод, позволяющий получить тип столбца.</param>
		/// <param name="parameter">Колонка.</param>
		public void AddColumn(Func<PageRankParameterType, ColumnType> getColumnType, PageRankParameterType parameter)
		{
			// Accepts only iteration parameters and relies on PR1 through PR50 lying in one
			// contiguous range of the enum. Anything else throws the exception that
			// AssertionHelper.Failed builds.
			if (parameter < PageRankParameterType.PR1 || parameter > PageRankParameterType.PR50)
				throw AssertionHelper.Failed(parameter.ToString());

			var column = GetColumn(parameter, getColumnType);
			// Overrides the width chosen by GetColumn with the iteration width.
			column.Width = _iterationWidth;

			// A column with the same field name already present makes the call a no-op, so
			// repeating it for one iteration is harmless.
			if (_dataGrid.Columns.Any(columnBase => columnBase.FieldName == column.FieldName))
				return;

			_dataGrid.Columns.Add(column);
			// Adding the column to the merged column places it under the Iterations header.
			_iterationsMergedColumn.ChildColumns.Add(column);
		}

		private BaseDataGridTextColumn GetColumn(PageRankParameterType pageRankParameterType, Func<PageRankParameterType, ColumnType> getColumnType)
		{
			var column = CreateTextColumn(pageRankParameterType, getColumnType(pageRankParameterType));

			// The field name is the shared prefix followed by the enum member name, for example
			// the prefix plus "Link".
			var fieldName = string.Concat(Constants.DataGridFieldPrefix, pageRankParameterType);
			SetColumnHeader(fieldName, column);
			double width;

			// Checks run in order and the first match wins: Position gets 60, then membership in
			// the two arrays gives 275 or 175, StatusCode gets 300, PR0 gets 75, and anything
			// else, such as PR1 before AddColumn resizes it, gets 130.
			if (pageRankParameterType == PageRankParameterType.Position)
				width = 60;
			else if (_mainWidth.Contains(pageRankParameterType))
				width = 275;
			else if (_middleWidth.Contains(pageRankParameterType))
				width = 175;
			else if (pageRankParameterType == PageRankParameterType.StatusCode)
				width = 300;
			else
			{
				if (pageRankParameterType == PageRankParameterType.PR0)
					width = _iterationWidth;
				else
					width = 130;
			}

			column.Width = width;
			column.ReadOnly = true;

			return column;
		}

		private Dictionary<PageRankHeaderType, List<PageRankParameterType>> GetPageRankHeaders()
		{
			// Only parameters listed here can reach the grid through InitDataGrid; PR1 to PR50 are
			// added only through AddColumn.
			var pageRankHeaders = new Dictionary<PageRankHeaderType, List<PageRankParameterType>>();

			pageRankHeaders.Add(PageRankHeaderType.Page, new List<PageRankParameterType>
			{
				PageRankParameterType.Position,
				PageRankParameterType.Link,
			});

			pageRankHeaders.Add(PageRankHeaderType.Iterations, new List<PageRankParameterType>
			{
				PageRankParameterType.PR0,
			});

			pageRankHeaders.Add(PageRankHeaderType.Relations, new List<PageRankParameterType>
			{
				PageRankParameterType.OutgoingLinks,
				PageRankParameterType.IncomingLinks,
			});

			pageRankHeaders.Add(PageRankHeaderType.AlgorithmicAnalysis, new List<PageRankParameterType>
			{
				PageRankParameterType.LinkStatus,
				PageRankParameterType.TargetLink,
			});

			pageRankHeaders.Add(PageRankHeaderType.General, new List<PageRankParameterType>
			{
				PageRankParameterType.StatusCode,
				PageRankParameterType.ContentType
			});

			pageRankHeaders.Add(PageRankHeaderType.Indexation, new List<PageRankParameterType>
			{
				PageRankParameterType.RobotsTxt,
				PageRankParameterType.TargetRedirect,
				PageRankParameterType.CanonicalURL,
				PageRankParameterType.Refresh,
				PageRankParameterType.XRobotsTag,
				PageRankParameterType.MetaRobots,
			});

			return pageRankHeaders;
		}
	}
}
