/*
 * Backs a settings tab where the user picks which scan parameters to collect, shown as a checkbox
 * tree of group nodes and parameter nodes. Initialize builds the fixed tree and sets each
 * parameter node's check state from a set of types. It then exposes the root through Parameters
 * and flattens the parameter-carrying nodes into a list that feeds TotalCount and SelectedCount.
 * Every node's PropertyChanged is routed to a private event that recounts the selection, and
 * GetChecked walks the tree back into a set of types. Selecting a node builds its info panel and
 * attaches localized, severity-styled issue entries taken from the error provider.
 */
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Types;
using VelneRio.ViewModels;
using VelneRio.ViewModels.Dialogs;
using System.ComponentModel;
using System;
using System.Windows.Input;
using VelneRio.Properties;

namespace Scanning
{
    /// <summary>
    /// Registers under ScanSettingType.Parameters and can be reset to presets; its tree, flat list
    /// and counts only exist after Initialize has run.
    /// </summary>
    sealed class ParametersTabViewModel : SettingsTab
    {
        /// <summary>
        /// Supplies issue records per parameter type; GetErrors may return null, and both lookups
        /// in UpdateParameterInfo skip such results.
        /// </summary>
        private readonly IErrorInfoProvider _errorsInfo;

        /// <summary>
        /// Maps each severity to a WPF style for issue entries; Ignoring maps to null, and any
        /// severity outside these four keys makes the lookup in ErrorsInfoToView throw.
        /// </summary>
        private readonly Dictionary<SeverityType, System.Windows.Style> _severityStyles;

        /// <summary>
        /// Top of the tree built by Initialize and null until then, so GetChecked needs Initialize
        /// to have run first.
        /// </summary>
        private ParameterNode _root;

        /// <summary>
        /// Flat depth-first list of every node that carries a Parameter value, including nodes
        /// nested under another parameter, such as InternalLinks under OutgoingLinks; both counts
        /// are taken from it.
        /// </summary>
        private List<ParameterNode> _parameterViewList;

        /// <summary>
        /// Bound collection for the view; it holds only the root, so the tree shows a single top
        /// node.
        /// </summary>
        private List<ParameterNode> _parameters;

        private ParameterNode _selectedParameter;

        private ScanItemInfo _parameterInfo;

        /// <summary>
        /// Number of parameter-carrying nodes; it is set once per Initialize and does not change
        /// with check states.
        /// </summary>
        private int _totalCount;

        /// <summary>
        /// Number of entries in the flat list whose check state is not false; recounted on every
        /// node property change.
        /// </summary>
        private int _selectedCount;

        public override object TypeKey
        {
            get { return ScanSettingType.Parameters; }
        }

        public override string GetTabName()
        {
            return Resources.ScanSettings_Tab_Button_Parameters;
        }

        public override bool IsResettable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Runs the base reset, then rebuilds the whole tree from the preset set, discarding the
        /// user's current check states.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            Initialize(parameters: Presets.Scan.Parameters());
        }

        /// <summary>
        /// Raised by OnPropertyChanged; Initialize detaches UpdateSelectedCount before rebuilding
        /// and attaches it again afterwards, so the handler stays subscribed exactly once across
        /// repeated calls.
        /// </summary>
        private event System.Action CheckBoxChanged;

        public ICommand SpaceClickCommand { get; private set; }

        public List<ParameterNode> Parameters
        {
            get { return _parameters; }
            set { SetProperty(ref _parameters, value, "Parameters", null); }
        }

        public ParameterNode SelectedParameter
        {
            get { return _selectedParameter; }
            // UpdateParameterInfo is handed to SetProperty as the change callback that rebuilds
            // the info panel for the newly selected node.
            set { SetProperty(ref _selectedParameter, value, "SelectedParameter", UpdateParameterInfo); }
        }

        public ScanItemInfo ParameterInfo
        {
            get { return _parameterInfo; }
            set { SetProperty(ref _parameterInfo, value, "ParameterInfo", null); }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set { SetProperty(ref _totalCount, value, "TotalCount", null); }
        }

        public int SelectedCount
        {
            get { return _selectedCount; }
            set { SetProperty(ref _selectedCount, value, "SelectedCount", null); }
        }

