/*
 * Holds one scan's results: the scanned pages, duplicate values per error type, deleted pages,
 * favourite ids, settings, project and the sitemap mode model. AddItem and AddDuplicate update
 * their collections under static locks and then raise events so listeners can follow the scan as
 * it runs. The incoming-link index is supplied through Initialize and is queried by item id until
 * GetIndexes(true) releases it. IsSaved is left out of Json.NET serialization.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Settings;
using VelneRio.Models.Project;
using VelneRio.Models.Types;
using Newtonsoft.Json;
using Scanning;

namespace VelneRio.Models.Scan
{
    internal sealed class ScanModel
    {
        /// <summary>
        /// Stays null until Initialize and becomes null again after GetIndexes(true); every lookup
        /// below treats null as having no incoming-link data.
        /// </summary>
        private Dictionary<string, ScanItemLinks> _indexes;

        #region Variables

        public long Position;

        private List<ScanItemModel> _items;
        private Dictionary<ErrorType, Dictionary<string, int>> _duplicates;
        private List<ScanItemModel> _deletedItems;
        private List<int> _favoritesItemIds;
        private ScanSettings _scanSettings;
        private ProjectModel _projectModel;
        private SitemapModeModel _sitemapModeModel;
        private bool _isSaved;

        #endregion
        #region Actions

        public event Action<ScanItemModel> AddedScanItemModel;
        public event Action<HashSet<ErrorType>> AddedErrors;
        public event Action<ErrorType, int> AddedDuplicate;
        public event Action<ScanType> ModeModelCreated;

        #endregion
        #region Locks

        /// <summary>
        /// These locks are static, so they are shared by every ScanModel instance. Only AddItem and
        /// GetItems take ItemsLock, and only AddDuplicate takes DuplicatesLock.
        /// </summary>
        private static readonly object DuplicatesLock = new object();
        private static readonly object ItemsLock = new object();

        #endregion
        #region Properties

        public List<ScanItemModel> Items
        {
            get => _items;
            set => _items = value;
        }

        public Dictionary<ErrorType, Dictionary<string, int>> Duplicates
        {
            get => _duplicates;
            set => _duplicates = value;
        }

        public List<ScanItemModel> DeletedItems
        {
            get => _deletedItems;
            set => _deletedItems = value;
        }

        public List<int> FavoritesItemIds
        {
            get => _favoritesItemIds;
            set => _favoritesItemIds = value;
        }

        public ScanSettings ScanSettings
        {
            get => _scanSettings;
            set => _scanSettings = value;
        }

        public ProjectModel ProjectModel
        {
            get => _projectModel;
            set => _projectModel = value;
        }

        public SitemapModeModel SitemapMode
        {
            get => _sitemapModeModel;
            set => _sitemapModeModel = value;
        }

        [JsonIgnore]
        public bool IsSaved { get => _isSaved; set => _isSaved = value; }

        #endregion

        /// <summary>
        /// Starts with empty collections and a new ProjectModel; SitemapMode and ScanSettings stay
        /// null until they are set or CreateModeModel runs.
        /// </summary>
        public ScanModel()
        {
            Items = new List<ScanItemModel>();
            DeletedItems = new List<ScanItemModel>();
            FavoritesItemIds = new List<int>();
            Position = 0;
            Duplicates = new Dictionary<ErrorType, Dictionary<string, int>>();

            ProjectModel = new ProjectModel();
        }

        /// <summary>
        /// Returns a copy taken under the lock, so a caller can enumerate it while AddItem keeps
        /// appending on other threads.
        /// </summary>
        public List<ScanItemModel> GetItems()
        {
            lock (ItemsLock)
            {
                return Items.ToList();
            }
        }

        public void Initialize(Dictionary<string, ScanItemLinks> indexes)
        {
            _indexes = indexes;
        }

        /// <summary>
        /// Only XmlSitemap is accepted. It replaces any earlier SitemapMode, and any other type
        /// throws before ModeModelCreated is raised.
        /// </summary>
        public void CreateModeModel(ScanType scanType)
        {
            if (scanType == ScanType.XmlSitemap)
            {
                SitemapMode = new SitemapModeModel();
            }
            else
            {
                throw new Exception("Unknown scanType: " + scanType);
            }

            ModeModelCreated?.Invoke(scanType);
        }

        public bool HasIncomingLinks()
        {
            return _indexes != null;
        }

        /// <summary>
        /// Searches every entry by item id, not by dictionary key. SingleOrDefault throws if two
        /// entries share the id, and when none match the default pair has a null Value, so the
        /// method returns null.
        /// </summary>
        public AnchorLink[] GetIndexIncomingLinks(int linkId)
        {
            ScanItemLinks index = null;
            if (_indexes != null)
            {
                var item = _indexes.ToArray().SingleOrDefault(s => s.Value.Item.Id == linkId);

                index = item.Value;
            }

            return index != null?index.AnchorLinks.ToArray() : null;
        }

        public List<AnchorLink[]> GetIndexIncomingLinksList(List<int> linkIds)
        {
            if (_indexes == null)
            {
                return null;
            }

            // Only index entries whose item id is in linkIds are returned, sorted by item id
            // rather than by linkIds order, and entries with null AnchorLinks are dropped, so the
            // list can be shorter than linkIds.
            return _indexes.ToArray().Where(w => linkIds.Contains(w.Value.Item.Id)).OrderBy(o => o.Value.Item.Id).Select(s => s.Value.AnchorLinks).Where(w => w != null).Select(s => s.ToArray()).ToList();
        }

        /// <summary>
        /// With clearIndexes true the list is built before the field is cleared, so the caller
        /// still gets every entry; afterwards HasIncomingLinks is false and both lookups return
        /// null.
        /// </summary>
        public List<ScanItemLinks> GetIndexes(bool clearIndexes = false)
        {
            if (_indexes == null)
            {
                return null;
            }

            var result = _indexes.Values.ToList();

            if (clearIndexes == true)
            {
                _indexes = null;
            }

            return result;
        }

        /// <summary>
        /// The count given replaces any stored count for the value rather than adding to it. The
        /// event reports how many distinct values the type now has, e.g. values "a" and "b" give 2,
        /// and it is raised while DuplicatesLock is still held.
        /// </summary>
        public void AddDuplicate(ErrorType type, string value, int count)
        {
            lock (DuplicatesLock)
            {
                if (!Duplicates.TryGetValue(type, out Dictionary<string, int> ndc))
                {
                    ndc = new Dictionary<string, int>();
                    ndc.Add(value, count);

                    Duplicates.Add(type, ndc);
                }
                else
                {
                    // A value is reported again with each further page that repeats it.
                    ndc[value] = count;
                }

                AddedDuplicate?.Invoke(type, ndc.Count);
            }
        }

        /// <summary>
        /// Listeners are called after the item is in Items and outside the lock. AddedErrors is
        /// raised only when the page has at least one error.
        /// </summary>
        public void AddItem(ScanItemModel scanItem)
        {
            lock (ItemsLock)
            {
                Items.Add(scanItem);
            }

            AddedScanItemModel?.Invoke(scanItem);

            if (scanItem.Errors.Count() > 0)
            {
                AddedErrors?.Invoke(scanItem.Errors);
            }
        }
    }
}
