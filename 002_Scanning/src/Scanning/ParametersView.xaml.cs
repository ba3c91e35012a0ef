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
    sealed class ParametersTabViewModel : SettingsTab
    {
        private readonly IErrorInfoProvider _errorsInfo;

        private readonly Dictionary<SeverityType, System.Windows.Style> _severityStyles;

        private ParameterNode _root;

        private List<ParameterNode> _parameterViewList;

        private List<ParameterNode> _parameters;

        private ParameterNode _selectedParameter;

        private ScanItemInfo _parameterInfo;

        private int _totalCount;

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

        public override void Reset()
        {
            base.Reset();

            // Initialize adds the core parameters to the preset set it receives.
            Initialize(parameters: Presets.Scan.GetParameters());
        }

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

            // The command parameter is ignored. The action always works on the current selection.
            SpaceClickCommand = new RelayCommand(position =>
            {
                OnSpaceClick();
            });

            _severityStyles = new Dictionary<SeverityType, System.Windows.Style>();

            _severityStyles.Add(SeverityType.Error, (System.Windows.Style)System.Windows.Application.Current.Resources["ParameterErrorStyle"]);

            _severityStyles.Add(SeverityType.Warning, (System.Windows.Style)System.Windows.Application.Current.Resources["ParameterWarningStyle"]);
            
            _severityStyles.Add(SeverityType.Notice, (System.Windows.Style)System.Windows.Application.Current.Resources["ParameterNoticeStyle"]);

            // Ignoring needs an entry, even with no style, so the lookup in ErrorsInfoToView finds
            // the key for that severity.
            _severityStyles.Add(SeverityType.Ignoring, null);
        }

        public void Initialize(HashSet<ParameterType> parameters)
        {
            // Unsubscribe before rebuilding so that ApplyChecked can set every node's IsChecked
            // without recounting once per node, and so that repeated calls from Reset never add a
            // second handler. The handler is attached again once the tree and the flat list are
            // complete.
            CheckBoxChanged -= UpdateSelectedCount;

            // These five core parameters are forced into the set, so their nodes always start
            // checked whatever the caller passed. The caller's set is changed in place.
            parameters.Add(ParameterType.Position);
            parameters.Add(ParameterType.URL);
            parameters.Add(ParameterType.StatusCode);
            parameters.Add(ParameterType.ContentType);
            parameters.Add(ParameterType.Issues);

            _root = new ParameterNode(parametersGroupType: ParametersGroupType.Parameters, isGroupProps: true, isChecked: true)
            {
                Children = new List<ParameterNode>()
                {
                    new ParameterNode(parametersGroupType: ParametersGroupType.General, isGroupProps: true, isChecked: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameterType: ParameterType.Position, isReadOnly: false, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.URL, isReadOnly: false, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.StatusCode, isReadOnly: false, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.ContentType, isReadOnly: false, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.Issues, isReadOnly: false, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.Level, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.ResponseTime, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.ContentDownloadTime, isReadOnly: true, isChecked: true)
                       }
                    },
                    new ParameterNode(parametersGroupType: ParametersGroupType.Indexation, isGroupProps: true, isChecked: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameterType: ParameterType.RobotsTxt, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.Redirects, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.TargetRedirect, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.CanonicalURL, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.MetaRefresh, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.XRobotsTag, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.MetaRobots, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.CanonicalChains, isReadOnly: true, isChecked: true)
                       }
                    },
                    new ParameterNode(parametersGroupType: ParametersGroupType.Tags, isGroupProps: true, isChecked: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameterType: ParameterType.Title, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.TitleLength, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.Description, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.DescriptionLength, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.Keywords, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.KeywordsLength, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.BaseTagURL, isReadOnly: true, isChecked: true),
                            new ParameterNode(parametersGroupType: ParametersGroupType.LinksNextPrev, isGroupProps: true, isChecked: true)
                            {
                                Children = new List<ParameterNode>()
                                { 
                                    new ParameterNode(parameterType: ParameterType.LinkNext, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.LinkPrev, isReadOnly: true, isChecked: true)
                                }
                            }
                        }
                    },
                    new ParameterNode(parametersGroupType: ParametersGroupType.Content, isGroupProps: true, isChecked: true)
                    {
                        Children = new List<ParameterNode>()
                        { 
                            new ParameterNode(parametersGroupType: ParametersGroupType.Headers, isGroupProps: true, isChecked: false)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameterType: ParameterType.H1Value, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.H1ValueLength, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.H1, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.H2, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.H3, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.H4, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.H5, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.H6, isReadOnly: true, isChecked: true)
                                }
                            },
                            new ParameterNode(parametersGroupType: ParametersGroupType.Size, isGroupProps: true, isChecked: false)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameterType: ParameterType.HTMLSize, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.ContentSize, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.TextHTMLRatio, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.AllTextCharacters, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.AllTextWords, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.ParagraphCharacters, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.ParagraphWords, isReadOnly: true, isChecked: true)
                                }
                            },
                            new ParameterNode(parametersGroupType: ParametersGroupType.UniqueHashes, isGroupProps: true, isChecked: false)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameterType: ParameterType.PageHash, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.BodyContentHash, isReadOnly: true, isChecked: true) 
                                }
                            },
                            new ParameterNode(parameterType: ParameterType.Images, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.ContentLength, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.ContentEncoding, isReadOnly: true, isChecked: true)
                        }
                      
                    },
                    new ParameterNode(parametersGroupType: ParametersGroupType.Links, isGroupProps: true, isChecked: true)
                    {
                        Children = new List<ParameterNode>()
                        {
                            new ParameterNode(parameterType: ParameterType.IncomingLinks, isReadOnly: true, isChecked: true),
                            new ParameterNode(parameterType: ParameterType.OutgoingLinks, isReadOnly: true, isChecked: true)
                            {
                                Children = new List<ParameterNode>()
                                {
                                    new ParameterNode(parameterType: ParameterType.InternalLinks, isReadOnly: true, isChecked: true),
                                    new ParameterNode(parameterType: ParameterType.ExternalLinks, isReadOnly: true, isChecked: true)
                                }
                            }
                        }
                    },
                    new ParameterNode(parametersGroupType: ParametersGroupType.Special, isGroupProps: true, isChecked: true)
                    {
                        Children = new List<ParameterNode>()
                        { 
                            new ParameterNode(parameterType: ParameterType.PageRank, isReadOnly: true, isChecked: true)
                        }

                    }
                }
            };

            _root.AttachChildren();

            // Only nodes with a Parameter take their checked state from the set. Group nodes keep
            // the isChecked given in the tree above. Every node, groups included, is also
            // subscribed to PropertyChanged here.
            ApplyChecked(_root, parameters);

            Parameters = new List<ParameterNode>() { _root };

            _parameterViewList = new List<ParameterNode>();

            // The flat list holds only nodes that carry a Parameter, so groups are never counted.
            // OutgoingLinks has both a Parameter and children, so it is counted along with its two
            // children.
            Append(_root, _parameterViewList);

            // For example, General has 8 parameter nodes, so that group alone adds 8 to the total.
            TotalCount = _parameterViewList.Count;

            CheckBoxChanged += UpdateSelectedCount;

            // This runs once by hand because the handler was detached while the checked states
            // were applied.
            UpdateSelectedCount();
        }

        /// <summary>
        /// Returns a new set each call, built from the current tree.
        /// </summary>
        public HashSet<ParameterType> GetChecked()
        {
            var parameters = new HashSet<ParameterType>();

            AppendChecked(_root, parameters);

            return parameters;
        }

        /// <summary>
        /// Walks the whole tree depth first. It both applies the checked state and hooks the change
        /// handler, so it must run exactly once per newly built tree.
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
        /// Depth-first collection of every checked Parameter, including those under unchecked
        /// groups, because groups themselves are not tested here.
        /// </summary>
        private void AppendChecked(ParameterNode parentParameterView, HashSet<ParameterType> parameters)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) node counts as checked
            // here. Only an explicit false excludes it.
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

        private void UpdateParameterInfo(ParameterNode parameterView)
        {
            // Errors stay unset on the built info when no issues are found, rather than being set
            // to an empty list.
            ScanItemInfo parameterInfo = parameterView.BuildDisplay();

            if (parameterView.Parameter.HasValue)
            {
                List<IssueRecord> errorsInfo = _errorsInfo.GetErrors(parameterView.Parameter.Value);

                // GetErrors may return null for a parameter. That means no issues, the same as an
                // empty list.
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

            // A group shows the issues of every parameter beneath it, at any depth. If a node had
            // both a Parameter and a group type, this result would replace the one set above.
            if (parameterView.ParametersGroupType.HasValue)
            {
                HashSet<ParameterType> parameters = new HashSet<ParameterType>();

                AppendTypes(parameterView, parameters);

                // Null lists from the provider are skipped. Issues returned for several parameters
                // are not merged, so the same issue can appear more than once.
                var errorsInfoParameter = parameters.Select(e => _errorsInfo.GetErrors(e)).Where(e => e != null).SelectMany(e => e).ToList();

                var errors = ErrorsInfoToView(errorsInfoParameter);

                if (errors.Count > 0)
                {
                    parameterInfo.Errors = errors;
                }
            }

            ParameterInfo = parameterInfo;
        }

        private void OnSpaceClick()
        {
            // Does nothing when no entry is selected.
            SelectedParameter?.RefreshCheckState();
        }

        private List<SettingDescriptor> ErrorsInfoToView(List<IssueRecord> f)
        {
            if (f == null)
            {
                throw new System.ArgumentNullException("f");
            }

            var resources = Resources.ResourceManager;

            // Unknown severity is filtered out first because _severityStyles has no key for it,
            // and the lookup below would throw. Entries are sorted by highest severity value
            // first, then by error value.
            var errorsView = f.Where(e => e.Severity != SeverityType.Unknown).OrderByDescending(e => e.Severity).ThenBy(e => e.Error).
                Select(e =>
            {
                // Resource keys are built as "Error" followed by the error value, with "Body"
                // appended for the message text. A missing key gives a null title or body from
                // ResourceManager.GetString.
                var error = string.Format("Error{0}", e.Error);

                return new SettingDescriptor(title: resources.GetString(error), bodyMessage: resources.GetString(error + "Body"), style: _severityStyles[e.Severity]);
            });

            return errorsView.ToList();
        }

        private void UpdateSelectedCount()
        {
            // This uses the same rule as AppendChecked: null counts as selected. It counts the
            // flat list, so checking a group node alone never changes the number.
            SelectedCount = _parameterViewList.Count(e => e.IsChecked != false);
        }

        /// <summary>
        /// Flattens the tree in display order, keeping only nodes with a Parameter.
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
        /// Collects every Parameter under a node, whatever its checked state.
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

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any node triggers a recount, not only IsChecked.
            CheckBoxChanged?.Invoke();
        }
    }
}
