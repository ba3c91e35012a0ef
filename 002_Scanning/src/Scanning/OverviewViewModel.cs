/*
 * Builds and maintains a tree summary of scan results: one root node per link scope (internal or
 * external), under it one section node per enabled parameter, and under each section one node per
 * distinct value with a running count. ApplyParametersState must run first: it records the enabled
 * parameters, picks the matching per-item callbacks, clears the tree and replays the current scan
 * model's items. Later items arrive through the scan model's AddedScanItemModel event and go
 * through the same AddNewItem path under a static lock. Percentages, refreshed culture text and
 * clipboard export all walk the tree recursively. The filter command turns the path from a root to
 * the selected node into an And-combined filter and passes it to the filter service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using VelneRio.Models.Filters;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using VelneRio.ViewHelper;
using VelneRio.ViewModels.Windows.OverviewPanel;
using VelneRio.ViewModels.Windows.OverviewPanel.Types;

namespace Scanning
{
  /// <summary>
  /// View model behind the overview panel; Roots stays null until ApplyParametersState first runs,
  /// and the recursive walkers and CanCopyPlusSelected check for that null.
  /// </summary>
  internal sealed class OverviewViewModel : DialogViewModel2
  {
    private readonly IScanModelHolder _scanBridge;
    private readonly IFilterService _scanFilter;
    /// <summary>
    /// Per-item callbacks, one for each enabled parameter, run in order on every scan item by
    /// AddNewItem and rebuilt by ApplyParametersState.
    /// </summary>
    private List<Action<ScanItemModel, RootOverview>> _itemOverviews;
    /// <summary>
    /// Holds at most two entries, one per LinkScope, each pairing the root tree node with its
    /// per-parameter groups.
    /// </summary>
    private Dictionary<LinkScope, RootOverview> _rootValues;
    /// <summary>
    /// Enabled parameters; RootOverview creates a group only for these, and _itemOverviews calls
    /// only those same groups, so the groups left null are never touched.
    /// </summary>
    private HashSet<ParameterType> _parameters;
    private ObservableCollection<OverviewItem> _roots;
    private OverviewItem _selectedItem;

    public ICommand FilterValueCommand { get; private set; }
    public ICommand CopyCommand { get; private set; }
    public ICommand CopyPlusCommand { get; private set; }

    /// <summary>
    /// Wires the three commands to their handlers and subscribes to scan model and culture changes;
    /// the tree itself is not built here.
    /// </summary>
    public OverviewViewModel(IScanModelHolder scanBridge, IFilterService scanFilter, ICultureService languageBridge)
    {
      this._scanBridge = scanBridge;
      this.FilterValueCommand = new RelayCommand(this.FilterValue, this.CanFilter);
      this.CopyCommand = new RelayCommand(this.Copy, this.CanCopy);
      this.CopyPlusCommand = new RelayCommand(this.CopyPlusSelected, this.CanCopyPlusSelected);
      this._scanFilter = scanFilter;
      this._scanBridge.ScanModelChanged += new Action<ScanModel>(this.OnScanModelChanged);
      languageBridge.CultureChanged += new Action(this.OnCultureChanged);
    }

    /// <summary>
    /// Rebuilds the whole tree on the UI thread for a new parameter selection: resets roots and
    /// groups, registers one callback per enabled parameter, then replays every item already in the
    /// current scan model and computes percentages for the result.
    /// </summary>
    public void ApplyParametersState(ParameterFilter parametersState)
    {
      this.RunOnUiThread((Action) (() =>
      {
        this._parameters = parametersState.Parameters;
        this.Roots = new ObservableCollection<OverviewItem>();
        this._rootValues = new Dictionary<LinkScope, RootOverview>();
        this._itemOverviews = new List<Action<ScanItemModel, RootOverview>>();
        if (this._parameters.Contains(ParameterType.URL))
          this._itemOverviews.Add(new Action<ScanItemModel, RootOverview>(this.URL));
        if (this._parameters.Contains(ParameterType.StatusCode))
          this._itemOverviews.Add(new Action<ScanItemModel, RootOverview>(this.StatusCode));
        if (this._parameters.Contains(ParameterType.ContentType))
          this._itemOverviews.Add(new Action<ScanItemModel, RootOverview>(this.ContentType));
        if (this._parameters.Contains(ParameterType.RobotsTxt))
          this._itemOverviews.Add(new Action<ScanItemModel, RootOverview>(this.RobotsTxt));
        if (this._parameters.Contains(ParameterType.MetaRobots))
          this._itemOverviews.Add(new Action<ScanItemModel, RootOverview>(this.MetaRobots));
        if (this._parameters.Contains(ParameterType.XRobotsTag))
          this._itemOverviews.Add(new Action<ScanItemModel, RootOverview>(this.XRobotsTag));
        if (this._parameters.Contains(ParameterType.Level))
          this._itemOverviews.Add(new Action<ScanItemModel, RootOverview>(this.Level));
        // An absent or empty scan model leaves an empty tree; items will then arrive one by one
        // through AddScanModelItem.
        ScanModel scanModel = this._scanBridge.GetScanModel();
        if (scanModel != null && scanModel.Items != null && scanModel.Items.Count > 0)
        {
          foreach (ScanItemModel scanModelItem in scanModel.GetItems())
            this.AddNewItem(scanModelItem);
          this.ShowPercent(this.Roots);
        }
      }));
    }

    public ObservableCollection<OverviewItem> Roots
    {
      get
      {
        return this._roots;
      }
      private set
      {
        this.SetProperty<ObservableCollection<OverviewItem>>(ref this._roots, value, nameof (Roots), (Action<ObservableCollection<OverviewItem>>) null);
      }
    }

    public OverviewItem SelectedItem
    {
      get
      {
        return this._selectedItem;
      }
      set
      {
        // Passes RunDefaultAction as the change callback of SetProperty, so selecting a node
        // triggers the panel's default action.
        this.SetProperty<OverviewItem>(ref this._selectedItem, value, nameof (SelectedItem), item => this.RunDefaultAction());
      }
    }

    /// <summary>
    /// True computes percentages for the whole tree; false only clears the ShowPercent flags and
    /// keeps the stored values.
    /// </summary>
    public void ShowPercent(bool isStop)
    {
      if (isStop)
        this.ShowPercent(this.Roots);
      else
        this.HidePercent(this.Roots);
    }

    /// <summary>
    /// Static, so every instance of this view model shares the same lock and item additions are
    /// serialised across all of them.
    /// </summary>
    private static readonly object Lock = new object();

    /// <summary>
    /// Subscribes to item additions of each new scan model; a null model is ignored.
    /// </summary>
    private void OnScanModelChanged(ScanModel scanModel)
    {
      if (scanModel == null)
        return;
      scanModel.AddedScanItemModel += new Action<ScanItemModel>(this.AddScanModelItem);
    }

    /// <summary>
    /// Event handler for items added during a scan; the lock keeps concurrent additions from
    /// updating counts and dictionaries at the same time.
    /// </summary>
    private void AddScanModelItem(ScanItemModel scanItemModel)
    {
      lock (OverviewViewModel.Lock)
        this.AddNewItem(scanItemModel);
    }

    /// <summary>
    /// Finds or creates the root for the item's scope, then lets each enabled callback add the
    /// item's values to that root's groups.
    /// </summary>
    private void AddNewItem(ScanItemModel scanItem)
    {
      LinkScope scope = scanItem.IsInternal ? LinkScope.Internal : LinkScope.External;
      RootOverview root;
      // An existing root only has its count raised; a new root node is added to Roots on the UI
      // thread and paired with fresh section groups.
      if (this._rootValues.TryGetValue(scope, out root))
      {
        ++root.ValueOverview.Count;
      }
      else
      {
        OverviewItem newItem = new OverviewItem(OverviewItemType.Root, scope, 0, false, true);
        this.RunOnUiThread((Action) (() => this.Roots.Add(newItem)));
        root = new RootOverview(newItem, this._parameters);
        this._rootValues[scope] = root;
      }
      foreach (Action<ScanItemModel, RootOverview> itemOverview in this._itemOverviews)
        itemOverview(scanItem, root);
    }

    private void OnCultureChanged()
    {
      this.ApplyText(this.Roots);
    }

    /// <summary>
    /// Works level by level: a level without Section nodes gets each item's share of the level's
    /// total, rounded to four decimals, e.g. counts 3 and 1 give 0.75 and 0.25. A level holding
    /// sections, such as a root's children, gets no percentages. It then recurses into every child
    /// list.
    /// </summary>
    private void ShowPercent(ObservableCollection<OverviewItem> items)
    {
      this.RunOnUiThread((Action) (() =>
      {
        if (items == null || items.Count == 0)
          return;
        if (!items.Any(i => i.ItemType == OverviewItemType.Section))
        {
          int num = items.Sum(i => i.Count);
          // A level whose counts sum to zero cannot be divided, so it throws.
          if (num == 0)
            throw new Exception("╬с╔ёюс■х╫эър© тёх© ъюыш┴хёҐтю ёя шёяЁюью ярЁрьхҐЁют тх┌");
          foreach (OverviewItem overviewItem in items)
          {
            overviewItem.ShowPercent = true;
            overviewItem.Percent = (float) Math.Round((double) overviewItem.Count / (double) num, 4);
          }
        }
        foreach (OverviewItem overviewItem in items)
          this.ShowPercent(overviewItem.Children);
      }));
    }

    private void HidePercent(ObservableCollection<OverviewItem> items)
    {
      this.RunOnUiThread((Action) (() =>
      {
        if (items == null || items.Count == 0)
          return;
        foreach (OverviewItem overviewItem in items)
        {
          overviewItem.ShowPercent = false;
          this.HidePercent(overviewItem.Children);
        }
      }));
    }

    /// <summary>
    /// Re-localises every node's text recursively after a culture change.
    /// </summary>
    private void ApplyText(ObservableCollection<OverviewItem> items)
    {
      this.RunOnUiThread((Action) (() =>
      {
        if (items == null || items.Count == 0)
          return;
        foreach (OverviewItem overviewItem in items)
        {
          overviewItem.ApplyText();
          this.ApplyText(overviewItem.Children);
        }
      }));
    }

    /// <summary>
    /// Filters the scan with the filter built from the selected node's path; nothing happens when
    /// that path yields no filter.
    /// </summary>
    private void FilterValue(object obj)
    {
      if (this.SelectedItem == null)
        return;
      FiltersStateModel model = this.GetFilersStateModelByOverviewItem();
      if (model == null)
        return;
      this._scanFilter.Filter(model);
    }

    /// <summary>
    /// Copies only the selected node and its descendants, then shows the matching alert.
    /// </summary>
    private void Copy(object obj)
    {
      if (this.SelectedItem == null)
        return;
      List<OverviewItem> overviewItemList = new List<OverviewItem>();
      overviewItemList.Add(this.SelectedItem);
      this.SetClipBoard(new ObservableCollection<OverviewItem>(overviewItemList));
      AlertService.RaiseAlertShown(Alert.OverviewSelectedCopy);
    }

    /// <summary>
    /// Copies the entire tree, both roots included.
    /// </summary>
    private void CopyPlusSelected(object obj)
    {
      this.SetClipBoard(this.Roots);
      AlertService.RaiseAlertShown(Alert.OverviewCopyPlus);
    }

    /// <summary>
    /// Flattens the given nodes depth first into CopyModel rows and puts them on the clipboard as
    /// tab-separated text; a null or empty list leaves the clipboard unchanged.
    /// </summary>
    private void SetClipBoard(ObservableCollection<OverviewItem> items)
    {
      if (items == null || items.Count <= 0)
        return;
      List<CopyModel> copyModels = new List<CopyModel>();
      this.AddToCopyModels(items, copyModels, 0);
      System.Windows.Clipboard.SetText(this.ToCSV(copyModels));
    }

    /// <summary>
    /// Lays the rows out as tab-separated columns: leading tabs give the tree depth, padding tabs
    /// after the text align the value columns, and a Count, ItemCount or Percent column is written
    /// only if at least one row has that value. A single row is returned as its bare text. With a
    /// maximum depth of 2, a depth-1 row is one tab, its text, one separator tab and one padding
    /// tab, then its columns.
    /// </summary>
    private string ToCSV(List<CopyModel> copyModels)
    {
      if (copyModels == null || copyModels.Count == 0)
        return string.Empty;
      if (copyModels.Count == 1)
        return copyModels[0].Text;
      int maxLevel = copyModels.Max(i => i.Level);
      bool flag1 = copyModels.Any(i => i.Count.HasValue);
      bool flag2 = copyModels.Any(i => i.ItemCount.HasValue);
      bool flag3 = copyModels.Any(i => i.Percent.HasValue);
      StringBuilder stringBuilder1 = new StringBuilder();
      foreach (CopyModel copyModel in copyModels)
      {
        StringBuilder stringBuilder2 = new StringBuilder();
        stringBuilder2.Append('\t', copyModel.Level);
        // Text containing a tab is quoted so the tab is not read as a column break.
        if (string.IsNullOrEmpty(copyModel.Text))
          stringBuilder2.Append(string.Empty);
        else
          stringBuilder2.Append(copyModel.Text.Contains('\t') ? "\"" + copyModel.Text + "\"" : copyModel.Text);
        stringBuilder2.Append('\t');
        stringBuilder2.Append('\t', maxLevel - copyModel.Level);
        if (flag1)
        {
          // A null value appends nothing, leaving an empty cell so the columns stay aligned.
          stringBuilder2.Append(copyModel.Count);
          stringBuilder2.Append('\t');
        }
        if (flag2)
        {
          stringBuilder2.Append(copyModel.ItemCount);
          stringBuilder2.Append('\t');
        }
        if (flag3)
        {
          // Percent is stored as a fraction, so 0.1234 is written as 12.34%.
          stringBuilder2.AppendFormat("{0:0.##}%", copyModel.Percent * 100f);
          stringBuilder2.Append('\t');
        }
        stringBuilder1.AppendLine(stringBuilder2.ToString());
      }
      return stringBuilder1.ToString();
    }

    /// <summary>
    /// Splits the item's URL into host and scheme, each counted in its own section.
    /// </summary>
    private void URL(ScanItemModel item, RootOverview root)
    {
      Uri uri = new Uri(this.GetText(ParameterType.URL, item));
      root.Host.Add(uri.Host);
      root.ProtocolGroup.Add(uri.Scheme);
    }

    private void StatusCode(ScanItemModel item, RootOverview root)
    {
      // The numeric status code picks the class group and the text value picks the entry inside
      // it.
      root.StatusCode.Add(item.StatusCode, this.GetText(ParameterType.StatusCode, item));
    }

    private void ContentType(ScanItemModel scanItem, RootOverview root)
    {
      root.ContentTypeGroup.Add(this.GetText(ParameterType.ContentType, scanItem));
    }

    private void RobotsTxt(ScanItemModel scanItem, RootOverview root)
    {
      root.RobotsTxtGroup.Add(this.GetText(ParameterType.RobotsTxt, scanItem));
    }

    private void MetaRobots(ScanItemModel item, RootOverview root)
    {
      root.MetaRobots.Add(this.GetText(ParameterType.MetaRobots, item));
    }

    private void XRobotsTag(ScanItemModel item, RootOverview root)
    {
      root.XRobotsTag.Add(this.GetText(ParameterType.XRobotsTag, item));
    }

    private void Level(ScanItemModel scanItem, RootOverview root)
    {
      root.Level.Add(this.GetInt(ParameterType.Level, scanItem));
    }

    /// <summary>
    /// Returns the parameter as a string; a missing parameter gives an empty string and a
    /// non-string value gives null, and StringValueGroup counts both under the missing-or-empty
    /// entry.
    /// </summary>
    private string GetText(ParameterType parameter, ScanItemModel scanItem)
    {
      object obj;
      if (scanItem.Params.TryGetValue(parameter, out obj))
        return obj as string;
      return string.Empty;
    }

    /// <summary>
    /// Accepts int or long values; anything else, or a missing parameter, counts as 0.
    /// </summary>
    private int GetInt(ParameterType parameter, ScanItemModel scanItem)
    {
      object obj;
      if (!scanItem.Params.TryGetValue(parameter, out obj))
        return 0;
      if (obj is int)
        return (int) obj;
      if (obj is long)
        return (int) (long) obj;
      return 0;
    }

    /// <summary>
    /// Collects the selected node and its ancestors, reversed so the walk runs from root to
    /// selection. A Root node adds a link-group filter for its scope, a Section node records which
    /// parameter the path is under, and a Value node is remembered, the deepest one winning.
    /// Selecting only a root or a section therefore filters by scope alone.
    /// </summary>
    private FiltersStateModel GetFilersStateModelByOverviewItem()
    {
      if (this.SelectedItem == null)
        return (FiltersStateModel) null;
      List<OverviewItem> items = new List<OverviewItem>();
      items.Add(this.SelectedItem);
      OverviewItem parent = this.SelectedItem.Parent;
      while (parent != null)
      {
        items.Add(parent);
        parent = parent.Parent;
      }
      items.Reverse();
      List<FilterModel> filterModelList = new List<FilterModel>();
      PageAttribute? sectionType = new PageAttribute?();
      OverviewItem root = (OverviewItem) null;
      foreach (OverviewItem overviewItem in items)
      {
        if (overviewItem.ItemType == OverviewItemType.Root)
        {
          FilterModel filterModel = new FilterModel();
          filterModel.Condition = ConditionType.Include;
          filterModel.Parameter = ScanParametersFilterType.LinkGroup;
          filterModel.Compare = (LinkScope) overviewItem.ValueType == LinkScope.Internal ? LinkGroupType.Internal : LinkGroupType.External;
          filterModelList.Add(filterModel);
        }
        else if (overviewItem.ItemType == OverviewItemType.Section)
          sectionType = new PageAttribute?((PageAttribute) overviewItem.ValueType);
        else if (overviewItem.ItemType == OverviewItemType.Value)
          root = overviewItem;
        else
          throw new Exception("╬с╟Ёхтшршр ■х№хс "
                              + overviewItem.ItemType);
      }
      FilterModel filterModel1 = this.CreateFilterModel(sectionType, root);
      if (filterModel1 != null)
        filterModelList.Add(filterModel1);
      // Returns null when no filter came out, which FilterValue treats as nothing to do.
      if (!filterModelList.Any<FilterModel>())
        return (FiltersStateModel) null;
      return new FiltersStateModel(filterModelList, FilterLogicType.And);
    }

    /// <summary>
    /// Turns the section and the deepest selected value into a single filter and returns null
    /// unless both are present. Level, a status-code class, Host and Protocol get their own
    /// comparisons; every other case compares the parameter's text for equality.
    /// </summary>
    private FilterModel CreateFilterModel(PageAttribute? sectionType, OverviewItem root)
    {
      if (!sectionType.HasValue || root == null)
        return (FilterModel) null;
      // The over-ten bucket becomes a greater-than-10 comparison; any other level compares equal
      // to the node's text.
      if (sectionType == PageAttribute.Level)
      {
        ComparableCompareType compare = ComparableCompareType.Equal;
        object value = root.ValueText;
        if (root.ValueType != null && (Scanning.StatusCodeGroup) root.ValueType == Scanning.StatusCodeGroup.LevelMore10)
        {
          compare = ComparableCompareType.Greater;
          value = 10;
        }
        FilterModel levelFilter = new FilterModel();
        levelFilter.Condition = ConditionType.Include;
        levelFilter.Parameter = ParameterType.Level;
        levelFilter.Compare = compare;
        levelFilter.Value = value;
        return levelFilter;
      }
      if (sectionType == PageAttribute.StatusCode)
      {
        // Only a class node with entries below it becomes a regex; a single status entry has no
        // children and falls through to the equality comparison further down, e.g. selecting 404
        // under 4xx filters on status code equal to 404.
        if (root.Children != null && root.Children.Count > 0)
        {
          // Builds a regex matching a three-digit status code that starts with the group's leading
          // digit, e.g. Order 4 gives "^\b4\d\d\b". The other-status group instead ORs together every
          // escaped child value it holds.
          string value1 = string.Format("^{0}{1}\\d\\d{0}", "\\b", root.Order);
          if (root.ValueType != null && (Scanning.StatusCodeGroup) root.ValueType == Scanning.StatusCodeGroup.OtherStatusCode)
          {
            List<string> strings = root.Children.Select(i => string.Format("({0}{1}{0})", "\\b", Regex.Escape(i.ValueText)))
                                       .ToList<string>();
            value1 = string.Join("|", strings);
          }
          FilterModel filterModel = new FilterModel();
          filterModel.Condition = ConditionType.Include;
          filterModel.Parameter = ParameterType.StatusCode;
          filterModel.Compare = StringCompareType.Regex;
          filterModel.Value = value1;
          return filterModel;
        }
      }
      else
      {
        if (sectionType == PageAttribute.Host)
        {
          string str = string.Format("^[^:/?#]+://([^/?#@]*@)?{0}(?=[:/?#]|$)", Regex.Escape(root.ValueText));
          FilterModel filterModel = new FilterModel();
          filterModel.Condition = ConditionType.Include;
          filterModel.Parameter = ParameterType.URL;
          filterModel.Compare = StringCompareType.Regex;
          filterModel.Value = str;
          return filterModel;
        }
        if (sectionType == PageAttribute.Protocol)
        {
          string str = root.ValueText + Uri.SchemeDelimiter;
          FilterModel filterModel = new FilterModel();
          filterModel.Condition = ConditionType.Include;
          filterModel.Parameter = ParameterType.URL;
          filterModel.Compare = StringCompareType.Starts;
          filterModel.Value = str;
          return filterModel;
        }
      }
      // The remaining sections map one to one onto a scan parameter; a section with no mapping
      // throws.
      ParameterType parameterType;
      switch (sectionType.Value)
      {
        case PageAttribute.StatusCode:
          parameterType = ParameterType.StatusCode;
          break;
        case PageAttribute.ContentType:
          parameterType = ParameterType.ContentType;
          break;
        case PageAttribute.MetaRobots:
          parameterType = ParameterType.MetaRobots;
          break;
        case PageAttribute.XRobotsTag:
          parameterType = ParameterType.XRobotsTag;
          break;
        case PageAttribute.RobotsTxt:
          parameterType = ParameterType.RobotsTxt;
          break;
        default:
          throw new Exception(string.Format("╨хрышчрІш  {0}", sectionType));
      }
      FilterModel filterModel1 = new FilterModel();
      filterModel1.Condition = ConditionType.Include;
      filterModel1.Parameter = parameterType;
      filterModel1.Compare = StringCompareType.Equal;
      filterModel1.Value = root.ValueText;
      return filterModel1;
    }

    private bool CanFilter(object obj)
    {
      return this.SelectedItem != null;
    }

    private bool CanCopy(object obj)
    {
      return this.SelectedItem != null;
    }

    /// <summary>
    /// Copying the whole tree needs at least one root.
    /// </summary>
    private bool CanCopyPlusSelected(object obj)
    {
      if (this.Roots != null)
        return this.Roots.Count > 0;
      return false;
    }

    /// <summary>
    /// Appends one row per node in depth-first order, going one level deeper per recursion.
    /// Sections fill the Count column and all other nodes the ItemCount column; a percentage is
    /// kept only when the node has siblings and its percent is shown.
    /// </summary>
    private void AddToCopyModels(ObservableCollection<OverviewItem> items, List<CopyModel> copyModels, int level)
    {
      this.RunOnUiThread((Action) (() =>
      {
        if (items == null || items.Count == 0)
          return;
        bool showPercent = items.Count > 1;
        foreach (OverviewItem overviewItem in (Collection<OverviewItem>) items)
        {
          copyModels.Add(new CopyModel(overviewItem.Text, level)
          {
            Count = overviewItem.ItemType == OverviewItemType.Section ? new int?(overviewItem.Count) : new int?(),
            ItemCount = overviewItem.ItemType == OverviewItemType.Section ? new int?() : new int?(overviewItem.Count),
            Percent = showPercent && overviewItem.ShowPercent ? new float?(overviewItem.Percent) : new float?()
          });
          this.AddToCopyModels(overviewItem.Children, copyModels, level + 1);
        }
      }));
    }

    /// <summary>
    /// Holds one root node and the value groups for its sections; each enabled parameter gets a
    /// section node under the root, and the groups for disabled parameters stay null.
    /// </summary>
    private class RootOverview
    {
      public OverviewItem ValueOverview { get; private set; }

      public StringValueGroup Host { get; private set; }

      public StatusCodeGroup StatusCode { get; private set; }

      public StringValueGroup ContentTypeGroup { get; private set; }

      public StringValueGroup ProtocolGroup { get; private set; }

      public StringValueGroup RobotsTxtGroup { get; private set; }

      public StringValueGroup MetaRobots { get; private set; }

      public StringValueGroup XRobotsTag { get; private set; }

      public LevelValueGroup Level { get; private set; }

      public RootOverview(OverviewItem overviewValue, HashSet<ParameterType> parameters)
      {
        this.ValueOverview = overviewValue;
        if (parameters.Contains(ParameterType.URL))
        {
          // The URL parameter feeds two sections, host and protocol.
          this.Host = new StringValueGroup(this.GetOverviewItem(PageAttribute.Host, false), 1);
          this.ProtocolGroup = new StringValueGroup(this.GetOverviewItem(PageAttribute.Protocol, true), 1);
        }
        if (parameters.Contains(ParameterType.StatusCode))
          this.StatusCode = new StatusCodeGroup(this.GetOverviewItem(PageAttribute.StatusCode, true));
        if (parameters.Contains(ParameterType.ContentType))
          this.ContentTypeGroup = new StringValueGroup(this.GetOverviewItem(PageAttribute.ContentType, false), 1);
        if (parameters.Contains(ParameterType.RobotsTxt))
          this.RobotsTxtGroup = new StringValueGroup(this.GetOverviewItem(PageAttribute.RobotsTxt, true), 1);
        if (parameters.Contains(ParameterType.MetaRobots))
          this.MetaRobots = new StringValueGroup(this.GetOverviewItem(PageAttribute.MetaRobots, true), 1);
        if (parameters.Contains(ParameterType.XRobotsTag))
          this.XRobotsTag = new StringValueGroup(this.GetOverviewItem(PageAttribute.XRobotsTag, true), 1);
        if (!parameters.Contains(ParameterType.Level))
          return;
        this.Level = new LevelValueGroup(this.GetOverviewItem(PageAttribute.Level, false));
      }

      /// <summary>
      /// Creates a section node whose order is its attribute's numeric value and attaches it under
      /// the root node.
      /// </summary>
      private OverviewItem GetOverviewItem(PageAttribute caption, bool leaveIfOneItem = true)
      {
        OverviewItem overviewItem = new OverviewItem(OverviewItemType.Section, caption, (int) caption, false, leaveIfOneItem);
        this.ValueOverview.AddChild(overviewItem);
        return overviewItem;
      }
    }

    /// <summary>
    /// Ties a group to the tree node that its values are added under.
    /// </summary>
    private abstract class OverviewGroupBase
    {
      public OverviewItem Item { get; private set; }

      protected OverviewGroupBase(OverviewItem item)
      {
        this.Item = item;
      }
    }

    /// <summary>
    /// Counts distinct strings under one node: the first occurrence of a value adds a child node,
    /// and later occurrences raise that child's count.
    /// </summary>
    private class StringValueGroup : OverviewGroupBase
    {
      protected int EmptyItemOrder;
      protected readonly Dictionary<string, OverviewItem> Values;

      public StringValueGroup(OverviewItem item, int emptyItemOrder = 1)
        : base(item)
      {
        this.Values = new Dictionary<string, OverviewItem>();
        this.EmptyItemOrder = emptyItemOrder;
      }

      /// <summary>
      /// Null and empty are merged into one key so both land in the same missing-or-empty entry.
      /// </summary>
      public virtual void Add(string value)
      {
        if (string.IsNullOrEmpty(value))
          value = string.Empty;
        OverviewItem overviewValue;
        if (this.Values.TryGetValue(value, out overviewValue))
        {
          ++overviewValue.Count;
        }
        else
        {
          OverviewItem newItem = this.CreateOverviewItem(value);
          this.Values[value] = newItem;
          this.Item.AddChild(newItem);
        }
      }

      /// <summary>
      /// The empty key gets the missing-or-empty caption at EmptyItemOrder; any other value becomes
      /// a node titled with the text itself at order 0.
      /// </summary>
      protected virtual OverviewItem CreateOverviewItem(string value)
      {
        if (!(value != string.Empty))
          return new OverviewItem(OverviewItemType.Value, Scanning.StatusCodeGroup.MissingOrEmpty, this.EmptyItemOrder, true, false);
        return new OverviewItem(value, 0, false);
      }
    }

    /// <summary>
    /// Uses the same counting scheme as StringValueGroup, keyed by integer, with the value itself
    /// used as the node's order.
    /// </summary>
    private class IntValueGroup : OverviewGroupBase
    {
      protected readonly Dictionary<int, OverviewItem> Values;

      public IntValueGroup(OverviewItem item)
        : base(item)
      {
        this.Values = new Dictionary<int, OverviewItem>();
      }

      public virtual void Add(int value)
      {
        OverviewItem overviewValue;
        if (this.Values.TryGetValue(value, out overviewValue))
        {
          ++overviewValue.Count;
        }
        else
        {
          OverviewItem newItem = this.CreateOverviewItem(value);
          this.Item.AddChild(newItem);
          this.Values[value] = newItem;
        }
      }

      protected virtual OverviewItem CreateOverviewItem(int value)
      {
        return new OverviewItem(value.ToString(), value, false);
      }
    }

    /// <summary>
    /// Collapses every level above 10 into one bucket, e.g. levels 11 and 15 both count under the
    /// over-ten entry, which has order 12.
    /// </summary>
    private class LevelValueGroup : IntValueGroup
    {
      public LevelValueGroup(OverviewItem item)
        : base(item)
      {
      }

      public override void Add(int value)
      {
        if (value > 10)
          value = -1;
        base.Add(value);
      }

      protected override OverviewItem CreateOverviewItem(int value)
      {
        if (value == -1)
          return new OverviewItem(OverviewItemType.Value, Scanning.StatusCodeGroup.LevelMore10, 12, true, true);
        return base.CreateOverviewItem(value);
      }
    }

    /// <summary>
    /// Groups status codes in two tiers: a class node per leading digit, each holding a
    /// StringValueGroup that counts the exact status texts.
    /// </summary>
    private class StatusCodeGroup : OverviewGroupBase
    {
      private readonly Dictionary<int, StringValueGroup> Groups;

      public StatusCodeGroup(OverviewItem overviewValue)
        : base(overviewValue)
      {
        this.Groups = new Dictionary<int, StringValueGroup>();
      }

      /// <summary>
      /// The key is the hundreds digit for codes 100 to 999, e.g. 404 gives 4. A missing code, or
      /// one like 99 or 1000 whose digit falls outside 1 to 9, goes to key -1, the other-status
      /// group. An existing class only has its count raised; a new one gets a node and an inner
      /// group.
      /// </summary>
      public void Add(int? statusCode, string value)
      {
        StringValueGroup group;
        int key = -1;
        if (statusCode.HasValue)
        {
          int num = statusCode.Value / 100;
          if (num >= 1 && num <= 9)
            key = num;
        }
        if (this.Groups.TryGetValue(key, out group))
        {
          ++group.Item.Count;
        }
        else
        {
          OverviewItem overviewItem = this.CreateOverviewItem(key);
          this.Item.AddChild(overviewItem);
          group = new StringValueGroup(overviewItem, 1);
          this.Groups[key] = group;
        }
        group.Add(value);
      }

      /// <summary>
      /// Keys 1 to 5 get their named class caption and keys 6 to 9 a text caption built from the
      /// digit; each uses the key as its order, which the status-code regex filter later reads
      /// back. The other-status group has order 10.
      /// </summary>
      private OverviewItem CreateOverviewItem(int groupKey)
      {
        OverviewItem overviewItem;
        switch (groupKey)
        {
          case -1:
            overviewItem = new OverviewItem(OverviewItemType.Value, Scanning.StatusCodeGroup.OtherStatusCode, 10, true, false);
            break;
          case 1:
          case 2:
          case 3:
          case 4:
          case 5:
            overviewItem = new OverviewItem(OverviewItemType.Value, this.GetCaption(groupKey), groupKey, false, false);
            break;
          case 6:
          case 7:
          case 8:
          case 9:
            overviewItem = new OverviewItem(groupKey
                                            + "ю.", groupKey, false);
            break;
          default:
            throw new Exception("╬с╟Ёхтшрш "
                                + groupKey);
        }
        return overviewItem;
      }

      /// <summary>
      /// Maps keys 1 to 5 to the named status classes; any other key throws.
      /// </summary>
      private Scanning.StatusCodeGroup GetCaption(int groupKey)
      {
        switch (groupKey)
        {
          case 1:
            return Scanning.StatusCodeGroup.Informational_1xx;
          case 2:
            return Scanning.StatusCodeGroup.Success_2xx;
          case 3:
            return Scanning.StatusCodeGroup.Redirection_3xx;
          case 4:
            return Scanning.StatusCodeGroup.ClientError_4xx;
          case 5:
            return Scanning.StatusCodeGroup.ServerError_5xx;
          default:
            throw new Exception("╬с╟Ёхтшрш "
                                + groupKey);
        }
      }
    }

    /// <summary>
    /// One clipboard row: the node's text, its depth and optional column values, where null means
    /// an empty cell.
    /// </summary>
    private class CopyModel
    {
      public string Text { get; private set; }

      public int Level { get; private set; }

      public int? Count { get; set; }

      public int? ItemCount { get; set; }

      public float? Percent { get; set; }

      public CopyModel(string text, int level)
      {
        this.Text = text;
        this.Level = level;
      }
    }
  }
}
