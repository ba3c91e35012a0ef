/*
 * Collects the results of a sitemap scan: sitemap file models, duplicate counts grouped by error
 * type, and the set of error types seen so far. Items added through AddItem or AddItemsRange also
 * feed their error types into IssueTypes. IssueTypesChanged is raised only when that set actually
 * grows. The add methods use two static locks, one for duplicates and one for items, so concurrent
 * calls to them are serialized. The property getters and setters take no lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Helpers;
using Scanning;
using VelneRio.Models.Types;
using Scanning;

namespace VelneRio.Models.Scan.Sitemap
{
    internal sealed class SitemapModeModel
    {
        private List<SitemapItemModel> _sitemapItems;
        private Dictionary<SitemapErrorType, Dictionary<string, int>> _duplicates;
        private HashSet<SitemapErrorType> _issueTypes;
        private bool _isComplete;

        #region Props

        /// <summary>
        /// Both locks are static, so calls on different SitemapModeModel instances also wait for
        /// each other.
        /// </summary>
        private static readonly object DuplicatesLock = new object();
        private static readonly object AddItemLock = new object();

        /// <summary>
        /// Коллекция Sitemap-файлов
        /// </summary>
        public List<SitemapItemModel> SitemapItems
        {
            get { return _sitemapItems; }
            set { _sitemapItems = value; }
        }

        /// <summary>
        /// Коллекция дубликатов
        /// Key: тип ошибки - Value: Коллекция дубликатов
        /// </summary>
        public Dictionary<SitemapErrorType, Dictionary<string, int>> Duplicates
        {
            get { return _duplicates; }
            set { _duplicates = value; }
        }

        /// <summary>
        /// Коллекция типов ошибок
        /// </summary>
        public HashSet<SitemapErrorType> IssueTypes
        {
            get { return _issueTypes; }
            set { _issueTypes = value; }
        }

        /// <summary>
        /// Состояние завершения сканирования
        /// </summary>
        public bool IsComplete
        {
            get { return _isComplete; }
            set { _isComplete = value; }
        }

        #endregion

        #region Events

        // событие изменения состояния коллекции IssueTypes
        public event Action IssueTypesChanged;

        #endregion

        public SitemapModeModel()
        {
            this.SitemapItems = new List<SitemapItemModel>();
            this.Duplicates = new Dictionary<SitemapErrorType, Dictionary<string, int>>();
            this.IssueTypes = new HashSet<SitemapErrorType>();
        }

        #region Methods

        /// <summary>
        /// Публичный метод добавления дубликата в коллекцию Duplicates
        /// </summary>
        public void AddDuplicate(SitemapErrorType type, string value, int count)
        {
            lock (DuplicatesLock)
            {
                Dictionary<string, int> existingDuplicate;
                // The first value for a type creates its inner dictionary with the given count.
                // Later calls hand the value and count to Increment on the existing dictionary.
                if (!this.Duplicates.TryGetValue(type, out existingDuplicate))
                {
                    existingDuplicate = new Dictionary<string, int>();
                    existingDuplicate.Add(value, count);
                    this.Duplicates.Add(type, existingDuplicate);
                }
                else
                {
                    existingDuplicate.Increment(value, count);
                }
            }
        }

        /// <summary>
        /// Публичный метод добавления элемента в коллекция SitemapItems
        /// </summary>
        public void AddItem(SitemapItemModel item)
        {
            // A null item is ignored without error.
            if (item == null)
                return;

            // IssueTypes is updated and the event is raised while this lock is held, so event
            // handlers run inside it.
            lock (AddItemLock)
            {
                // добавляем файл
                this.SitemapItems.Add(item);

                // добавляем ошибки
                this.AddIssues(item.Errors);
            }
        }

        public void AddItemsRange(List<SitemapItemModel> items)
        {
            // Null or empty lists return early, so no lock is taken and no event can fire.
            if (items == null || items.Count == 0)
                return;

            lock (AddItemLock)
            {
                this.SitemapItems.AddRange(items);

                // The errors of all items are flattened and reduced to distinct types before
                // AddIssues, so the event fires at most once for the whole batch.
                this.AddIssues(
                    new HashSet<SitemapErrorType>(
                        items
                            .SelectMany(sm => sm.Errors)
                            .GroupBy(g => g)
                            .Select(s => s.First())
                            .ToList()));
            }
        }

        /// <summary>
        /// Метод добавления ошибок в коллекцию IssueTypes
        /// </summary>
        private void AddIssues(HashSet<SitemapErrorType> issues)
        {
            // были ли добавлены новые ошибки
            bool isAnyIssuesAdded = false;

            // For example, with IssueTypes holding A, passing A and B adds B and raises the event
            // once; passing only A adds nothing and raises nothing.
            foreach (var item in issues)
            {
                if (this.IssueTypes.Add(item))
                {
                    isAnyIssuesAdded = true;
                }
            }

            if (isAnyIssuesAdded)
            {
                // вызываем событие
                this.IssueTypesChanged.Raise();
            }
        }

        #endregion
    }
}
