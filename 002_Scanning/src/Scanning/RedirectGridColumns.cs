/*
 * Rebuilds a redirect grid's columns from a set of parameters, adding one text column per
 * parameter in enum order with a width chosen per parameter. There are no merged headers here, so
 * the constructor only prepares the two width groups that AddColumn checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Components.Controls.DataGridColumns;
using VelneRio.Core;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Types;

namespace Scanning
{
	/// <summary>
	/// Инициализатор <see cref="BaseDataGrid"/> для <see cref="RedirectParameterType"/>.
	/// </summary>
	internal sealed class RedirectGridColumns : ColumnFactoryBase, IRedirectColumnInitializer
	{
		private readonly RedirectParameterType[] _mainWidth;
		private readonly RedirectParameterType[] _statusWidth;

		/// <summary>
		/// Инициализатор <see cref="BaseDataGrid"/> для <see cref="RedirectParameterType"/>.
		/// </summary>
		public RedirectGridColumns()
		{
			_mainWidth = new[]
			{
				RedirectParameterType.SourceURL,
				RedirectParameterType.DestinationURL
			};

			_statusWidth = new[]
			{
				RedirectParameterType.SourceStatusCode,
				RedirectParameterType.DestinationStatusCode
			};
		}

		/// <summary>
		/// Инициализация <see cref="BaseDataGrid"/>.
		/// </summary>
		/// <param name="dataGrid">Таблица.</param>
		/// <param name="getColumnType">Метод, позволяющий получить тип столбца.</param>
		/// <param name="parameters">Список типов столбцов для добавления в начале.</param>
		public void InitColumns(BaseDataGrid dataGrid, Func<RedirectParameterType, ColumnType> getColumnType, HashSet<RedirectParameterType> parameters)
		{
			// Removes existing columns so a second call replaces them rather than appending; an
			// empty set leaves the grid with no columns.
			dataGrid.Columns.Clear();

			// A HashSet has no defined order, so sorting by enum value gives a stable column order
			// that follows the enum's member values.
			foreach (var parameter in parameters.OrderBy(x => x))
				AddColumn(parameter, dataGrid, getColumnType);
		}

		private void AddColumn(RedirectParameterType parameter, BaseDataGrid dataGrid, Func<RedirectParameterType, ColumnType> getColumnType)
		{
			var column = CreateTextColumn(parameter, getColumnType(parameter));
			var fieldName = string.Concat(Constants.DataGridFieldPrefix, parameter);
			SetColumnHeader(fieldName, column);
			double width;

			// The first match wins: Position gets 60, the source and destination URLs 250, the two
			// status codes 175, OriginTo 375, and every other parameter 130.
			if (parameter == RedirectParameterType.Position)
				width = 60;
			else if (_mainWidth.Contains(parameter))
				width = 250;
			else if (_statusWidth.Contains(parameter))
				width = 175;
			else
			{
				if (parameter == RedirectParameterType.OriginTo)
					width = 375;
				else
					width = 130;
			}

			column.Width = width;
			// No duplicate check is needed, because the parameters come from a set.
			dataGrid.Columns.Add(column);
		}
	}
}
