/*
 * Computes a PageRank score for each scanned page and writes it back onto the scan items together
 * with per-page state errors. Calculate reads the settings into fields and then runs a fixed
 * pipeline: build one graph node per distinct URL, classify each node, load outgoing links from
 * stored link records, invert them into incoming links, collapse redirect chains, iterate the rank
 * formula and save. Each step reads state that the previous step left in the shared fields, so the
 * order cannot change. The URL-to-node dictionary is shared by node creation and by the
 * outgoing-link lookups.
 */
namespace Scanning
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Autofac;
	using Microsoft.CSharp.RuntimeBinder;
	using VelneRio.DomainModel.Entities;
	using VelneRio.Models.Modules.PageRank;
	using VelneRio.Models.Scan;
	using VelneRio.Models.Settings;
	using VelneRio.Models.Types;

	internal sealed class PageRankCalculator : IPageRankCalculator
	{
		private readonly ISerializer _jsonService;

		private readonly ISettingsProvider _settings;

		/// <summary>
		/// Items of the current call; Save writes results onto all of them, including items that
		/// were never added to the graph.
		/// </summary>
		private List<ScanItemModel> _scanItems;

		private List<LinkModel> _links;

		private bool _onlyInternalLinks;

		private bool _onlyForPagesOnTab;

		private HashSet<string> _ignoreURLs;

		private int _iterationsTotal;

		private PageRankValueType _valueType;

		/// <summary>
		/// Maps each URL to its single node, so every anchor that points to the same URL resolves
		/// to the same LinkModel.
		/// </summary>
		private Dictionary<string, LinkModel> _linksDictionary;

		/// <summary>
		/// Scale factor applied when saving; Calculate resets it to 1 and only the Multiplied value
		/// type changes it.
		/// </summary>
		private decimal _multiplier;

		public PageRankCalculator(ISerializer jsonService, ISettingsProvider settings)
		{
			_jsonService = jsonService;
			_settings = settings;
		}

		/// <summary>
		/// Returns false without touching any item when the list is null or empty; otherwise every
		/// field is overwritten, so results from an earlier call do not carry over.
		/// </summary>
		public bool Calculate(List<ScanItemModel> items)
		{
			if (items == null || items.Count == 0)
			{
				return false;
			}
			_scanItems = items;
			RoamingSettings roaming = _settings.Roaming;
			_onlyInternalLinks = roaming.PageRankOnlyInternalLinks;
			_onlyForPagesOnTab = roaming.PageRankOnlyForPagesOnTab;
			_ignoreURLs = roaming.PageRankIgnoreURLs != null ? new HashSet<string>(roaming.PageRankIgnoreURLs) : new HashSet<string>();
			_valueType = roaming.PageRankValueType;
			int iterations = roaming.PageRankIterations;
			object iterationsValue;
			// Iteration counts outside 5..50 are replaced by a preset value that is read through
			// dynamic member binding; the call site is created once and cached.
			if (iterations < 5 || iterations > 50)
			{
				if (CallSiteCache.ToObjectCallSite == null)
				{
					CallSiteCache.ToObjectCallSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.Get(1866), typeof(PageRankCalculator), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
				}
				iterationsValue = CallSiteCache.ToObjectCallSite.Target(CallSiteCache.ToObjectCallSite, Presets.PageRank);
			}
			else
			{
				iterationsValue = iterations;
			}
			_iterationsTotal = (int)(dynamic)iterationsValue;
			_multiplier = 1m;
			LoadLinks();
			ClassifyLinks();
			LoadOutgoingLinks();
			LoadIncomingLinks();
			ResolveRedirects();
			ComputeRanks();
			Save();
			return true;
		}

		private void LoadLinks()
		{
			IQueryable<ScanItemModel> query = _scanItems.AsQueryable();
			if (_onlyInternalLinks)
			{
				query = query.Where(x => x.IsInternal);
			}
			// Duplicate URLs are collapsed to one node; within a group the first entry with Flag
			// false is preferred, and the group's first entry is used otherwise.
			List<ScanEntry> entries = query.Select(x => new ScanEntry(x)).ToList();
			List<KeyedItem<string, ScanItemModel>> pages = entries
				.GroupBy(x => x.URL)
				.Select(group =>
				{
					ScanEntry entry = group.FirstOrDefault(x => !x.Flag) ?? group.First();
					return new KeyedItem<string, ScanItemModel>(group.Key, entry.ScanItem);
				})
				.Where(x => IsNotIgnored(x))
				.ToList();
			_linksDictionary = new Dictionary<string, LinkModel>();
			_links = pages.Select(x => CreateLink(x)).ToList();
		}

		/// <summary>
		/// Checks run in order and the first match wins: a missing status or disallowed page is
		/// dead; canonical or refresh is a redirect even when nofollow; nofollow is dead; a 3xx
		/// with a last status code is a redirect; other non-2xx codes are dead; 2xx pages are
		/// allowed only when they are HTML.
		/// </summary>
		private void ClassifyLinks()
		{
			foreach (LinkModel link in _links)
			{
				ScanItemModel item = link.ScanItem;
				if (!item.StatusCode.HasValue || item.Disallowed)
				{
					link.LinkStateType = LinkStateType.DeadNode;
					continue;
				}
				if (item.Canonicalized || item.RefreshRedirected)
				{
					link.LinkStateType = LinkStateType.Redirected;
					continue;
				}
				if (item.Nofollow)
				{
					link.LinkStateType = LinkStateType.DeadNode;
					continue;
				}
				int statusCode = item.StatusCode.Value;
				if (statusCode < 200 || statusCode > 299)
				{
					if (statusCode >= 300 && statusCode <= 399 && item.LastStatusCode.HasValue)
					{
						link.LinkStateType = LinkStateType.Redirected;
					}
					else
					{
						link.LinkStateType = LinkStateType.DeadNode;
					}
					continue;
				}
				link.LinkStateType = item.PageType != PageType.HTML ? LinkStateType.DeadNode : LinkStateType.Allowed;
			}
		}

		private void LoadOutgoingLinks()
		{
			// Item2 and Item3 record whether the item reports any internal or external links, so
			// the database is queried only for records that can exist.
			FlaggedLink<LinkModel, bool, bool>[] flaggedLinks = _links
				.Where(x => x.LinkStateType != LinkStateType.DeadNode)
				.Select(x => CreateFlaggedLink(x))
				.ToArray();
			int offset = 0;
			while (true)
			{
				// Nodes are processed in batches of 500, and each batch opens and disposes its own
				// lifetime scope and context.
				List<FlaggedLink<LinkModel, bool, bool>> batch = flaggedLinks.Skip(offset).Take(500).ToList();
				if (batch.Count == 0)
				{
					break;
				}
				offset += batch.Count;
				List<int> internalIds = batch.Where(x => x.Item2).Select(x => x.Item1.ScanItem.Id).ToList();
				List<int> externalIds = batch.Where(x => x.Item3).Select(x => x.Item1.ScanItem.Id).ToList();
				ILifetimeScope scope = ServiceLocator.BeginLifetimeScope();
				try
				{
					IReadOnlyDbContext context = scope.Resolve<IReadOnlyDbContext>();
					List<BaseDataEntity> entities = new List<BaseDataEntity>();
					entities.AddRange(context.Query<InternalLinksEntity>().Where(x => internalIds.Contains(x.LinkId)));
					entities.AddRange(context.Query<ExternalLinksEntity>().Where(x => externalIds.Contains(x.LinkId)));
					Dictionary<int, List<AnchorLink[]>> anchorsByLink = entities
						.GroupBy(x => x.LinkId)
						.ToDictionary(x => x.Key, x => DeserializeGroup(x));
					foreach (FlaggedLink<LinkModel, bool, bool> flaggedLink in batch)
					{
						List<AnchorLink[]> anchors;
						if (anchorsByLink.TryGetValue(flaggedLink.Item1.ScanItem.Id, out anchors))
						{
							flaggedLink.Item1.OutgoingLinks = GetOutgoingLinks(anchors, flaggedLink.Item1);
							flaggedLink.Item1.L = 2;
						}
					}
				}
				finally
				{
					if (scope != null)
					{
						scope.Dispose();
					}
				}
			}
			// Rebuilt from the dictionary because GetOrCreateLink may have added nodes with no
			// scan item for URLs outside the scanned set; those nodes end up with L = 0.
			_links = _linksDictionary.Select(x => x.Value).ToList();
			foreach (LinkModel link in _links)
			{
				link.L = link.OutgoingLinks != null ? link.OutgoingLinks.Count : 0;
			}
		}

		private void LoadIncomingLinks()
		{
			// Only allowed and redirected sources contribute edges; grouping by target gives each
			// target the list of nodes that link to it.
			List<LinkPairTuple<LinkModel, LinkModel>> pairs = _links
				.Where(x => (x.LinkStateType == LinkStateType.Allowed || x.LinkStateType == LinkStateType.Redirected) && x.OutgoingLinks != null)
				.SelectMany(source => source.OutgoingLinks.Select(target => new LinkPairTuple<LinkModel, LinkModel>(source, target)))
				.ToList();
			Dictionary<LinkModel, List<LinkModel>> incomingLinks = pairs
				.GroupBy(x => x.Item2)
				.ToDictionary(x => x.Key, x => x.Select(pair => pair.Item1).ToList());
			foreach (KeyValuePair<LinkModel, List<LinkModel>> entry in incomingLinks)
			{
				entry.Key.IncomingLinks = entry.Value;
			}
		}

		/// <summary>
		/// Nodes that are not dead but have no outgoing links become dead first, so every remaining
		/// redirect has at least one outgoing link to follow.
		/// </summary>
		private void ResolveRedirects()
		{
			List<LinkModel> withoutOutgoing = _links
				.Where(x => x.LinkStateType != LinkStateType.DeadNode)
				.Where(x => x.OutgoingLinks == null || x.OutgoingLinks.Count == 0)
				.ToList();
			foreach (LinkModel link in withoutOutgoing)
			{
				link.LinkStateType = LinkStateType.DeadNode;
			}
			List<LinkModel> redirected = _links.Where(x => x.LinkStateType == LinkStateType.Redirected).ToList();
			foreach (LinkModel link in redirected)
			{
				LinkModel target = link.OutgoingLinks[0];
				if (target.LinkStateType != LinkStateType.Redirected)
				{
					link.TargetLink = target;
				}
			}
			// Chains are walked through first outgoing links until a non-redirect is found; for
			// A→R1→R2→B, R2 gets B directly, and R1 walks R2 (redirect) to reach B. A node that
			// returns to a visited redirect stays unresolved.
			List<LinkModel> unresolved = redirected.Where(x => x.TargetLink == null).ToList();
			foreach (LinkModel link in unresolved)
			{
				List<LinkModel> visited = new List<LinkModel>();
				LinkModel current = link.OutgoingLinks[0];
				while (!visited.Contains(current))
				{
					if (current.LinkStateType != LinkStateType.Redirected)
					{
						link.TargetLink = current;
						break;
					}
					visited.Add(current);
					current = current.OutgoingLinks[0];
				}
			}
			// Redirects caught in a cycle have no target, so they lose their edges and become dead
			// nodes.
			foreach (LinkModel link in unresolved.Where(x => x.TargetLink == null).ToList())
			{
				link.OutgoingLinks = null;
				link.L = 0;
				link.LinkStateType = LinkStateType.DeadNode;
			}
			List<LinkModel> redirectsWithIncoming = _links
				.Where(x => x.LinkStateType == LinkStateType.Redirected)
				.Where(x => x.IncomingLinks != null && x.IncomingLinks.Count > 0)
				.ToList();
			// Incoming links of a redirect are moved onto its target and merged with the target's
			// own, with duplicates removed, so rank flows to the final page.
			foreach (LinkModel link in redirectsWithIncoming)
			{
				LinkModel target = link.TargetLink;
				if (target.IncomingLinks == null)
				{
					target.IncomingLinks = link.IncomingLinks;
				}
				else
				{
					target.IncomingLinks.AddRange(link.IncomingLinks);
					target.IncomingLinks = target.IncomingLinks.GroupBy(x => x).Select(x => x.Key).ToList();
				}
			}
			// Any node with no incoming links becomes Unlinked, including nodes already marked
			// dead, and is then left out of ranking.
			foreach (LinkModel link in _links.Where(x => x.IncomingLinks == null || x.IncomingLinks.Count == 0).ToList())
			{
				link.LinkStateType = LinkStateType.Unlinked;
			}
			// Edges to redirects are swapped for edges to their targets and deduplicated, so L
			// equals the number of distinct real targets.
			foreach (LinkModel link in _links)
			{
				if (link.OutgoingLinks != null)
				{
					List<LinkModel> redirects = link.OutgoingLinks.Where(x => x.LinkStateType == LinkStateType.Redirected).ToList();
					foreach (LinkModel redirect in redirects)
					{
						link.OutgoingLinks.Remove(redirect);
					}
					link.OutgoingLinks.AddRange(redirects.Select(x => x.TargetLink));
					link.OutgoingLinks = link.OutgoingLinks.GroupBy(x => x).Select(x => x.Key).ToList();
					link.L = link.OutgoingLinks.Count;
				}
			}
		}

		private void ComputeRanks()
		{
			List<LinkModel> allowedLinks = _links.Where(x => x.LinkStateType == LinkStateType.Allowed).ToList();
			// Dead nodes receive rank but, unlike allowed nodes, pass none on; redirected and
			// unlinked nodes get no rank value at all.
			List<LinkModel> rankedLinks = _links.Where(x => x.LinkStateType == LinkStateType.Allowed || x.LinkStateType == LinkStateType.DeadNode).ToList();
			int count = rankedLinks.Count;
			decimal damping = 0.85m;
			// With 4 ranked nodes, every node starts at 0.25 and the constant term is 0.15 / 4 =
			// 0.0375.
			decimal initialRank = count > 0 ? 1m / count : 0m;
			decimal baseRank = count > 0 ? (1m - damping) / count : 0m;
			if (_valueType == PageRankValueType.Multiplied)
			{
				_multiplier = GetMultiplier(initialRank);
			}
			for (int iteration = 0; iteration <= _iterationsTotal; iteration++)
			{
				if (iteration == 0)
				{
					foreach (LinkModel link in rankedLinks)
					{
						link.PageRankValues[0] = initialRank;
					}
					continue;
				}
				// Each allowed node splits its previous value evenly over its L outgoing links,
				// and each ranked node then sums the shares from its incoming links.
				int previous = iteration - 1;
				foreach (LinkModel link in allowedLinks)
				{
					link.IncomingPR = link.PageRankValues[previous] / link.L;
				}
				foreach (LinkModel link in rankedLinks)
				{
					decimal incoming = link.IncomingLinks == null ? 0m : link.IncomingLinks.Sum(x => x.IncomingPR);
					link.PageRankValues[iteration] = baseRank + damping * incoming;
				}
			}
		}

		/// <summary>
		/// Every item is reset first, so items outside the graph end with rank 0 and none of the
		/// three rank errors.
		/// </summary>
		private void Save()
		{
			foreach (ScanItemModel item in _scanItems)
			{
				item.Params[ParameterType.PageRank] = 0d;
				item.Errors.Remove(ErrorType.PageRankDeadNode);
				item.Errors.Remove(ErrorType.PageRankRedirected);
				item.Errors.Remove(ErrorType.PageRankUnlinked);
			}
			int iterations = _iterationsTotal;
			decimal multiplier = _multiplier;
			foreach (LinkModel link in _links)
			{
				if (link.ScanItem == null)
				{
					continue;
				}
				decimal rank;
				// Only nodes given a value in the final iteration get a rank; the stored value is
				// scaled and rounded to 7 decimals.
				if (link.PageRankValues.TryGetValue(iterations, out rank))
				{
					link.ScanItem.Params[ParameterType.PageRank] = (double)Math.Round(rank * multiplier, 7);
				}
				switch (link.LinkStateType)
				{
					case LinkStateType.DeadNode:
						link.ScanItem.Errors.Add(ErrorType.PageRankDeadNode);
						break;
					case LinkStateType.Redirected:
						link.ScanItem.Errors.Add(ErrorType.PageRankRedirected);
						break;
					case LinkStateType.Unlinked:
						link.ScanItem.Errors.Add(ErrorType.PageRankUnlinked);
						break;
				}
			}
		}

		private List<LinkModel> GetOutgoingLinks(List<AnchorLink[]> anchors, LinkModel link)
		{
			List<AnchorLink> anchorLinks;
			// Allowed pages follow only plain anchor links whose rel passes HasNoExcludedRel; a
			// redirect follows only the anchor type of its redirect kind, checking the last status
			// code first, then canonical, then meta refresh.
			if (link.LinkStateType == LinkStateType.Allowed)
			{
				anchorLinks = anchors
					.SelectMany(x => x)
					.Where(x => x.Type == LinkType.Ahref || x.Type == LinkType.AhrefWithImg)
					.Where(x => HasNoExcludedRel(x))
					.ToList();
			}
			else if (link.LinkStateType == LinkStateType.Redirected)
			{
				IEnumerable<AnchorLink> allAnchors = anchors.SelectMany(x => x);
				if (link.ScanItem.LastStatusCode.HasValue)
				{
					allAnchors = allAnchors.Where(x => x.Type == LinkType.Redirect);
				}
				else if (link.ScanItem.Canonicalized)
				{
					allAnchors = allAnchors.Where(x => x.Type == LinkType.Canonical);
				}
				else if (link.ScanItem.RefreshRedirected)
				{
					allAnchors = allAnchors.Where(x => x.Type == LinkType.MetaRefresh);
				}
				else
				{
					throw new InvalidOperationException();
				}
				anchorLinks = allAnchors.ToList();
			}
			else
			{
				throw new InvalidOperationException(string.Format(StringTable.Get(62827), link.LinkStateType));
			}
			return CreateLinks(anchorLinks);
		}

		/// <summary>
		/// URLs are trimmed with TrimAnchor and deduplicated before lookup, and URLs that
		/// GetOrCreateLink rejects are dropped.
		/// </summary>
		private List<LinkModel> CreateLinks(List<AnchorLink> anchors)
		{
			List<string> urls = anchors
				.Where(x => !string.IsNullOrEmpty(x.URL))
				.Select(x => WebHelper.TrimAnchor(x.URL))
				.GroupBy(x => x)
				.Select(x => x.Key)
				.ToList();
			return urls.Select(x => GetOrCreateLink(x)).Where(x => x != null).ToList();
		}

		private static bool HasNoExcludedRel(AnchorLink anchor)
		{
			if (string.IsNullOrEmpty(anchor.Rel))
			{
				return true;
			}
			// The rel value is split on spaces; a token that equals the table string after
			// trimming and lowercasing excludes the anchor.
			return !anchor.Rel
				.Split(' ')
				.Select(x => x.Trim().ToLowerInvariant())
				.Any(x => string.Equals(x, StringTable.Get(63569)));
		}

		/// <summary>
		/// Returns 0 for a missing or null value, and also for a value whose text does not parse as
		/// a long.
		/// </summary>
		private long GetParameterCount(ScanItemModel item, ParameterType type)
		{
			object value;
			if (!item.Params.TryGetValue(type, out value) || value == null)
			{
				return 0L;
			}
			long result;
			if (long.TryParse(value.ToString(), out result))
			{
				return result;
			}
			return 0L;
		}

		private AnchorLink[] DeserializeAnchors(BaseDataEntity entity)
		{
			// A null entity or any deserialization error yields an empty array, so that record
			// adds no anchors.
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

		/// <summary>
		/// Returns the largest power of ten not above 1 / initialRank: with initialRank 1/250, 250
		/// becomes 25 and then 2.5, which gives 100.
		/// </summary>
		private decimal GetMultiplier(decimal initialRank)
		{
			if (initialRank == 0m)
			{
				return 0m;
			}
			decimal value = 1m / initialRank;
			decimal multiplier = 1m;
			while (value >= 10m)
			{
				value /= 10m;
				multiplier *= 10m;
			}
			return multiplier;
		}

		private bool IsNotIgnored(KeyedItem<string, ScanItemModel> page)
		{
			return !_ignoreURLs.Contains(page.Item1);
		}

		private LinkModel CreateLink(KeyedItem<string, ScanItemModel> page)
		{
			LinkModel link = new LinkModel(page.Item2);
			_linksDictionary.Add(page.Item1, link);
			return link;
		}

		private FlaggedLink<LinkModel, bool, bool> CreateFlaggedLink(LinkModel link)
		{
			return new FlaggedLink<LinkModel, bool, bool>(link, GetParameterCount(link.ScanItem, ParameterType.InternalLinks) > 0L, GetParameterCount(link.ScanItem, ParameterType.ExternalLinks) > 0L);
		}

		private List<AnchorLink[]> DeserializeGroup(IGrouping<int, BaseDataEntity> group)
		{
			return group.Select(x => DeserializeAnchors(x)).ToList();
		}

		private LinkModel GetOrCreateLink(string url)
		{
			LinkModel link;
			if (_linksDictionary.TryGetValue(url, out link))
			{
				return link;
			}
			// New nodes for unscanned URLs are created only when neither limiting option is on and
			// the URL is not ignored.
			if (_onlyInternalLinks || _onlyForPagesOnTab)
			{
				return null;
			}
			if (_ignoreURLs.Contains(url))
			{
				return null;
			}
			link = new LinkModel(null);
			_linksDictionary.Add(url, link);
			return link;
		}

		private static class CallSiteCache
		{
			public static CallSite<Func<CallSite, object, object>> ToObjectCallSite;
		}
	}
}
