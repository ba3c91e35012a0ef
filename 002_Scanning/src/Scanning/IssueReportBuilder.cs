/*
 * Turns the errors of scanned items into numbered IssueItem2 rows whose columns hold resource
 * texts. Initialize picks which column writers run. GetItems or GetRowsItems then converts raw
 * errors through the error info provider, fills the shared name dictionaries through LoadNames,
 * sorts and numbers the records, and has Item apply each chosen writer. Initialize must run before
 * either getter, and every getter call rebuilds the name dictionaries.
 */
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace Scanning
{
	internal sealed class IssueReportBuilder : IIssueItemService
	{
		private readonly IScanModelHolder _scanModelBridge;

		private readonly IErrorInfoProvider _errorInfo;

		/// <summary>
		/// Column writers chosen by Initialize and applied in list order to each item; null until
		/// Initialize runs.
		/// </summary>
		private List<Action<IssueRecord, IssueItem2>> _itemCreators;

		public Dictionary<VelneRio.Models.Types.ParameterType, string> Parameters
		{
			get;
			private set;
		}

		public Dictionary<ErrorType, string> Issues
		{
			get;
			private set;
		}

		public Dictionary<SeverityType, string> Severities
		{
			get;
			private set;
		}

		public IssueReportBuilder(IScanModelHolder scanModelBridge, IErrorInfoProvider errorInfo)
		{
			_scanModelBridge = scanModelBridge;
			_errorInfo = errorInfo;
		}

		/// <summary>
		/// Writers are always added in Parameter, Issue, Severity order, whatever the set's order;
		/// an empty set leaves each item with only its Position.
		/// </summary>
		public void Initialize(HashSet<IssueParameterType> issueParameters)
		{
			List<Action<IssueRecord, IssueItem2>> list = new List<Action<IssueRecord, IssueItem2>>();

			if (issueParameters.Contains(IssueParameterType.Parameter))
				list.Add(Parameter);

			if (issueParameters.Contains(IssueParameterType.Issue))
				list.Add(Issue);

			if (issueParameters.Contains(IssueParameterType.Severity))
				list.Add(Severity);

			_itemCreators = list;
		}

		public List<IssueItem2> GetItems(int linkId)
		{
			// First throws when no scan item has linkId, while the check below covers an item that
			// has no errors.
			List<IssueRecord> list = (from info in _scanModelBridge.GetScanModel().Items.ToList().First((ScanItemModel x) => x.Id == linkId).Errors
							 select _errorInfo.GetInfo(info)).ToList();
			
			if (list.Count == 0)
				throw new Exception(StringTable.a(64000));

			LoadNames(list);

			// Positions are 1-based and follow the sort: records with severities 2, 1, 2 give the
			// two severity-2 records (ordered by error) positions 1 and 2, and the severity-1
			// record position 3.
			int position = 0;
			return (from x in list
					orderby x.Severity descending, x.Error
					select x).Select(x => Item(x, ++position)).ToList();
		}

		public List<IssueItem2> GetRowsItems(List<LinkRecord> rows)
		{
			List<int> rowIds = rows.Select((LinkRecord x) => x.Id).ToList();
			// Unknown row ids are skipped, and an empty row list yields an empty result without
			// throwing; groups follow scan item id, not the order of rows.
			List<ItemGroup<object, IEnumerable<IssueRecord>>> names = (from x in _scanModelBridge.GetScanModel().GetItems()
													  where rowIds.Contains(x.Id)
													  orderby x.Id
													  select x).ToList().Select(Select).ToList();
			List<IssueRecord> list = (from x in names
							 from y in x.b
							 select y).ToList();

			// Names are loaded once for the records of every group, so each writer lookup below
			// finds its key.
			LoadNames(list);

			// The counter runs on across groups: a first group of two records gets 1 and 2, and
			// the next group starts at 3; sorting happens only within a group.
			int position = 0;
			return (from x in names
					select (from y in x.b
							orderby y.Severity descending, y.Error
							select y).Select(y => Item(x, y, ++position))).SelectMany(x => x).ToList();
		}

		private void Parameter(IssueRecord error, IssueItem2 item)
		{
			// The parameter column is keyed by the issue's parameter, matching how LoadNames groups it.
			item.Parameters.Add(IssueParameterType.Parameter, Parameters[error.Parameter]);
		}

		private void Issue(IssueRecord error, IssueItem2 item)
		{
			item.Parameters.Add(IssueParameterType.Issue, Issues[error.Error]);
		}

		private void Severity(IssueRecord error, IssueItem2 item)
		{
			item.Parameters.Add(IssueParameterType.Severity, Severities[error.Severity]);
		}

		/// <summary>
		/// Replaces all three lookups, so they hold only the keys of the latest list; grouping
		/// yields each value once, so Add never meets a duplicate. Each text is read under a
		/// resource key formatted from a string-table pattern and the enum value.
		/// </summary>
		private void LoadNames(List<IssueRecord> list)
		{
			ResourceManager resourceManager = Resources.ResourceManager;

			Parameters = new Dictionary<VelneRio.Models.Types.ParameterType, string>();
			Issues = new Dictionary<ErrorType, string>();
			Severities = new Dictionary<SeverityType, string>();

			foreach (VelneRio.Models.Types.ParameterType item in from x in list
																	  group x by x.Parameter into x
																	  select x.Key)
				Parameters.Add(item, resourceManager.GetString(string.Format(StringTable.a(2545), item)));

			foreach (ErrorType item2 in from x in list
										group x by x.Error into x
										select x.Key)
				Issues.Add(item2, resourceManager.GetString(string.Format(StringTable.a(2939), item2)));

			foreach (SeverityType item3 in from x in list
										   group x by x.Severity into x
										   select x.Key)
				Severities.Add(item3, resourceManager.GetString(string.Format(StringTable.a(3252), item3)));
		}

		private ItemGroup<object, IEnumerable<IssueRecord>> Select(ScanItemModel x)
		{
			// Pairs the item's URL parameter value with its errors, converted lazily through the
			// error info provider.
			return new ItemGroup<object, IEnumerable<IssueRecord>>(x.Params[VelneRio.Models.Types.ParameterType.URL], x.Errors.Select(_errorInfo.GetInfo));
		}

		private IssueItem2 Item(IssueRecord e, int position)
		{
			IssueItem2 itemData = new IssueItem2();
			itemData.Parameters.Add(IssueParameterType.Position, position);
			
			// Writers index the LoadNames dictionaries, so LoadNames must already have seen this
			// record's values.
			for (int i = 0; i < _itemCreators.Count; i++) 
				(_itemCreators[i])(e, itemData);

			return itemData;
		}

		private IssueItem2 Item(ItemGroup<object, IEnumerable<IssueRecord>> group, IssueRecord e, int position)
		{
			IssueItem2 itemData = new IssueItem2();
			itemData.Parameters.Add(IssueParameterType.Position, position);
			itemData.Parameters.Add(VelneRio.Models.Types.IssueParameterType.FromURL, group.a);
			
			for (int i = 0; i < _itemCreators.Count; i++) 
				(_itemCreators[i])(e, itemData);

			return itemData;
		}
	}
}
