/*
 * Builds numbered ListItem rows from string arrays stored as serialized data on per-link entities,
 * and the ParameterType case picks the entity type. Initialize must run before GetItems or
 * GetRowsItems, because both apply the creators it stores in _itemCreators to every value.
 * GetItems reads one link's first matching entity. GetRowsItems reads entities for a set of rows
 * and also records each row's Url as FromURL. Both set Position from a counter starting at 1, and
 * an entity that is absent or whose data fails to deserialize adds no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using VelneRio.DomainModel.Entities;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class HeaderItemProvider : IHeaderItemService
    {
        private readonly ISerializer _jsonService;

        /// <summary>
        /// Creators run in list order on each raw string and the item being built; Value is always
        /// added before Length, whatever order the set has.
        /// </summary>
        private List<Action<string, ListItem>> _itemCreators;

        public HeaderItemProvider(ISerializer jsonService)
        {
            _jsonService = jsonService;
        }

        public void Initialize(HashSet<HeaderParameterType> headerParameterTypes)
        {
            // Each call replaces the earlier creators, so a set with neither Value nor Length
            // leaves items holding only Position, plus FromURL in GetRowsItems.
            _itemCreators = new List<Action<string, ListItem>>();

            if (headerParameterTypes.Contains(HeaderParameterType.Value)) _itemCreators.Add(Value);
            if (headerParameterTypes.Contains(HeaderParameterType.Length)) _itemCreators.Add(Length);
        }

        public List<ListItem> GetItems(int linkId, ParameterType parameter)
        {
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var es = scope.Resolve<IReadOnlyDbContext>();
                var data = default(string[]);

                switch (parameter)
                {
                    case ParameterType.H1:
                        // FirstOrDefault takes at most one entity per link; when there is none,
                        // ParseValues gets null and the method returns an empty list.
                        var h1 = es.Query<StylesheetEntity>().FirstOrDefault(h => h.LinkId == linkId);
                        data = ParseValues(h1);
                        break;

                    case ParameterType.H2:
                        var h2 = es.Query<ImageEntity>().FirstOrDefault(h => h.LinkId == linkId);
                        data = ParseValues(h2);
                        break;

                    case ParameterType.H3:
                        var h3 = es.Query<FontEntity>().FirstOrDefault(h => h.LinkId == linkId);
                        data = ParseValues(h3);
                        break;

                    case ParameterType.H4:
                        var h4 = es.Query<RedirectEntity>().FirstOrDefault(h => h.LinkId == linkId);
                        data = ParseValues(h4);
                        break;

                    case ParameterType.H5:
                        var h5 = es.Query<CanonicalEntity>().FirstOrDefault(h => h.LinkId == linkId);
                        data = ParseValues(h5);
                        break;

                    case ParameterType.H6:
                        var h6 = es.Query<ContentEntity>().FirstOrDefault(h => h.LinkId == linkId);
                        data = ParseValues(h6);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("parameter", parameter, null);
                }

                // The lambda captures the counter and advances it as ToList enumerates, so three
                // values get Positions 1, 2 and 3.
                var position = 0;
                return data.Select(item =>
                {
                    var dd = new ListItem();
                    dd.Values[HeaderParameterType.Position] = ++position;
                    // Every creator reads the same raw string: Value stores it or records
                    // MissingValue, and Length stores its length.
                    _itemCreators.ForEach(c => c(item, dd));
                    return dd;
                }).ToList();
            }
        }

        public List<ListItem> GetRowsItems(List<LinkRecord> rows, ParameterType parameter)
        {
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var es = scope.Resolve<IReadOnlyDbContext>();
                var data = default(List<LinkEntry>);

                switch (parameter)
                {
                    case ParameterType.H1:
                        // Each query is materialized with ToList while the scope that resolved the
                        // context is still open.
                        data = GetEntries(QueryFilter.Filter(es.Query<StylesheetEntity>(), rows).ToList());
                        break;

                    case ParameterType.H2:
                        data = GetEntries(QueryFilter.Filter(es.Query<ImageEntity>(), rows).ToList());
                        break;

                    case ParameterType.H3:
                        data = GetEntries(QueryFilter.Filter(es.Query<FontEntity>(), rows).ToList());
                        break;

                    case ParameterType.H4:
                        data = GetEntries(QueryFilter.Filter(es.Query<RedirectEntity>(), rows).ToList());
                        break;

                    case ParameterType.H5:
                        data = GetEntries(QueryFilter.Filter(es.Query<CanonicalEntity>(), rows).ToList());
                        break;

                    case ParameterType.H6:
                        data = GetEntries(QueryFilter.Filter(es.Query<ContentEntity>(), rows).ToList());
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("parameter", parameter, null);
                }

                // Only rows whose Id appears among the loaded entries go into the lookup, which
                // gives each entry's Url by its LinkId.
                var headerIds = data.Select(c => c.LinkId).ToList();
                // ToDictionary throws ArgumentException if two matched rows share an Id.
                var urlsDictionary = rows.Where(r => headerIds.Contains(r.Id)).ToDictionary(d => d.Id, d => (object)d.Url);
                // Unlike in GetItems, this counter runs across all entries: an entry with 2 values
                // followed by one with 3 gives Positions 1–2 and 3–5, in entry order.
                var position = 0;
                return
                    data.Select(item =>
                    {
                        // Every entry came from the same rows through QueryFilter.Filter, so its LinkId is
                        // expected to be a key; a missing one throws KeyNotFoundException.
                        var fromUrl = urlsDictionary[item.LinkId];
                        return item.Items.Select(h =>
                        {
                            var dd = new ListItem();
                            dd.Values[HeaderParameterType.Position] = ++position;
                            dd.Values[HeaderParameterType.FromURL] = fromUrl;
                            _itemCreators.ForEach(c => c(h, dd));
                            return dd;
                        }).ToList();
                    }).SelectMany(c => c).ToList();
            }
        }

        #region METHODS

        /// <summary>
        /// Null or empty strings set no Value entry and add a MissingValue error instead.
        /// </summary>
        private void Value(string h, ListItem item)
        {
            if (string.IsNullOrEmpty(h))
                item.Errors.Add(HeaderErrorType.MissingValue);
            else item.Values[HeaderParameterType.Value] = h;
        }

        /// <summary>
        /// Null or empty strings are skipped entirely, so Length is left unset and no error is
        /// added.
        /// </summary>
        private void Length(string h, ListItem item)
        {
            if (string.IsNullOrEmpty(h)) return;

            item.Values[HeaderParameterType.Length] = h.Length;
            // The limit is exclusive: a 65-character value passes, while a 66-character one gets
            // Length 66 and a MaxLength error.
            if (h.Length > 65)
                item.Errors.Add(HeaderErrorType.MaxLength);
        }

        #endregion

        #region PRIVATE

        private List<LinkEntry> GetEntries<BDE>(List<BDE> data) where BDE : BaseDataEntity
        {
            // QueryFilter.Filter(...).ToList() never returns null, so this guards only direct misuse.
            if (data == null) throw new ArgumentNullException("data");
            return data.Select(GetEntry).ToList();
        }

        /// <summary>
        /// Any exception from deserializing Data is caught and becomes an empty array, and so does
        /// a null entity, so one bad record yields no items instead of failing the whole call.
        /// </summary>
        private string[] ParseValues(BaseDataEntity data)
        {
            try
            {
                if (data != null)
                    return _jsonService.Deserialize<string[]>(data.Data);
            }
            catch (Exception)
            {
            }
            return new string[0];
        }

        private LinkEntry GetEntry<BDE>(BDE data) where BDE : BaseDataEntity
        {
            return new LinkEntry(data.LinkId, ParseValues(data));
        }

        /// <summary>
        /// Pairs an entity's LinkId with its parsed values so that GetRowsItems can join each value
        /// back to its row's Url.
        /// </summary>
        private class LinkEntry
        {
            public int LinkId { get; private set; }
            public string[] Items { get; private set; }

            public LinkEntry(int linkId, string[] items)
            {
                this.LinkId = linkId;
                this.Items = items;
            }
        }

        #endregion
    }
}