        public ParametersTabViewModel(IErrorInfoProvider errorsInfo)
        {
            _errorsInfo = errorsInfo;

            // The command argument is ignored; only the current selection is used.
            SpaceClickCommand = new RelayCommand(position =>
            {
                OnSpaceClick();
            });

            // Styles are read from application-level resources, so construction needs a running
            // WPF Application that holds these keys.
            _severityStyles = new Dictionary<SeverityType, System.Windows.Style>();

            _severityStyles.Add(SeverityType.Error, (System.Windows.Style)System.Windows.Application.Current.Resources["ParameterErrorStyle"]);

            _severityStyles.Add(SeverityType.Warning, (System.Windows.Style)System.Windows.Application.Current.Resources["ParameterWarningStyle"]);
            
            _severityStyles.Add(SeverityType.Notice, (System.Windows.Style)System.Windows.Application.Current.Resources["ParameterNoticeStyle"]);

            // Ignoring gets no style; records of that severity are still listed, with a null
            // style.
            _severityStyles.Add(SeverityType.Ignoring, null);
        }

        public void Initialize(HashSet<ParameterType> parameters)
        {
            // Removing a handler that is not subscribed does nothing, so this is harmless on the
            // first call. While it is detached, changes raised during ApplyChecked cannot trigger
            // a recount against a flat list that is still null or belongs to the previous tree.
            CheckBoxChanged -= UpdateSelectedCount;

            // Adds five fixed types to the caller's own set, so their nodes always start checked;
            // those nodes are built below with checkboxes disabled. A null set throws here.
            parameters.Add(ParameterType.Position);
            parameters.Add(ParameterType.URL);
            parameters.Add(ParameterType.StatusCode);
            parameters.Add(ParameterType.ContentType);
            parameters.Add(ParameterType.Issues);

            // Builds the fixed layout. The nodes built with a parameter argument number 50:
            // General 8, Indexation 8, Tags 9, Content 20, Links 4 and Special 1. Content's three
            // subgroups start collapsed.
            _root = new ParameterNode(type: ParametersGroupType.Parameters, checkBoxIsEnabled: true, isExpanded: true)
            {
                Children = new List<ParameterNode>()
                {
                    new ParameterNode(type: ParametersGroupType.General, checkBoxIsEnabled: true, isExpanded: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameter: ParameterType.Position, checkBoxIsEnabled: false, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.URL, checkBoxIsEnabled: false, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.StatusCode, checkBoxIsEnabled: false, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.ContentType, checkBoxIsEnabled: false, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.Issues, checkBoxIsEnabled: false, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.Level, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.ResponseTime, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.ContentDownloadTime, checkBoxIsEnabled: true, isExpanded: true)
                       }
                    },
                    new ParameterNode(type: ParametersGroupType.Indexation, checkBoxIsEnabled: true, isExpanded: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameter: ParameterType.RobotsTxt, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.Redirects, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.TargetRedirect, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.CanonicalURL, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.MetaRefresh, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.XRobotsTag, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.MetaRobots, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.CanonicalChains, checkBoxIsEnabled: true, isExpanded: true)
                       }
                    },
                    new ParameterNode(type: ParametersGroupType.Tags, checkBoxIsEnabled: true, isExpanded: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameter: ParameterType.Title, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.TitleLength, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.Description, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.DescriptionLength, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.Keywords, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.KeywordsLength, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.BaseTagURL, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(type: ParametersGroupType.LinksNextPrev, checkBoxIsEnabled: true, isExpanded: true)
                            {
                                Children = new List<ParameterNode>()
                                { 
                                    new ParameterNode(parameter: ParameterType.LinkNext, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.LinkPrev, checkBoxIsEnabled: true, isExpanded: true)
                                }
                            }
                        }
                    },
                    new ParameterNode(type: ParametersGroupType.Content, checkBoxIsEnabled: true, isExpanded: true)
                    {
                        Children = new List<ParameterNode>()
                        { 
                            new ParameterNode(type: ParametersGroupType.Headers, checkBoxIsEnabled: true, isExpanded: false)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameter: ParameterType.H1Value, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.H1ValueLength, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.H1, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.H2, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.H3, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.H4, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.H5, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.H6, checkBoxIsEnabled: true, isExpanded: true)
                                }
                            },
                            new ParameterNode(type: ParametersGroupType.Size, checkBoxIsEnabled: true, isExpanded: false)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameter: ParameterType.HTMLSize, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.ContentSize, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.TextHTMLRatio, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.AllTextCharacters, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.AllTextWords, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.ParagraphCharacters, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.ParagraphWords, checkBoxIsEnabled: true, isExpanded: true)
                                }
                            },
                            new ParameterNode(type: ParametersGroupType.UniqueHashes, checkBoxIsEnabled: true, isExpanded: false)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameter: ParameterType.PageHash, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.BodyContentHash, checkBoxIsEnabled: true, isExpanded: true) 
                                }
                            },
                            new ParameterNode(parameter: ParameterType.Images, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.ContentLength, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.ContentEncoding, checkBoxIsEnabled: true, isExpanded: true)
                        }
                      
                    },
                    new ParameterNode(type: ParametersGroupType.Links, checkBoxIsEnabled: true, isExpanded: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameter: ParameterType.IncomingLinks, checkBoxIsEnabled: true, isExpanded: true),
                            new ParameterNode(parameter: ParameterType.OutgoingLinks, checkBoxIsEnabled: true, isExpanded: true)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameter: ParameterType.InternalLinks, checkBoxIsEnabled: true, isExpanded: true),
                                    new ParameterNode(parameter: ParameterType.ExternalLinks, checkBoxIsEnabled: true, isExpanded: true)
                                }
                            }
                        }
                    },
                    new ParameterNode(type: ParametersGroupType.Special, checkBoxIsEnabled: true, isExpanded: true)
                    {
                        Children = new List<ParameterNode>()
                        { 
                            new ParameterNode(parameter: ParameterType.PageRank, checkBoxIsEnabled: true, isExpanded: true)
                        }

                    }
                }
            };

            _root.AttachChildren();

            // Attaches OnPropertyChanged to each node as it goes, parents before their children.
            ApplyChecked(_root, parameters);

            // Sets Parameters, which is bound to the view, to a new list holding only the new
            // root, so the view shows the rebuilt tree.
            Parameters = new List<ParameterNode>() { _root };

            _parameterViewList = new List<ParameterNode>();

            // Must run before TotalCount is set and before the handler is attached again, because
            // both depend on the new flat list.
            Append(_root, _parameterViewList);

            // With the tree above this is 50; group nodes only count if they carry a Parameter
            // value.
            TotalCount = _parameterViewList.Count;

            CheckBoxChanged += UpdateSelectedCount;

            // Called once explicitly, because any changes made while the handler was detached did
            // not trigger a recount.
            UpdateSelectedCount();
        }

        /// <summary>
        /// Reverse of ApplyChecked: walks the tree into a fresh set, so the caller may keep or
        /// change the result without affecting the tree.
        /// </summary>
        public HashSet<ParameterType> GetChecked()
        {
            var parameters = new HashSet<ParameterType>();

            AppendChecked(_root, parameters);

            return parameters;
        }

        /// <summary>
        /// Depth-first. A node with a Parameter is checked exactly when the set contains it, and a
        /// group node's state is left alone. Every node, group or not, gets OnPropertyChanged, and
        /// recursion stops at nodes whose Children is null.
        /// </summary>
        private void ApplyChecked(ParameterNode parentParameterView, HashSet<ParameterType> parameters)
        {
            if (parentParameterView.Parameter.HasValue)
            {
                parentParameterView.IsChecked = parameters.Contains(parentParameterView.Parameter.Value);
            }

            parentParameterView.PropertyChanged += OnPropertyChanged;

            if (parentParameterView.Children == null)
            {
                return;
            }

            foreach (var parameterView in parentParameterView.Children)
            {
                ApplyChecked(parameterView, parameters);
            }
        }

        /// <summary>
        /// A node's parameter is added when its check state is anything other than false. The walk
        /// descends into children whatever the parent's state, so checked children of an unchecked
        /// parent are still returned.
        /// </summary>
        private void AppendChecked(ParameterNode parentParameterView, HashSet<ParameterType> parameters)
        {
            if (parentParameterView.IsChecked != false && parentParameterView.Parameter.HasValue)
            {
                parameters.Add(parentParameterView.Parameter.Value);
            }

            if (parentParameterView.Children == null)
            {
                return;
            }

            foreach (var parameterView in parentParameterView.Children)
            {
                AppendChecked(parameterView, parameters);
            }
        }

        /// <summary>
        /// Starts from the node's own display data and overwrites its Errors only when a non-empty
        /// list of issue entries is found.
        /// </summary>
        private void UpdateParameterInfo(ParameterNode parameterView)
        {
            ScanItemInfo parameterInfo = parameterView.BuildDisplay();

            if (parameterView.Parameter.HasValue)
            {
                // A null or empty result leaves the Errors from BuildDisplay in place, and so does
                // a list whose records all have Unknown severity, since they convert to nothing.
                List<IssueRecord> errorsInfo = _errorsInfo.GetErrors(parameterView.Parameter.Value);

                if (errorsInfo != null)
                {
                    if (errorsInfo.Count > 0)
                    {
                        var errors = ErrorsInfoToView(errorsInfo);

                        if (errors.Count > 0)
                        {
                            parameterInfo.Errors = errors;
                        }
                    }
                }
            }

            // For a group, collects every parameter type in its subtree and merges their issues.
            // For example, Headers yields the eight H types. If a node has both Parameter and
            // GroupType, this replaces the errors set above, but only when the merged list is
            // non-empty.
            if (parameterView.GroupType.HasValue)
            {
                HashSet<ParameterType> parameters = new HashSet<ParameterType>();

                AppendTypes(parameterView, parameters);

                // Null results from the provider are dropped before flattening; records returned
                // for different types are kept side by side, not deduplicated.
                var errorsInfoParameter = parameters.Select(e => _errorsInfo.GetErrors(e)).Where(e => e != null).SelectMany(e => e).ToList();

                var errors = ErrorsInfoToView(errorsInfoParameter);

                if (errors.Count > 0)
                {
                    parameterInfo.Errors = errors;
                }
            }

            // Assigned only after the errors are attached, so the view receives the finished info
            // in one change.
            ParameterInfo = parameterInfo;
        }

        private void OnSpaceClick()
        {
            // Does nothing when nothing is selected.
            SelectedParameter?.RefreshCheckState();
        }

        /// <summary>
        /// Converts issue records into display descriptors; a null list throws, while an empty one
        /// yields an empty list.
        /// </summary>
        private List<SettingDescriptor> ErrorsInfoToView(List<IssueRecord> f)
        {
            if (f == null)
            {
                throw new System.ArgumentNullException("f");
            }

            var resources = Resources.ResourceManager;

            // Drops Unknown severity, then orders by the severity enum's numeric value, highest
            // first, and then by Error.
            var errorsView = f.Where(e => e.Severity != SeverityType.Unknown).OrderByDescending(e => e.Severity).ThenBy(e => e.Error).
                Select(e =>
            {
                // Keys come from Error's string form: a value that formats as X reads its name
                // from ErrorX and its info from ErrorXBody. ResourceManager.GetString returns null
                // for a missing key.
                var error = string.Format("Error{0}", e.Error);

                return new SettingDescriptor(name: resources.GetString(error), info: resources.GetString(error + "Body"), style: _severityStyles[e.Severity]);
            });

            // ToList runs the deferred query here, so a severity missing from _severityStyles
            // throws at this point.
            return errorsView.ToList();
        }

        /// <summary>
        /// Uses the same not-false rule as AppendChecked, so with each type appearing once in the
        /// tree, SelectedCount equals the size of GetChecked's result.
        /// </summary>
        private void UpdateSelectedCount()
        {
            SelectedCount = _parameterViewList.Count(e => e.IsChecked != false);
        }

        /// <summary>
        /// Collects parameter-carrying nodes depth-first, parents before children, and still
        /// descends into the children of a parameter node.
        /// </summary>
        private void Append(ParameterNode parentParameterView, List<ParameterNode> parameterViewList)
        {
            if (parentParameterView.Parameter.HasValue)
            {
                parameterViewList.Add(parentParameterView);
            }

            if (parentParameterView.Children != null)
            {
                foreach (var parameterView in parentParameterView.Children)
                {
                    Append(parameterView, parameterViewList);
                }
            }
        }

        /// <summary>
        /// Like Append, but gathers types whatever their check state; UpdateParameterInfo uses it
        /// to find every parameter under a selected group.
        /// </summary>
        private void AppendTypes(ParameterNode parentParameterView, HashSet<ParameterType> parameters)
        {
            if (parentParameterView.Parameter.HasValue)
            {
                parameters.Add(parentParameterView.Parameter.Value);
            }

            if (parentParameterView.Children != null)
            {
                foreach (var parameterView in parentParameterView.Children)
                {
                    AppendTypes(parameterView, parameters);
                }
            }
        }

        /// <summary>
        /// Reacts to any property change on any node, not only check-state changes, and triggers a
        /// recount through CheckBoxChanged.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckBoxChanged?.Invoke();
        }
    }
}
