/*
 * Turns stored canonical-chain data into numbered scan items. It loads the script entity for one
 * link, or for a filtered set of rows, and deserializes its Data into a list of chains. Each chain
 * becomes a ScanItem whose Position starts at 1. The item is then filled by the creator methods
 * that Initialize selected, which can also add error flags. Initialize must run before GetItems or
 * GetRowsItems. Unreadable or missing data gives an empty result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using VelneRio.DomainModel.Entities;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class CanonicalChainItemFactory : ICanonicalChainItemService
    {
        private readonly ISerializer _jsonService;

        /// <summary>
        /// Stays null until Initialize runs. Each delegate writes one parameter, and sometimes an
        /// error, into the item it is given.
        /// </summary>
        private List<Action<CanonicalChain, ScanItem>> _itemCreators;

        public CanonicalChainItemFactory(
            ISerializer jsonService)
        {
            _jsonService = jsonService;
        }

        /// <summary>
        /// Builds a new list on every call, so a later call replaces the earlier selection.
        /// Creators always run in the fixed order of these checks, whatever order the set
        /// enumerates in. Types without a check here, such as Position, are ignored.
        /// </summary>
        public void Initialize(HashSet<CanonicalChainParameterType> parameters)
        {
            _itemCreators = new List<Action<CanonicalChain, ScanItem>>();

            if (parameters.Contains(CanonicalChainParameterType.SourceURL))
            {
                _itemCreators.Add(SourceURL);
            }

            if (parameters.Contains(CanonicalChainParameterType.SourceCanonicalURL))
            {
                _itemCreators.Add(SourceCanonicalURL);
            }

            if (parameters.Contains(CanonicalChainParameterType.TargetCanonicalURL))
            {
                _itemCreators.Add(TargetCanonicalURL);
            }

            if (parameters.Contains(CanonicalChainParameterType.ContentType))
            {
                _itemCreators.Add(ContentType);
            }

            if (parameters.Contains(CanonicalChainParameterType.RobotsTxt))
            {
                _itemCreators.Add(RobotsTxt);
            }
        }

        /// <summary>
        /// Only the first entity matching linkId is used. If there is none, GetChains returns an
        /// empty list and so does this method.
        /// </summary>
        public List<ScanItem> GetItems(int linkId)
        {
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var repository = scope.Resolve<IReadOnlyDbContext>();
                var chainEntity = repository.Query<ScriptEntity>().FirstOrDefault(x => x.LinkId == linkId);
                var chains = GetChains(chainEntity);
                // The lambda captures this counter and pre-increments it, so three chains get
                // positions 1, 2 and 3.
                var position = 0;
                return chains.Select(chain =>
                {
                    var item = new ScanItem();
                    item.Parameters.Add(CanonicalChainParameterType.Position, ++position);

                    foreach (var itemCreator in _itemCreators)
                    {
                        itemCreator(chain, item);
                    }

                    return item;
                }).ToList();
            }
        }

        /// <summary>
        /// Throws on null or empty rows, unlike GetItems, which just returns an empty list.
        /// </summary>
        public List<ScanItem> GetRowsItems(List<LinkRecord> rows)
        {
            if (rows == null || rows.Count == 0)
            {
                throw new Exception("No rows.");
            }

            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var repository = scope.Resolve<IReadOnlyDbContext>();

                var entities = QueryFilter.Filter(repository.Query<ScriptEntity>(), rows);
                // Chains from all matching entities are flattened and then deduplicated by
                // SourceURL, keeping the first occurrence. For example, entity one yields [a, b]
                // and entity two yields [a, c]; the result is a, b, c, numbered 1 to 3.
                var chains = entities.ToList().Select(GetChains).
                    SelectMany(x => x).ToList().GroupBy(x => x.SourceURL).
                    Select(x => x.First()).ToList();
                var position = 0;
                return chains.Select(chain =>
                {
                    var item = new ScanItem();
                    item.Parameters.Add(CanonicalChainParameterType.Position, ++position);

                    foreach (var itemCreator in _itemCreators)
                    {
                        itemCreator(chain, item);
                    }

                    return item;
                }).ToList();
            }
        }

        private void SourceURL(CanonicalChain chain, ScanItem item)
        {
            item.Parameters.Add(CanonicalChainParameterType.SourceURL, chain.SourceURL);
        }

        private void SourceCanonicalURL(CanonicalChain chain, ScanItem item)
        {
            item.Parameters.Add(CanonicalChainParameterType.SourceCanonicalURL, chain.SourceCanonicalURL);
        }

        /// <summary>
        /// When this parameter is selected, every item is flagged with the CanonicalChain error,
        /// whatever the URL value is.
        /// </summary>
        private void TargetCanonicalURL(CanonicalChain chain, ScanItem item)
        {
            item.Parameters.Add(CanonicalChainParameterType.TargetCanonicalURL, chain.TargetCanonicalURL);
            item.Errors.Add(CanonicalChainErrorType.CanonicalChain);
        }

        private void ContentType(CanonicalChain chain, ScanItem item)
        {
            // Null or empty content types leave the parameter absent from the item, rather than
            // stored as empty.
            if (string.IsNullOrEmpty(chain.ContentType))
            {
                return;
            }
            item.Parameters.Add(CanonicalChainParameterType.ContentType, chain.ContentType);
        }

        private void RobotsTxt(CanonicalChain chain, ScanItem item)
        {
            // Stores a text label rather than the boolean. A disallowed chain is also flagged as
            // blocked by robots.txt.
            item.Parameters.Add(CanonicalChainParameterType.RobotsTxt, chain.IsDisallowed ? "Disallowed" : "Allowed");
            if (chain.IsDisallowed)
            {
                item.Errors.Add(CanonicalChainErrorType.BlockedByRobotsTxt);
            }
        }

        /// <summary>
        /// A null entity or any exception thrown during deserialization both yield a new empty
        /// list.
        /// </summary>
        private List<CanonicalChain> GetChains(BaseDataEntity entity)
        {
            try
            {
                if (entity != null)
                {
                    return _jsonService.Deserialize<List<CanonicalChain>>(entity.Data);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return new List<CanonicalChain>();
        }
    }
}
