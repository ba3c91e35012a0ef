/*
 * Builds a graph of LinkModel rows for a PageRank view from scan results, in five steps run in a
 * fixed order. The steps collect one row per URL, mark each row allowed, redirected or dead, read
 * outgoing links from the database, turn them into incoming links, and then resolve redirects and
 * mark dead-end or unlinked pages. The public LoadLinks drives the steps and keeps the current
 * step index in the shared PRServiceState, so a paused or stopped run returns null and a later
 * call resumes at that step. Rows pass between steps through the _links list and the state's
 * URL-keyed LinksDictionary, which also lets outgoing URLs resolve to existing rows. Initialize
 * must run before LoadLinks, because building columns reads the parameter relations it stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Autofac;
using VelneRio.DomainModel.Entities;
using VelneRio.Models.Modules.PageRank;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Utils;
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs.PageRank;

namespace Scanning
{
    internal sealed class PageRankLinkLoader : IPageRankService
    {
        private readonly ISerializer _jsonService;
        private readonly IFilterService _scanFilterService;
        /// <summary>
        /// Display name and cell style for each link state. SetLinkState looks states up here, so
        /// every LinkStateType passed to it needs an entry.
        /// </summary>
        private readonly Dictionary<LinkStateType, StateStyle> _statesNames;
        /// <summary>
        /// Steps run in list order, and each one reads what the earlier ones left in _links and the
        /// state, so reordering them breaks the analysis.
        /// </summary>
        private readonly IList<PageRankStep> _steps;

        private Dictionary<PageRankParameterType, ParameterType> _parameterRelations;
        private List<ScanItemModel> _scanItems;
        /// <summary>
        /// Shared run data: step index, pause flag, selected parameters, result flags and the URL
        /// dictionary used by GetLink.
        /// </summary>
        private PRServiceState _state;

        private FillModel[] _fillModels;
        private List<LinkModel> _links;

        /// <summary>
        /// Running row number. CreateLink takes the next value for each new row, placeholders
        /// included, and FinalAnalysis reuses it to renumber the sorted rows from 1.
        /// </summary>
        private int _position;
        private bool _onlyInternalLinks;
        private bool _onlyForPagesOnTab;

        private HashSet<string> _ignoreURLs;

        public PageRankLinkLoader(ISerializer jsonService, ISeverityStyleProvider styleProvider, IFilterService scanFilterService)
        {
            _jsonService = jsonService;
            _scanFilterService = scanFilterService;

            _statesNames = new Dictionary<LinkStateType, StateStyle>
            {
                [LinkStateType.Allowed] = new StateStyle
                {
                    Name = Resources.PageRank_LinkState_TextBlock_Allowed,
                    Style = styleProvider.GetStyle(SeverityType.Ignoring)
                },
                [LinkStateType.DeadNode] = new StateStyle
                {
                    Name = Resources.PageRank_LinkState_TextBlock_DeadNode,
                    Style = styleProvider.GetStyle(SeverityType.Error)
                },
                [LinkStateType.Redirected] = new StateStyle
                {
                    Name = Resources.PageRank_LinkState_TextBlock_Redirected,
                    Style = styleProvider.GetStyle(SeverityType.Warning)
                },
                [LinkStateType.Unlinked] = new StateStyle
                {
                    Name = Resources.PageRank_LinkState_TextBlock_Unlinked,
                    Style = styleProvider.GetStyle(SeverityType.Notice)
                }
            };
            _steps = new List<PageRankStep>
            {
                new PageRankStep(LoadLinks, () => Resources.PageRank_Status_TextBlock_LoadLinks),
                new PageRankStep(BaseAnalysis, () => Resources.PageRank_Status_TextBlock_BaseAnalysis),
                new PageRankStep(LoadOutgoingLinks, () => Resources.PageRank_Status_TextBlock_LoadOutgoingLinks),
                new PageRankStep(LoadIncomingLinks, () => Resources.PageRank_Status_TextBlock_LoadIncomingLinks),
                new PageRankStep(FinalAnalysis, () => Resources.PageRank_Status_TextBlock_FinalAnalysis)
            };
        }

        public void Initialize(Dictionary<PageRankParameterType, ParameterType> parameterRelations)
        {
            _parameterRelations = parameterRelations;
        }

        /// <summary>
        /// Runs the steps starting at _state.InitializedStepIndex rather than at zero. The options
        /// are re-read from the state on every call, so a resumed run uses the current settings.
        /// </summary>
        public List<LinkModel> LoadLinks(ScanModel scanModel, PRServiceState state)
        {
            _scanItems = scanModel.Items;
            _state = state;
            _onlyInternalLinks = _state.OnlyInternalLinks;
            _onlyForPagesOnTab = _state.OnlyForPagesOnTab;
            _ignoreURLs = _state.IgnoreURLs;

            if (_scanItems is null)
            {
                throw new ParametersException(Resources.PageRank_Status_ParametersException_Empthy);
            }

            // The index lives in the state and only advances after a step returns true, so a pause
            // or a failed step leaves it on the step to run next time. For example, a pause inside
            // LoadOutgoingLinks (index 2) resumes there with the _links already built.
            for (; _state.InitializedStepIndex < _steps.Count; _state.InitializedStepIndex++)
            {
                if (_state.IsPaused)
                {
                    return null;
                }

                var step = _steps[_state.InitializedStepIndex];

                // Progress is reported as step number out of total, e.g. 3 of 5 while outgoing
                // links load.
                SetMainServiceHandler(_state.InitializedStepIndex + 1, step.GetStatus);

                if (!step.Condition())
                {
                    return null;
                }

                Thread.Sleep(100);
            }

            // The dictionary is cleared only after every step has finished, because resumed calls
            // and later steps still resolve URLs through it.
            _state.LinksDictionary = null;

            return _links;
        }

        /// <summary>
        /// Returns whatever the last run left in _links, which is null before any run has built
        /// rows.
        /// </summary>
        public List<LinkModel> GetLinks()
        {
            return _links;
        }

        /// <summary>
        /// First step: picks the scan items to analyse and creates one LinkModel per unique URL.
        /// Returning false stops the run, and a flag on the state records why.
        /// </summary>
        private bool LoadLinks()
        {
            var scanItems = _scanItems.AsQueryable();

            if (_onlyInternalLinks)
            {
                scanItems = scanItems.Where(x => x.IsInternal);
            }

            var scanItemsList = scanItems.ToList();

            if (_onlyForPagesOnTab && _state.TargetTab == TabType.Filters)
            {
                // Items come from the filter service only when a filter is active. Otherwise the
                // list becomes empty and takes the branch below.
                scanItemsList = _scanFilterService.IsFiltered ? _scanFilterService.GetFiltered(scanItemsList) : null;
                if (scanItemsList == null)
                {
                    scanItemsList = new List<ScanItemModel>();
                }

                // The two flags tell apart a filter that matches nothing and a Filters tab with no
                // active filter.
                if (scanItemsList.Count == 0)
                {
                    if (_scanFilterService.IsFiltered)
                    {
                        _state.AllItemsAreFiltered = true;
                    }
                    else
                    {
                        _state.ItemsIsNotIsFiltered = true;
                    }

                    return false;
                }
            }

            // Several scan entries can share one URL. Only one LinkModel is kept per URL,
            // preferring an entry whose Flag is false. Ignored URLs are dropped after
            // grouping, so an ignored URL never gets a row.
            var uniqueItems = scanItemsList.Select(x => new ScanEntry(x))
                .ToList()
                .GroupBy(x => x.URL)
                .Select(x =>
                {
                    var item = x.FirstOrDefault(y => !y.Flag) ?? x.First();
                    return new { URL = x.Key, item.ScanItem };
                })
                .Where(x => !_ignoreURLs.Contains(x.URL)).ToList();

            if (_state.IsPaused)
            {
                return false;
            }

            // HasResults is set from the unique URLs left after ignored ones are dropped. Zero
            // here also leads to AllLinksAreIgnored below.
            _state.Invoke(() => _state.HasResults = uniqueItems.Count > 0);

            // The dictionary, the fill models and the position reset must come before CreateLink,
            // which reads _fillModels and increments _position, so the first row gets position 1.
            _state.LinksDictionary = new Dictionary<string, LinkModel>();
            _fillModels = GetFillModels(_state.Parameters);
            _position = 0;

            _links = uniqueItems.Select(x =>
            {
                var link = CreateLink(x.URL, x.ScanItem);
                // Registering each row by URL lets GetLink later map outgoing URLs to these rows
                // instead of making placeholders.
                _state.LinksDictionary[x.URL] = link;
                return link;
            }).ToList();

            if (_links.Count == 0)
            {
                _state.AllLinksAreIgnored = true;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Second step: gives every row a state and highlights the column that decided it. Branches
        /// are tested in order and the first match wins. For example, a page that is both
        /// disallowed and canonicalized becomes DeadNode, not Redirected.
        /// </summary>
        private bool BaseAnalysis()
        {
            // Each flag tells whether that column was selected. When it was not, the state is
            // styled on StatusCode instead, because SetLinkState looks the cell up by parameter
            // name among the columns CreateLink built.
            var hasRobotsTxtResults = _state.Parameters.Contains(PageRankParameterType.RobotsTxt);
            var hasIndexXRobotsTag = _state.Parameters.Contains(PageRankParameterType.XRobotsTag);
            var hasIndexMetaRobots = _state.Parameters.Contains(PageRankParameterType.MetaRobots);
            var hasTargetRedirect = _state.Parameters.Contains(PageRankParameterType.Refresh);
            var hasCanonicalTag = _state.Parameters.Contains(PageRankParameterType.CanonicalURL);
            var hasHttpRedirect = _state.Parameters.Contains(PageRankParameterType.TargetRedirect);

            foreach (var item in _links)
            {
                var scanItem = item.ScanItem;
                var statusCode = scanItem.StatusCode;

                if (!statusCode.HasValue)
                {
                    SetLinkState(LinkStateType.DeadNode, item, PageRankParameterType.StatusCode);
                }
                else if (scanItem.Disallowed)
                {
                    SetLinkState(LinkStateType.DeadNode, item, hasRobotsTxtResults ? PageRankParameterType.RobotsTxt : PageRankParameterType.StatusCode);
                }
                else if (scanItem.Canonicalized)
                {
                    SetLinkState(LinkStateType.Redirected, item, hasCanonicalTag ? PageRankParameterType.CanonicalURL : PageRankParameterType.StatusCode);
                }
                else if (scanItem.RefreshRedirected)
                {
                    SetLinkState(LinkStateType.Redirected, item, hasTargetRedirect ? PageRankParameterType.Refresh : PageRankParameterType.StatusCode);
                }
                else if (scanItem.Nofollow)
                {
                    var parameter = PageRankParameterType.StatusCode;

                    // XRobotsTag is checked after MetaRobots, so it decides the highlighted column
                    // when both carry nofollow or none. If neither does, StatusCode is used.
                    if (hasIndexMetaRobots && IsNofollowRobots(item.Parameters.MetaRobots.Value))
                    {
                        parameter = PageRankParameterType.MetaRobots;
                    }

                    if (hasIndexXRobotsTag && IsNofollowRobots(item.Parameters.XRobotsTag.Value))
                    {
                        parameter = PageRankParameterType.XRobotsTag;
                    }

                    SetLinkState(LinkStateType.DeadNode, item, parameter);
                }
                else
                {
                    var code = scanItem.StatusCode.Value;

                    // Example: status 200 on an HTML page is Allowed, while 200 on a non-HTML page
                    // is DeadNode, highlighted on ContentType.
                    if (code >= 200 && code <= 299)
                    {
                        if (scanItem.PageType != PageType.HTML)
                        {
                            SetLinkState(LinkStateType.DeadNode, item, PageRankParameterType.ContentType);
                        }
                        else
                        {
                            SetLinkState(LinkStateType.Allowed, item, PageRankParameterType.StatusCode);
                        }
                    }
                    else if (code >= 300 && code <= 399)
                    {
                        // A 3xx counts as a redirect only when a final status was recorded. For
                        // example, 301 with LastStatusCode 200 is Redirected, and 301 without one
                        // is DeadNode.
                        if (scanItem.LastStatusCode.HasValue)
                        {
                            SetLinkState(LinkStateType.Redirected, item, hasHttpRedirect ? PageRankParameterType.TargetRedirect : PageRankParameterType.StatusCode);
                        }
                        else
                        {
                            SetLinkState(LinkStateType.DeadNode, item, PageRankParameterType.StatusCode);
                        }
                    }
                    else
                    {
                        SetLinkState(LinkStateType.DeadNode, item, PageRankParameterType.StatusCode);
                    }
                }
            }

            // Publishes the classified rows to the state through its Invoke.
            _state.Invoke(SetFinalLinksState);

            return true;
        }

        /// <summary>
        /// Third step: reads stored anchor data for each non-dead row and resolves it to outgoing
        /// LinkModel rows. Resolution can add placeholder rows to LinksDictionary, and _links is
        /// rebuilt from that dictionary at the end.
        /// </summary>
        private bool LoadOutgoingLinks()
        {
            // Rows whose InternalLinks or ExternalLinks count is zero, missing or non-numeric skip
            // the matching database query.
            var linksWithFlags = _links.Where(x => x.LinkStateType != LinkStateType.DeadNode)
                .Select(x => new
                {
                    Link = x,
                    HasInternalLinks = GetValue(x.ScanItem, ParameterType.InternalLinks) > 0,
                    HasExternalLinks = GetValue(x.ScanItem, ParameterType.ExternalLinks) > 0
                })
                .ToArray();

            var position = 0;

            // Rows are processed in batches of 500, with a pause check per batch. For example,
            // 1200 rows give batches of 500, 500 and 200, then an empty batch ends the loop.
            while (true)
            {
                var colLink = linksWithFlags.Skip(position).Take(500).ToList();

                if (colLink.Count == 0)
                {
                    break;
                }

                position += colLink.Count;

                if (_state.IsPaused)
                {
                    return false;
                }

                var internalIds = colLink.Where(x => x.HasInternalLinks).Select(x => x.Link.ScanItem.Id).ToList();
                var externalIds = colLink.Where(x => x.HasExternalLinks).Select(x => x.Link.ScanItem.Id).ToList();

                // A separate lifetime scope per batch supplies the read-only context for that
                // batch's queries.
                using (var scope = ServiceLocator.BeginLifetimeScope())
                {
                    var repository = scope.Resolve<IReadOnlyDbContext>();
                    var linseEntities = new List<BaseDataEntity>();
                    linseEntities.AddRange(repository.Query<InternalLinksEntity>().Where(x => internalIds.Contains(x.LinkId)));
                    linseEntities.AddRange(repository.Query<ExternalLinksEntity>().Where(x => externalIds.Contains(x.LinkId)));

                    // Entities are grouped by page id, and each entity's data becomes its own
                    // AnchorLink array. A page with both internal and external data gets two
                    // arrays.
                    var anchorLinks = linseEntities
                        .GroupBy(x => x.LinkId)
                        .ToDictionary(x => x.Key, GetAnchorLinksParts);

                    foreach (var element in colLink)
                    {
                        List<AnchorLink[]> links;
                        // Pages with no stored entities keep OutgoingLinks null, which later steps
                        // treat as zero outgoing links.
                        if (anchorLinks.TryGetValue(element.Link.ScanItem.Id, out links))
                        {
                            element.Link.OutgoingLinks = GetConnectedLinks(links, element.Link);
                        }
                    }
                }
            }

            // Rebuilt from the dictionary so that placeholder rows created by GetLink during
            // resolution are included.
            _links = _state.LinksDictionary.Select(x => x.Value).ToList();

            foreach (var item in _links)
            {
                // L and the OutgoingLinks cell both get the outgoing count, or 0 when
                // OutgoingLinks is null.
                item.L = item.OutgoingLinks != null ? item.OutgoingLinks.Count : 0;

                item.Parameters.OutgoingLinks.SetValue(item.L, "N0");
            }

            return true;
        }

        /// <summary>
        /// Fourth step: reverses the outgoing edges so that each target row lists the rows pointing
        /// at it.
        /// </summary>
        private bool LoadIncomingLinks()
        {
            // Only Allowed and Redirected sources count. For example, A→C and B→C give C the list
            // [A, B]. Each source appears once per target because GetLinks removes duplicate URLs.
            var incomingLinks = _links
                .Where(x => (x.LinkStateType == LinkStateType.Allowed || x.LinkStateType == LinkStateType.Redirected) && x.OutgoingLinks != null)
                .SelectMany(x => x.OutgoingLinks.Select(y => new { Source = x, Target = y }))
                .ToList()
                .GroupBy(x => x.Target)
                .ToDictionary(x => x.Key, x => x.Select(y => y.Source).ToList());

            foreach (var pair in incomingLinks)
            {
                pair.Key.IncomingLinks = pair.Value;
            }

            // Rows that nobody links to keep IncomingLinks null and show 0.
            foreach (var item in _links)
            {
                item.Parameters.IncomingLinks.SetValue(item.IncomingLinks != null ? item.IncomingLinks.Count : 0, "N0");
            }

            return true;
        }

        /// <summary>
        /// Fifth step: marks dead ends, follows redirect chains to their first non-redirect row,
        /// moves incoming links from redirects to their targets, marks unlinked rows and renumbers.
        /// The order of the loops matters, because each one relies on states set by the one before.
        /// </summary>
        private bool FinalAnalysis()
        {
            // Any live row without outgoing links becomes a dead end. This also makes sure every
            // Redirected row left afterwards has at least one outgoing link, which the [0] lookups
            // below need.
            var deadNodesLinks = _links.Where(x => x.LinkStateType != LinkStateType.DeadNode)
                .Where(x => x.OutgoingLinks == null || x.OutgoingLinks.Count == 0)
                .ToList();

            foreach (var linkModel in deadNodesLinks)
            {
                // Styles are cleared first so that only the new deciding column stays highlighted.
                SetLinkState(linkModel);
                SetLinkState(LinkStateType.DeadNode, linkModel, PageRankParameterType.OutgoingLinks);
            }

            var redirectedLinksLinks = _links.Where(x => x.LinkStateType == LinkStateType.Redirected).ToList();

            foreach (var linkModel in redirectedLinksLinks)
            {
                // Direct case: the first outgoing link of a redirect is taken as its target unless
                // that link is itself a redirect.
                var targetLink = linkModel.OutgoingLinks[0];
                if (targetLink.LinkStateType == LinkStateType.Redirected)
                {
                    continue;
                }

                linkModel.TargetLink = targetLink;
            }

            var redirectedLinksLinks2 = redirectedLinksLinks
                .Where(x => x.TargetLink == null)
                .ToList();

            foreach (var linkModel in redirectedLinksLinks2)
            {
                var links = new List<LinkModel>();
                var item = linkModel.OutgoingLinks[0];
                // Chains are walked through each redirect's first outgoing link, and visited rows
                // are recorded. For example, A→B→C with B redirected and C allowed gives A the
                // target C. A loop such as B→D→B ends the walk with no target.
                while (!links.Contains(item))
                {
                    if (item.LinkStateType != LinkStateType.Redirected)
                    {
                        linkModel.TargetLink = item;
                        break;
                    }

                    links.Add(item);

                    item = item.OutgoingLinks[0];
                }
            }

            // Redirects whose chain never reached a non-redirect row lose their outgoing links and
            // become DeadNode with an error text in the StatusCode cell.
            var redirectedLinksLinks3 = redirectedLinksLinks2.Where(x => x.TargetLink == null).ToList();

            foreach (var linkModel in redirectedLinksLinks3)
            {
                linkModel.OutgoingLinks = null;
                linkModel.L = 0;
                linkModel.Parameters.OutgoingLinks = new NumberCell(0, null, null);
                linkModel.Parameters.StatusCode = new TextCell(Resources.PageRank_Status_Panic_TextBlock_ErrorSearchOfTheNode, null, null);

                SetLinkState(linkModel);

                SetLinkState(LinkStateType.DeadNode, linkModel, PageRankParameterType.StatusCode);
            }

            // Every Redirected row left here has a TargetLink, since those without one were turned
            // into DeadNode above.
            var linksByTargetLink = _links.Where(x => x.LinkStateType == LinkStateType.Redirected)
                .Where(x => x.IncomingLinks != null && x.IncomingLinks.Count > 0)
                .ToList();

            foreach (var linkModel in linksByTargetLink)
            {
                var incomingLinks = linkModel.TargetLink;

                if (incomingLinks.IncomingLinks is null)
                {
                    incomingLinks.IncomingLinks = linkModel.IncomingLinks;
                }
                else
                {
                    incomingLinks.IncomingLinks.AddRange(linkModel.IncomingLinks);
                    // Merged incoming lists are deduplicated by reference, so a page linking to
                    // both the redirect and its target is counted once.
                    incomingLinks.IncomingLinks = incomingLinks.IncomingLinks
                        .GroupBy(x => x)
                        .Select(x => x.First())
                        .ToList();
                }

                linkModel.Parameters.TargetLink = new TextCell(linkModel.TargetLink.Parameters.Link.Value, null, null);
                incomingLinks.Parameters.IncomingLinks = new NumberCell(incomingLinks.IncomingLinks.Count, null, null);
            }

            // Rows with no incoming links become Unlinked. This also covers rows that were
            // DeadNode, since the check ignores the current state.
            var unIncomingLinksLinks = _links
                .Where(x => x.IncomingLinks == null || x.IncomingLinks.Count == 0)
                .ToList();

            foreach (var linkModel in unIncomingLinksLinks)
            {
                SetLinkState(linkModel);

                SetLinkState(LinkStateType.Unlinked, linkModel, PageRankParameterType.IncomingLinks);
            }

            // Outgoing links to redirects are replaced by the redirects' targets and deduplicated,
            // and the count is refreshed. For example, [R, C] with R pointing to C becomes [C].
            foreach (var linkModel in _links)
            {
                if (linkModel.OutgoingLinks == null)
                {
                    continue;
                }

                var items = linkModel.OutgoingLinks
                    .Where(x => x.LinkStateType == LinkStateType.Redirected)
                    .ToList();

                foreach (var item in items)
                {
                    linkModel.OutgoingLinks.Remove(item);
                }

                linkModel.OutgoingLinks.AddRange(items.Select(x => x.TargetLink));
                linkModel.OutgoingLinks = linkModel.OutgoingLinks
                    .GroupBy(x => x)
                    .Select(x => x.First())
                    .ToList();

                linkModel.L = linkModel.OutgoingLinks.Count;

                linkModel.Parameters.OutgoingLinks.SetValue(linkModel.L, "N0");
            }

            // Rows are sorted by the numeric order of LinkStateType, and positions are renumbered
            // from 1 in that order.
            _links = _links.OrderBy(x => x.LinkStateType).ToList();
            _position = 0;

            foreach (var item in _links)
            {
                item.Parameters.Position.SetValue(++_position, "N0");
            }

            _state.Invoke(SetFinalLinksWithInitializePosition);

            return true;
        }

        private void SetMainServiceHandler(int position, Func<string> getStatus)
        {
            _state.SetStatus(getStatus);
            _state.SetProgress(() => Resources.PageRank_Status_PartsName_TextBlock_Initialize, position, _steps.Count, true);
        }

        /// <summary>
        /// Picks the anchor links that count as outgoing for a row, based on its state. Only
        /// Allowed and Redirected rows reach here, because LoadOutgoingLinks skips DeadNode.
        /// </summary>
        private List<LinkModel> GetConnectedLinks(List<AnchorLink[]> allLinksList, LinkModel item)
        {
            List<AnchorLink> linkList;
            switch (item.LinkStateType)
            {
                case LinkStateType.Allowed:
                    // Allowed pages keep plain and image anchors unless a space-separated rel
                    // token equals nofollow, ignoring case. For example, rel="noopener NOFOLLOW"
                    // is dropped.
                    linkList = allLinksList.SelectMany(x => x)
                        .Where(x => x.Type == LinkType.Ahref || x.Type == LinkType.AhrefWithImg)
                        .Where(x => string.IsNullOrEmpty(x.Rel) || !x.Rel.Split(new[] { ' ' })
                            .Select(y => y.ToLower().Trim())
                            .Any(y => y == "nofollow"))
                        .ToList();
                    break;

                case LinkStateType.Redirected:
                    IEnumerable<AnchorLink> items = allLinksList.SelectMany(x => x);
                    // The link type is chosen to match how the page redirects, checking
                    // LastStatusCode before Canonicalized before RefreshRedirected.
                    if (item.ScanItem.LastStatusCode.HasValue)
                    {
                        items = items.Where(x => x.Type == LinkType.Redirect);
                    }
                    else if (item.ScanItem.Canonicalized)
                    {
                        items = items.Where(x => x.Type == LinkType.Canonical);
                    }
                    else if (item.ScanItem.RefreshRedirected)
                    {
                        items = items.Where(x => x.Type == LinkType.MetaRefresh);
                    }
                    else
                    {
                        // BaseAnalysis gives Redirected only to rows with one of these three
                        // conditions, so this branch is not reached from the steps.
                        throw new InvalidOperationException();
                    }

                    linkList = items.ToList();
                    break;

                default:
                    throw new ArgumentException($"Wrong {nameof(LinkStateType)} tegetLinks {item.LinkStateType}");
            }

            return GetLinks(linkList);
        }

        /// <summary>
        /// Drops empty URLs, passes each through WebHelper.TrimAnchor, removes duplicates, then
        /// resolves each URL through GetLink and drops URLs it returns null for.
        /// </summary>
        private List<LinkModel> GetLinks(List<AnchorLink> allLinks)
        {
            return allLinks.Where(x => !string.IsNullOrEmpty(x.URL))
                .Select(x => WebHelper.TrimAnchor(x.URL))
                .GroupBy(x => x)
                .Select(x => x.Key)
                .ToList()
                .Select(GetLink)
                .Where(x => x != null)
                .ToList();
        }

        /// <summary>
        /// Sets the row's state and status text, and styles the cell named by parameterType. That
        /// cell must exist in ParametersDictionary and be a StyledCell.
        /// </summary>
        private void SetLinkState(LinkStateType linkStateType, LinkModel targetLink, PageRankParameterType parameterType)
        {
            var linkState = _statesNames[linkStateType];
            targetLink.LinkStateType = linkStateType;
            targetLink.Parameters.LinkStatus = new TextCell(linkState.Name, linkState.Style, null);
            ((StyledCell)targetLink.ParametersDictionary[parameterType.ToString()]).SetStyle(linkState.Style);
        }

        /// <summary>
        /// Clears the style on every cell of the row, so that an earlier highlight doesn't survive
        /// a state change.
        /// </summary>
        private void SetLinkState(LinkModel linkModel)
        {
            foreach (var pair in linkModel.ParametersDictionary)
            {
                ((StyledCell)pair.Value).SetStyle(null);
            }
        }

        /// <summary>
        /// The default value and Link are left out. CreateLink fills the Link cell itself.
        /// </summary>
        private FillModel[] GetFillModels(IEnumerable<PageRankParameterType> parameters)
        {
            return parameters.Where(x => x != default(PageRankParameterType) && x != PageRankParameterType.Link)
                .Select(GetFillModel)
                .ToArray();
        }

        /// <summary>
        /// Splits on commas and trims, so "noindex, nofollow" gives true. Empty or null gives
        /// false. Matching is exact and case-sensitive.
        /// </summary>
        private bool IsNofollowRobots(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            var values = value.Split(new[] { ',' })
                .Select(x => x.Trim());

            return values.Any(x => x == "nofollow" || x == "none");
        }

        /// <summary>
        /// Reads a scan parameter as a long. A missing key, a null value or text that does not
        /// parse gives 0.
        /// </summary>
        private long GetValue(ScanItemModel scanItem, ParameterType parameter)
        {
            var queryResult = scanItem.Params.TryGetValue(parameter, out var tempResult);

            if (queryResult && tempResult != null)
            {
                if (long.TryParse(tempResult.ToString(), out var isLongRsult))
                {
                    return isLongRsult;
                }
            }

            return 0;
        }

        /// <summary>
        /// A null entity or data that fails to deserialize gives an empty array, so that entity
        /// adds no links.
        /// </summary>
        private AnchorLink[] GetAnchorLinks(BaseDataEntity entity)
        {
            try
            {
                if (entity != null)
                {
                    return _jsonService.Deserialize<AnchorLink[]>(entity.Data);
                }
            }
            catch (Exception)
            {
            }

            return new AnchorLink[0];
        }

        private void SetFinalLinksState() => _state.Links = new ObservableRangeCollection<LinkModel>(_links);

        private List<AnchorLink[]> GetAnchorLinksParts(IGrouping<int, BaseDataEntity> group) => group.Select(GetAnchorLinks).ToList();

        private void SetFinalLinksWithInitializePosition() => _state.Links = new ObservableRangeCollection<LinkModel>(_links);

        /// <summary>
        /// Maps a URL to its row. Known URLs return the existing row. Otherwise a placeholder row
        /// is created, unless a restricting option is on or the URL is ignored.
        /// </summary>
        private LinkModel GetLink(string itemKey)
        {
            if (_state.LinksDictionary.TryGetValue(itemKey, out var result))
            {
                return result;
            }

            // With only-internal or only-on-tab selected, URLs outside the chosen set are dropped
            // instead of being added as rows.
            if (_onlyInternalLinks || _onlyForPagesOnTab)
            {
                return null;
            }

            var ignore = _ignoreURLs.Contains(itemKey);
            if (ignore)
            {
                return null;
            }

            // The placeholder gets a fresh scan item whose only parameter is StatusCode "301",
            // takes the next position and is registered before being marked DeadNode. Later
            // lookups of the same URL then return it.
            var scanItem = new ScanItemModel();
            scanItem.Params.Add(ParameterType.StatusCode, "301");
            _state.LinksDictionary[itemKey] = result = CreateLink(itemKey, scanItem);
            SetLinkState(LinkStateType.DeadNode, result, PageRankParameterType.StatusCode);
            return result;
        }

        /// <summary>
        /// Describes one column. Position and link counts are long with "N0" formatting and default
        /// 0, PR0 is double with default 0, and all others are strings with an empty default.
        /// </summary>
        private FillModel GetFillModel(PageRankParameterType valueToGet)
        {
            object defaultValue = string.Empty;
            string format = null;
            var dataType = CellType.String;

            switch (valueToGet)
            {
                case PageRankParameterType.Position:
                case PageRankParameterType.OutgoingLinks:
                case PageRankParameterType.IncomingLinks:
                    defaultValue = 0;
                    format = "N0";
                    dataType = CellType.Long;
                    break;

                case PageRankParameterType.PR0:
                    defaultValue = 0d;
                    format = "N0";
                    dataType = CellType.Double;
                    break;
            }

            ParameterType? relations = null;
            // The relation, when present, names the scan parameter that CreateLink copies into
            // this column.
            if (_parameterRelations.TryGetValue(valueToGet, out var temp))
            {
                relations = temp;
            }

            return new FillModel(valueToGet.ToString(), valueToGet, defaultValue, format, dataType, relations);
        }

        /// <summary>
        /// Builds a row with the next position and the URL, then adds one cell per fill model in
        /// _fillModels order.
        /// </summary>
        private LinkModel CreateLink(string url, ScanItemModel scanItem)
        {
            var result = new LinkModel(scanItem);
            result.Parameters.Position = new NumberCell(++_position, null, "N0");
            result.Parameters.Link = new TextCell(url, null, null);

            var len = _fillModels.Length;
            for (var i = 0; i < len; i++)
            {
                var fillModel = _fillModels[i];
                object value = null;

                // Columns without a related scan parameter, or whose parameter is absent from this
                // item, get the model's default value. For a placeholder, only a column related to
                // StatusCode would get "301".
                if (!fillModel.ApiParameterType.HasValue ||
                    !scanItem.Params.TryGetValue(fillModel.ApiParameterType.Value, out value))
                {
                    value = fillModel.DefaultValue;
                }

                result.ParametersDictionary.Add(fillModel.Name, fillModel.CreateCell(value, null));
            }

            return result;
        }

        /// <summary>
        /// A step function paired with its status text. Returning false from Condition stops
        /// LoadLinks at that step.
        /// </summary>
        private class PageRankStep
        {
            public Func<bool> Condition { get; private set; }
            public Func<string> GetStatus { get; private set; }

            public PageRankStep(Func<bool> condition, Func<string> getStatus)
            {
                Condition = condition;
                GetStatus = getStatus;
            }
        }

        /// <summary>
        /// Text and style shown for one link state.
        /// </summary>
        private struct StateStyle
        {
            public string Name;
            public Style Style;
        }

        /// <summary>
        /// A column description together with the scan parameter, if any, that supplies its value.
        /// </summary>
        private class FillModel : ColumnBase2
        {
            public PageRankParameterType ColumName { get; private set; }
            public ParameterType? ApiParameterType { get; private set; }

            public FillModel(
                string name,
                PageRankParameterType parameterType,
                object value,
                string format,
                CellType cellType,
                ParameterType? apiParameterType) : base(name, value, format, cellType)
            {
                ColumName = parameterType;
                ApiParameterType = apiParameterType;
            }
        }
    }
}
