/*
 * Turns stored link data for scanned pages into display rows (ItemModel) for a chosen link
 * category. Initialize must run first: it picks which per-field writers fill each row, and
 * GetItems and GetRowsItems both call those writers, in that fixed order, on every AnchorLink they
 * load. Anchors come from JSON in the Data column of database entities, read through a per-call
 * Autofac lifetime scope, or, for incoming links, from the in-memory scan model. Each row also
 * gets a 1-based Position and may collect link errors such as a missing alt or a nofollow rel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using VelneRio.DomainModel.Core;
using VelneRio.DomainModel.Entities;
using VelneRio.Models.Common;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class AnchorLinkMapper : ILinkItemService
    {
        /// <summary>
        /// Used only to deserialize an entity's Data into an AnchorLink array.
        /// </summary>
        private readonly ISerializer _jsonService;
        /// <summary>
        /// Supplies the current scan model, which can hold incoming links in memory instead of the
        /// database.
        /// </summary>
        private readonly IScanModelHolder _scanModelBridge;
        /// <summary>
        /// Null until Initialize runs, so GetItems and GetRowsItems throw NullReferenceException in
        /// their foreach if they are called first.
        /// </summary>
        private List<Action<AnchorLink, ItemModel>> _itemCreators;

        public AnchorLinkMapper(ISerializer jsonService, IScanModelHolder scanModelBridge)
        {
            _jsonService = jsonService;
            _scanModelBridge = scanModelBridge;
        }

        /// <summary>
        /// Each call replaces the list. Writers are added in the order URL, Type, FromURL, Anchor,
        /// Alt, Rel, OriginURL, whatever the set's order. An empty set yields rows holding only
        /// Position.
        /// </summary>
        public void Initialize(HashSet<LinkParameterType> linkParameters)
        {
            _itemCreators = new List<Action<AnchorLink, ItemModel>>();
            if (linkParameters.Contains(LinkParameterType.URL))
            {
                _itemCreators.Add(URL);
            }
            if (linkParameters.Contains(LinkParameterType.Type))
            {
                _itemCreators.Add(Type);
            }
            if (linkParameters.Contains(LinkParameterType.FromURL))
            {
                _itemCreators.Add(FromURL);
            }
            if (linkParameters.Contains(LinkParameterType.Anchor))
            {
                _itemCreators.Add(Anchor);
            }
            if (linkParameters.Contains(LinkParameterType.Alt))
            {
                _itemCreators.Add(Alt);
            }
            if (linkParameters.Contains(LinkParameterType.Rel))
            {
                _itemCreators.Add(Rel);
            }
            if (linkParameters.Contains(LinkParameterType.OriginURL))
            {
                _itemCreators.Add(OriginURL);
            }
        }

        /// <summary>
        /// Builds one ItemModel per anchor of a single page, ordered as they are stored.
        /// </summary>
        public List<ItemModel> GetItems(int linkId, ParameterType parameter)
        {
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var db = scope.Resolve<IReadOnlyDbContext>();
                AnchorLink[] anchors;
                switch (parameter)
                {
                    case ParameterType.OutgoingLinks:
                        {
                            var internalLinks = db.Query<InternalLinksEntity>().FirstOrDefault(x => x.LinkId == linkId);
                            var externalLinks = db.Query<ExternalLinksEntity>().FirstOrDefault(x => x.LinkId == linkId);
                            var internalAnchors = GetArrayFromEntity(internalLinks);
                            var externalAnchors = GetArrayFromEntity(externalLinks);
                            // Internal anchors come first, then external ones. For 2 internal and
                            // 3 external, positions 1–2 are internal and 3–5 are external.
                            anchors = new AnchorLink[internalAnchors.Length + externalAnchors.Length];
                            Array.Copy(internalAnchors, anchors, internalAnchors.Length);
                            Array.Copy(externalAnchors, 0, anchors, internalAnchors.Length, externalAnchors.Length);
                            break;
                        }
                    case ParameterType.InternalLinks:
                        {
                            var internalLinks = db.Query<InternalLinksEntity>().FirstOrDefault(x => x.LinkId == linkId);
                            anchors = GetArrayFromEntity(internalLinks);
                            break;
                        }
                    case ParameterType.ExternalLinks:
                        {
                            var externalLinks = db.Query<ExternalLinksEntity>().FirstOrDefault(x => x.LinkId == linkId);
                            anchors = GetArrayFromEntity(externalLinks);
                            break;
                        }
                    case ParameterType.Images:
                        {
                            var images = db.Query<ResourceEntity>().FirstOrDefault(x => x.LinkId == linkId);
                            anchors = GetArrayFromEntity(images);
                            break;
                        }
                    case ParameterType.IncomingLinks:
                        {
                            // May return null, which the fallback below handles.
                            anchors = _scanModelBridge.GetScanModel().GetIndexIncomingLinks(linkId);
                            break;
                        }
                    default:
                        throw new ArgumentException(string.Format(ExceptionMessages.UnknownEnumType, parameter));
                }

                // This runs for any parameter, not just IncomingLinks. When anchors is null, the
                // stored IncomingLinksEntity row for linkId is read instead. GetArrayFromEntity
                // gives an empty array when no row exists, so anchors is non-null after this.
                if (anchors == null)
                {
                    var incomingLinks = db.Query<IncomingLinksEntity>().FirstOrDefault(x => x.LinkId == linkId);
                    anchors = GetArrayFromEntity(incomingLinks);
                }

                // The counter is captured by the lambda and pre-incremented, so positions start at
                // 1. ToList runs the query once, inside the scope, so the numbering does not
                // repeat.
                var position = 0;
                return anchors.Select(anchor =>
                {
                    var item = new ItemModel { [LinkParameterType.Position] = ++position };
                    foreach (var linkItemCreator in _itemCreators)
                    {
                        linkItemCreator(anchor, item);
                    }
                    return item;
                }).ToList();
            }
        }

        /// <summary>
        /// Does the same as GetItems for many rows at once, producing one flat list.
        /// </summary>
        public List<ItemModel> GetRowsItems(List<LinkRecord> rows, ParameterType parameter)
        {
            // Null or empty rows throw here, before any database access.
            if ((rows == null) || (!rows.Any()))
            {
                throw new ArgumentException(ExceptionMessages.RowsCantBeNull);
            }

            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var db = scope.Resolve<IReadOnlyDbContext>();
                List<AnchorLink[]> anchorsList;
                switch (parameter)
                {
                    case ParameterType.OutgoingLinks:
                        {
                            var internalDictionary = GetArrayDictionaryFromEntityList(QueryFilter.Filter(db.Query<InternalLinksEntity>(), rows).ToList());
                            var externalDictionary = GetArrayDictionaryFromEntityList(QueryFilter.Filter(db.Query<ExternalLinksEntity>(), rows).ToList());
                            // Every internal array is placed before every external one. Outgoing
                            // links are therefore grouped by kind, not by row.
                            internalDictionary.AddRange(externalDictionary);
                            anchorsList = internalDictionary;
                            break;
                        }
                    case ParameterType.InternalLinks:
                        anchorsList = GetArrayDictionaryFromEntityList(QueryFilter.Filter(db.Query<InternalLinksEntity>(), rows).ToList());
                        break;
                    case ParameterType.ExternalLinks:
                        anchorsList = GetArrayDictionaryFromEntityList(QueryFilter.Filter(db.Query<ExternalLinksEntity>(), rows).ToList());
                        break;
                    case ParameterType.Images:
                        anchorsList = GetArrayDictionaryFromEntityList(QueryFilter.Filter(db.Query<ResourceEntity>(), rows).ToList());
                        break;
                    case ParameterType.IncomingLinks:
                        var scanModel = _scanModelBridge.GetScanModel();
                        // The in-memory index is looked up by row Id only when the scan model
                        // reports incoming links. Otherwise the stored entities are filtered by
                        // rows.
                        if (scanModel.HasIncomingLinks())
                        {
                            var linkIdList = rows.Select(x => x.Id).ToList();
                            anchorsList = scanModel.GetIndexIncomingLinksList(linkIdList);
                        }
                        else
                        {
                            anchorsList = GetArrayDictionaryFromEntityList(QueryFilter.Filter(db.Query<IncomingLinksEntity>(), rows).ToList());
                        }
                        break;
                    default:
                        throw new ArgumentException(string.Format(ExceptionMessages.UnknownEnumType, parameter));
                }

                // One counter spans all arrays, so numbering continues across rows. Arrays of 2
                // and 3 anchors give positions 1–5, not 1–2 and 1–3.
                var position = 0;
                return anchorsList.SelectMany(anchors => anchors.Select(anchor =>
                {
                    var item = new ItemModel { [LinkParameterType.Position] = ++position };
                    foreach (var linkItemCreator in _itemCreators)
                    {
                        linkItemCreator(anchor, item);
                    }
                    return item;
                })).ToList();
            }
        }

        /// <summary>
        /// Empty values leave the key unset on the item, and FromURL, Anchor and OriginURL do the
        /// same.
        /// </summary>
        private void URL(AnchorLink anchor, ItemModel item)
        {
            if (string.IsNullOrEmpty(anchor.URL))
            {
                return;
            }
            item[LinkParameterType.URL] = anchor.URL;
        }

        private void Type(AnchorLink link, ItemModel item)
        {
            // The key is built from the enum name, e.g. "LinkType_Img". If no resource has that
            // key, ResourceManager.GetString returns null, which is then stored.
            item[LinkParameterType.Type] = Resources.ResourceManager.GetString($"{nameof(LinkType)}_{link.Type}");
        }

        private void FromURL(AnchorLink anchor, ItemModel item)
        {
            if (string.IsNullOrEmpty(anchor.FromURL))
            {
                return;
            }
            item[LinkParameterType.FromURL] = anchor.FromURL;
        }

        private void Anchor(AnchorLink link, ItemModel item)
        {
            if (string.IsNullOrEmpty(link.Anchor))
            {
                return;
            }
            item[LinkParameterType.Anchor] = link.Anchor;
        }

        /// <summary>
        /// A missing alt is reported as ImgWithoutAlt only for Img and AhrefWithImg anchors. Other
        /// types with no alt get neither a value nor an error.
        /// </summary>
        private void Alt(AnchorLink link, ItemModel item)
        {
            if (!string.IsNullOrEmpty(link.Alt))
            {
                item[LinkParameterType.Alt] = link.Alt;
                return;
            }
            if (link.Type == LinkType.AhrefWithImg)
            {
                item.Errors.Add(LinkErrorType.ImgWithoutAlt);
            }
            else if (link.Type == LinkType.Img)
            {
                item.Errors.Add(LinkErrorType.ImgWithoutAlt);
            }
        }

        private void Rel(AnchorLink link, ItemModel item)
        {
            if (string.IsNullOrEmpty(link.Rel))
            {
                return;
            }
            // Only anchor-tag types are checked for nofollow. The rel is split on single spaces
            // and compared in lower case, so "NoFollow noopener" adds RelNotFollow. The rel text
            // is still stored either way.
            if (link.Type == LinkType.AhrefWithImg || link.Type == LinkType.Ahref)
            {
                if (link.Rel.Split(' ').Select(x => x.ToLower()).Any(x => x.Equals("nofollow")))
                {
                    item.Errors.Add(LinkErrorType.RelNotFollow);
                }
            }
            item[LinkParameterType.Rel] = link.Rel;
        }

        private void OriginURL(AnchorLink link, ItemModel item)
        {
            // An empty URL is flagged as BadUriFormat here, even when the URL writer was not
            // selected, so the flag depends only on OriginURL being requested.
            if (string.IsNullOrEmpty(link.URL))
            {
                item.Errors.Add(LinkErrorType.BadUriFormat);
            }
            if (string.IsNullOrEmpty(link.OriginURL))
            {
                return;
            }
            item[LinkParameterType.OriginURL] = link.OriginURL;
        }

        /// <summary>
        /// Returns one array per entity, in list order. An entity whose data cannot be read gives
        /// an empty array, so the result count always matches the input count.
        /// </summary>
        private List<AnchorLink[]> GetArrayDictionaryFromEntityList<T>(List<T> allEntityList) where T : BaseDataEntity
        {
            if (allEntityList == null)
            {
                throw new ArgumentNullException(ExceptionMessages.EntityListIsNull);
            }
            return allEntityList.Select(GetArrayFromEntity).ToList();
        }

        /// <summary>
        /// Any deserialization exception is swallowed. A null entity or unreadable Data both come
        /// back as an empty array, so callers see no rows rather than an error.
        /// </summary>
        private AnchorLink[] GetArrayFromEntity(BaseDataEntity entity)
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
                // ignored
            }
            return new AnchorLink[] { };
        }
    }
}
