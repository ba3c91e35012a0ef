using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Scanning;
using VelneRio.Models.Common;
using VelneRio.Models.Filters;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using VelneRio.ViewModels.Windows;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class FilterTests
	{
		public static IEnumerable<object[]> TableFilters()
		{
			yield return new object[] { "Scanning.LinkFilter2", (Action)(() => ServiceLocator.Resolve<ILinkFilter>()) };
			yield return new object[] { "Scanning.HeaderFilter", (Action)(() => ServiceLocator.Resolve<IHeaderFilter>()) };
			yield return new object[] { "Scanning.RedirectFilter", (Action)(() => ServiceLocator.Resolve<IRedirectFilter>()) };
			yield return new object[] { "Scanning.IssueFilter", (Action)(() => ServiceLocator.Resolve<IIssueFilter>()) };
			yield return new object[] { "Scanning.CanonicalChainFilter", (Action)(() => ServiceLocator.Resolve<ICanonicalChainFilter>()) };
			yield return new object[] { "Scanning.SitemapFilter", (Action)(() => ServiceLocator.Resolve<ISitemapFilter>()) };
			// The main results' filter dialog builds its editors with the same base.
			yield return new object[] { "Scanning.FilterListViewModel -> Scanning.ErrorParameterFilterEditor", (Action)(() => ServiceLocator.Resolve<FilterListViewModel>()) };
		}

		/// <summary>
		/// Job: filter a detail, summary or sitemap table. Each table filter names its Include and
		/// Exclude conditions from resources when it is made, so none can be made.
		/// </summary>
		[Theory]
		[MemberData(nameof(TableFilters))]
		public void FilterATable_EveryTableFilterStopsAtItsConditionNames(string activationPath, Action resolve)
		{
			JobStop.AtResource(resolve, "activating " + activationPath, "ConditionFilterBase");
		}

		/// <summary>
		/// The alert a filter or a project raises reaches its text the way every alert does: the
		/// notice reads the resource property named after it.
		/// </summary>
		[Fact]
		public void EveryAlert_HasItsText()
		{
			Assert.All(Enum.GetValues(typeof(VelneRio.ViewHelper.Alert)).Cast<object>(),
				alert => Assert.NotNull(typeof(VelneRio.Properties.Resources).GetProperty("Alert_TextBlock_" + alert)));
		}

		/// <summary>
		/// Job: filter the main results (the issues and overview panels' path). The filter selects the
		/// items; handing the rows to the Filters tab goes through WPF's dispatcher, which drops them
		/// with no application running (under Mono the grids' method that calls it cannot even be
		/// compiled: its WindowsBase has no Dispatcher.Invoke(Action)). Either way no rows reach the
		/// grids.
		/// </summary>
		[Fact]
		public void FilterTheMainResults_SelectsTheItems_StopsHandingThemToTheGrids()
		{
			// A container of its own: the filter, the grids and the scan model are single instances.
			using (var container = CompositionRoot.Build().Build())
			{
				var fast = Item("https://a.test/shoes", "Shoes", 120);
				var slow = Item("https://a.test/hats", "Hats", 900);
				var model = new ScanModel();
				model.AddItem(fast);
				model.AddItem(slow);
				container.Resolve<IScanModelHolder>().SetScanModel(model);
				var filter = container.Resolve<IFilterService>();
				var grids = container.Resolve<ScanDataGridsMainViewModel>();

				Record.Exception(() => filter.Filter(new FiltersStateModel(new List<FilterModel> { Condition(ParameterType.ResponseTime, ComparableCompareType.Less, 500) }, FilterLogicType.And)));

				Assert.True(filter.IsFiltered);
				Assert.Equal(new[] { fast }, filter.GetFiltered(model.Items));
				Assert.Null(grids.FilterResults);
			}
		}

		/// <summary>
		/// One condition of the main filter against one item: text compares, numbers, length, errors,
		/// all, link group, and Exclude.
		/// </summary>
		[Theory]
		[InlineData(ConditionType.Include, ParameterType.Title, StringCompareType.Contains, null, "SHOES", true)] // any case
		[InlineData(ConditionType.Include, ParameterType.Title, StringCompareType.Equal, null, "red shoes", false)] // exact case
		[InlineData(ConditionType.Include, ParameterType.Title, StringCompareType.Equal, null, "Red Shoes", true)]
		[InlineData(ConditionType.Include, ParameterType.URL, StringCompareType.Starts, null, "HTTPS://A.test/", true)]
		[InlineData(ConditionType.Include, ParameterType.URL, StringCompareType.Starts, null, "", false)] // an empty filter starts nothing
		[InlineData(ConditionType.Include, ParameterType.URL, StringCompareType.Ends, null, "/RED", true)]
		[InlineData(ConditionType.Include, ParameterType.URL, StringCompareType.Regex, null, "shoes/(red|blue)$", true)]
		[InlineData(ConditionType.Include, ParameterType.URL, StringCompareType.Regex, null, "shoes/([", false)] // a bad pattern matches nothing
		[InlineData(ConditionType.Exclude, ParameterType.Title, StringCompareType.Contains, null, "shoes", false)]
		[InlineData(ConditionType.Include, ParameterType.ResponseTime, ComparableCompareType.Greater, null, 349L, true)]
		[InlineData(ConditionType.Include, ParameterType.ResponseTime, ComparableCompareType.Greater, null, 350L, false)]
		[InlineData(ConditionType.Include, ParameterType.ResponseTime, ComparableCompareType.GreaterOrEqual, null, "350", true)]
		[InlineData(ConditionType.Include, ParameterType.ResponseTime, ComparableCompareType.LessOrEqual, null, 349L, false)]
		[InlineData(ConditionType.Include, ParameterType.ResponseTime, ComparableCompareType.Equal, null, 350L, true)]
		[InlineData(ConditionType.Include, ParameterType.PageRank, ComparableCompareType.Less, null, 0.3, true)] // decimals, invariant
		[InlineData(ConditionType.Include, ParameterType.PageRank, ComparableCompareType.Less, null, "x", false)] // no number to compare
		[InlineData(ConditionType.Include, ParameterType.Images, ComparableCompareType.Less, null, 5L, false)] // the item has no such value
		[InlineData(ConditionType.Include, ParameterType.Title, StringAdditionalCompareType.Length, ComparableCompareType.Equal, 9L, true)]
		[InlineData(ConditionType.Include, CommonFilterType.HasError, ErrorType.DuplicateTitle, null, null, true)]
		[InlineData(ConditionType.Include, CommonFilterType.HasError, ErrorType.ClientError, null, null, false)]
		[InlineData(ConditionType.Include, CommonFilterType.HasError, null, null, null, true)] // any error
		[InlineData(ConditionType.Include, CommonFilterType.All, null, null, null, true)]
		[InlineData(ConditionType.Include, ScanParametersFilterType.LinkGroup, LinkGroupType.Internal, null, null, true)]
		[InlineData(ConditionType.Include, ScanParametersFilterType.LinkGroup, LinkGroupType.External, null, null, false)]
		public void MainFilterCondition_MatchesOrNot(Enum condition, Enum parameter, Enum compare, Enum secondCompare, object value, bool expected)
		{
			var item = Item("https://a.test/Shoes/red", "Red Shoes", 350);
			item.Params[ParameterType.PageRank] = 0.25;
			item.Errors.Add(ErrorType.DuplicateTitle);
			var filter = new FilterModel { Condition = condition, Parameter = parameter, Compare = compare, SecondCompare = secondCompare, Value = value };

			using (var container = CompositionRoot.Build().Build())
			{
				var service = container.Resolve<IFilterService>();
				service.Filter(new FiltersStateModel(new List<FilterModel> { filter }, FilterLogicType.And));
				Assert.Equal(expected, service.GetFiltered(new List<ScanItemModel> { item }).Count == 1);
			}
		}

		/// <summary>
		/// With no filter every item passes; And needs every condition, Or any, and the conditions may
		/// come from the editors; filtering by issues keeps an item with any of them.
		/// </summary>
		[Fact]
		public void MainFilter_CombinesByLogic_FiltersByIssues()
		{
			var redFast = Item("https://a.test/1", "Red Shoes", 100, ErrorType.DuplicateTitle);
			var blueSlow = Item("https://a.test/2", "Blue Hat", 900, ErrorType.ClientError);
			var redSlow = Item("https://a.test/3", "Red Hat", 900);
			var greenFast = Item("https://a.test/4", "Green Cap", 100, ErrorType.MissingOrEmptyDescription);
			var items = new List<ScanItemModel> { redFast, blueSlow, redSlow, greenFast };
			var red = Editor(ParameterType.Title, StringCompareType.Contains, "red");
			var slow = Editor(ParameterType.ResponseTime, ComparableCompareType.Greater, 500L);

			using (var container = CompositionRoot.Build().Build())
			{
				var service = container.Resolve<IFilterService>();
				Assert.False(service.IsFiltered);
				Assert.Same(items, service.GetFiltered(items));

				service.SetFilter(FilterLogicType.And, new List<FilterEditorViewModel> { red, slow });
				Assert.Equal(new[] { redSlow }, service.GetFiltered(items));
				Assert.Equal(FilterLogicType.And, service.FilterStates.FilterLogic);
				Assert.Equal(2, service.FilterStates.Filters.Count);

				service.SetFilter(FilterLogicType.Or, new List<FilterEditorViewModel> { red, slow });
				Assert.Equal(new[] { redFast, blueSlow, redSlow }, service.GetFiltered(items));

				service.FilterIssues(new List<ErrorType> { ErrorType.DuplicateTitle, ErrorType.ClientError });
				Assert.Equal(new[] { redFast, blueSlow }, service.GetFiltered(items));
			}
		}

		/// <summary>
		/// The editor: a parameter brings its compares and data type and types the value; a length
		/// compare needs its second compare; a model that does not fit the choices is refused and the
		/// editor goes back to what it showed.
		/// </summary>
		[Fact]
		public void FilterEditor_ParameterSetsComparesAndType_AnUnfitModelIsRefused()
		{
			var editor = new FilterEditorViewModel(new Choices())
			{
				Conditions = Items(ConditionType.Include, ConditionType.Exclude),
				Parameters = Items(ParameterType.Title, ParameterType.ResponseTime),
			};

			// An empty editor refuses an unfit model and stays empty.
			Assert.False(editor.ApplyFilterModel(new FilterModel { Condition = ConditionType.Include, Parameter = ParameterType.Title, Compare = ComparableCompareType.Less, Value = "x" }));
			Assert.Null(editor.SelectedParameter);

			editor.SelectedParameter = editor.Parameters[0];
			Assert.Equal(StringCompareType.Contains, editor.SelectedCompare.EnumKey);
			Assert.Equal(FilterDataType.String, editor.DataType);
			Assert.Equal(string.Empty, editor.Value); // no value becomes empty text

			Assert.True(editor.ApplyFilterModel(new FilterModel { Condition = ConditionType.Include, Parameter = ParameterType.ResponseTime, Compare = ComparableCompareType.Less, Value = "abc" }));
			Assert.Equal(FilterDataType.Long, editor.DataType);
			Assert.Null(editor.SecondCompares);
			Assert.Equal(0L, editor.Value); // text that is no number becomes zero

			Assert.True(editor.ApplyFilterModel(new FilterModel { Condition = ConditionType.Exclude, Parameter = ParameterType.Title, Compare = StringAdditionalCompareType.Length, SecondCompare = ComparableCompareType.Greater, Value = "12" }));
			Assert.Equal(ConditionType.Exclude, editor.SelectedCondition.EnumKey);
			Assert.Equal(ComparableCompareType.Greater, editor.SelectedSecondCompare.EnumKey);
			Assert.Equal(FilterDataType.Long, editor.DataType); // the length is a number
			Assert.Equal(12L, editor.Value);

			Assert.False(editor.ApplyFilterModel(new FilterModel { Condition = ConditionType.Include, Parameter = ParameterType.Title, Compare = ComparableCompareType.Less, Value = "x" }));
			var restored = editor.CreateFilterModel();
			Assert.Equal(ConditionType.Exclude, restored.Condition);
			Assert.Equal(ParameterType.Title, restored.Parameter);
			Assert.Equal(StringAdditionalCompareType.Length, restored.Compare);
			Assert.Equal(ComparableCompareType.Greater, restored.SecondCompare);
			Assert.Equal(12L, restored.Value);

			Assert.False(editor.ApplyFilterModel(null));
		}

		private static ScanItemModel Item(string url, string title, int responseTime, params ErrorType[] errors)
		{
			var item = new ScanItemModel();
			item.Params[ParameterType.URL] = url;
			item.Params[ParameterType.Title] = title;
			item.Params[ParameterType.ResponseTime] = responseTime;
			item.Errors.UnionWith(errors);
			return item;
		}

		private static FilterModel Condition(Enum parameter, Enum compare, object value)
		{
			return new FilterModel { Condition = ConditionType.Include, Parameter = parameter, Compare = compare, Value = value };
		}

		private static FilterEditorViewModel Editor(Enum parameter, Enum compare, object value)
		{
			var editor = new FilterEditorViewModel(new Choices()) { Conditions = Items(ConditionType.Include), Parameters = Items(parameter) };
			Assert.True(editor.ApplyFilterModel(new FilterModel { Condition = ConditionType.Include, Parameter = parameter, Compare = compare, Value = value }));
			return editor;
		}

		private static List<EnumComboBoxItem> Items(params Enum[] keys)
		{
			return keys.Select(key => new EnumComboBoxItem(key, key.ToString())).ToList();
		}

		/// <summary>
		/// The choices an editor is given: numbers for the response time, text and its length for the
		/// rest; the length compares as a number.
		/// </summary>
		private sealed class Choices : IEnumFilterCompares
		{
			public List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
			{
				if (Equals(parameter, ParameterType.ResponseTime))
				{
					dataType = FilterDataType.Long;
					return Numbers();
				}
				dataType = FilterDataType.String;
				return Enum.GetValues(typeof(StringCompareType)).Cast<Enum>().Concat(new Enum[] { StringAdditionalCompareType.Length })
					.Select(key => new EnumComboBoxItem(key, key.ToString())).ToList();
			}

			public List<EnumComboBoxItem> GetSecondCompares(Enum compare, out FilterDataType? dataType)
			{
				dataType = compare is StringAdditionalCompareType ? FilterDataType.Long : (FilterDataType?)null;
				return dataType == null ? null : Numbers();
			}

			private static List<EnumComboBoxItem> Numbers()
			{
				return Enum.GetValues(typeof(ComparableCompareType)).Cast<Enum>().Select(key => new EnumComboBoxItem(key, key.ToString())).ToList();
			}
		}
	}
}
