/*
 * Builds redirect result rows from redirect lists stored as serialized data on document entities.
 * Initialize turns the requested parameter set into an ordered list of per-field actions. GetItems
 * reads the redirects for one link, and GetRowsItems reads them for several records and removes
 * duplicates by source URL. Both number rows from 1 under Position, then run every chosen action
 * on each row. Initialize must be called first, because _itemCreators is null until it runs.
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
    internal sealed class RedirectRowsBuilder : IRedirectItemService
    {
        private readonly ISerializer _jsonService;
        private readonly IStatusCodeTextProvider _httpStatusCodeService;
        /// <summary>
        /// Filled by Initialize. The order of the adds there sets the order in which fields are
        /// written into each row.
        /// </summary>
        private List<Action<Redirect, RedirectResultRow>> _itemCreators;

        public RedirectRowsBuilder(ISerializer jsonService, IStatusCodeTextProvider httpStatusCodeService)
        {
            _jsonService = jsonService;
            _httpStatusCodeService = httpStatusCodeService;
        }

        /// <summary>
        /// The list is rebuilt from scratch on each call, so a later call replaces the earlier
        /// selection. Position is not handled here because both row-building methods add it
        /// themselves.
        /// </summary>
        public void Initialize(HashSet<RedirectParameterType> parameters)
        {
            _itemCreators = new List<Action<Redirect, RedirectResultRow>>();

            if (parameters.Contains(RedirectParameterType.SourceURL))
            {
                _itemCreators.Add(AddSourceUrl);
            }
            if (parameters.Contains(RedirectParameterType.SourceStatusCode))
            {
                _itemCreators.Add(AddSourceStatusCode);
            }
            if (parameters.Contains(RedirectParameterType.DestinationURL))
            {
                _itemCreators.Add(AddDestinationUrl);
            }
            if (parameters.Contains(RedirectParameterType.DestinationStatusCode))
            {
                _itemCreators.Add(AddDestinationStatusCode);
            }
            if (parameters.Contains(RedirectParameterType.ContentType))
            {
                _itemCreators.Add(AddContentType);
            }
            if (parameters.Contains(RedirectParameterType.OriginTo))
            {
                _itemCreators.Add(AddOriginTo);
            }
            if (parameters.Contains(RedirectParameterType.RobotsTxt))
            {
                _itemCreators.Add(AddRobotsTxt);
            }
        }

        public List<RedirectResultRow> GetItems(int linkId)
        {
            using (ILifetimeScope scope = ServiceLocator.BeginLifetimeScope())
            {
                var repository = scope.Resolve<IReadOnlyDbContext>();
                // Only the first document for the link is read. If there is none, ReadRedirects
                // receives null and returns an empty list, so the result has no rows.
                var data = repository.Query<DocumentEntity>().FirstOrDefault(entity => entity.LinkId == linkId);

                // The lambda captures this counter, and ++num makes the first row 1 and the second
                // 2, so Position follows the order of the deserialized list.
                int num = 0;
                return this.ReadRedirects(data).Select(new Func<Redirect, RedirectResultRow>(delegate(Redirect redirect)
                    {
                        RedirectResultRow row = new RedirectResultRow();
                        row.Parameters.Add(RedirectParameterType.Position, ++num);
                        foreach (Action<Redirect, RedirectResultRow> itemCreator in _itemCreators)
                        {
                            itemCreator(redirect, row);
                        }
                        return row;
                    })).ToList();
            }
        }

        public List<RedirectResultRow> GetRowsItems(List<LinkRecord> rows)
        {
            // Null or empty input throws rather than returning an empty list, unlike GetItems for
            // a link with no document.
            if (rows == null || rows.Count == 0)
            {
                throw new Exception(StringTable.Get(64122));
            }
            using (ILifetimeScope scope = ServiceLocator.BeginLifetimeScope())
            {
                var repository = scope.Resolve<IReadOnlyDbContext>();

                // The entity query is filtered by QueryFilter using the given records and
                // materialized with ToList while the scope is still open. Each entity is then
                // deserialized into its own list, lazily, and the SelectMany and ToList below
                // force that.
                IEnumerable<List<Redirect>> redirectsForChecking = QueryFilter.Filter(repository.Query<DocumentEntity>(), rows).ToList()
                    .Select(new Func<DocumentEntity, List<Redirect>>(this.ReadRedirects));
                List<Redirect> allRedirects = redirectsForChecking.SelectMany(redirects => redirects).ToList();

                // Duplicates are removed by Source, keeping the first occurrence in document
                // order. For example, two documents that both list a redirect from the same source
                // yield one row with the first one's values.
                List<Redirect> uniqueRedirects = allRedirects.GroupBy(redirect => redirect.Source).Select(group => group.First()).ToList();

                // Position counts only the unique redirects, so numbering has no gaps where
                // duplicates were dropped.
                int num = 0;
                return uniqueRedirects.Select(delegate(Redirect redirect)
                {
                    RedirectResultRow row = new RedirectResultRow();
                    row.Parameters.Add(RedirectParameterType.Position, ++num);
                    foreach (Action<Redirect, RedirectResultRow> itemCreator in _itemCreators)
                    {
                        itemCreator(redirect, row);
                    }
                    return row;
                }).ToList();
            }
        }

        /// <summary>
        /// A null or empty source is skipped, which leaves the key absent from the row instead of
        /// storing an empty string.
        /// </summary>
        private void AddSourceUrl(Redirect redirect, RedirectResultRow row)
        {
            if (string.IsNullOrEmpty(redirect.Source)) return;
            row.Parameters.Add(RedirectParameterType.SourceURL, redirect.Source);
        }

        private void AddSourceStatusCode(Redirect redirect, RedirectResultRow row)
        {
            // There is no empty check here, so when this field is selected every row gets a source
            // status entry, converted to text by the provider.
            row.Parameters.Add(RedirectParameterType.SourceStatusCode, _httpStatusCodeService.GetText(redirect.SourceStatusCode));
        }

        private void AddDestinationUrl(Redirect redirect, RedirectResultRow row)
        {
            if (string.IsNullOrEmpty(redirect.Destination)) return;
            row.Parameters.Add(RedirectParameterType.DestinationURL, redirect.Destination);
        }

        private void AddDestinationStatusCode(Redirect redirect, RedirectResultRow row)
        {
            // The destination status code is stored as its raw string, while the source code is
            // passed through the text provider.
            if (string.IsNullOrEmpty(redirect.DestinationStatusCode)) return;
            row.Parameters.Add(RedirectParameterType.DestinationStatusCode, redirect.DestinationStatusCode);
        }

        private void AddContentType(Redirect redirect, RedirectResultRow row)
        {
            if (string.IsNullOrEmpty(redirect.ContentType)) return;
            row.Parameters.Add(RedirectParameterType.ContentType, redirect.ContentType);
        }

        private void AddOriginTo(Redirect redirect, RedirectResultRow row)
        {
            // The BadUriFormat error depends only on an empty destination, not on OriginTo. It is
            // recorded only when OriginTo was selected in Initialize.
            if (string.IsNullOrEmpty(redirect.Destination)) row.Errors.Add(RedirectErrorType.BadUriFormat);
            if (string.IsNullOrEmpty(redirect.OriginTo)) return;
            row.Parameters.Add(RedirectParameterType.OriginTo, redirect.OriginTo);
        }

        private void AddRobotsTxt(Redirect redirect, RedirectResultRow row)
        {
            // When this field is selected, every row gets one of two texts depending on
            // IsDisallowed. A disallowed redirect also gets a BlockedByRobotsTxt error.
            row.Parameters[RedirectParameterType.RobotsTxt] = (redirect.IsDisallowed) ? StringTable.Get(64363) : StringTable.Get(64382);
            if (redirect.IsDisallowed) row.Errors.Add(RedirectErrorType.BlockedByRobotsTxt);
        }

        private List<Redirect> ReadRedirects(BaseDataEntity entity)
        {
            // Any exception from deserialization is swallowed, so one unreadable document
            // contributes no redirects instead of failing the whole build.
            try
            {
                if (entity != null)
                {
                    return _jsonService.Deserialize<List<Redirect>>(entity.Data);
                }
            }
            catch (Exception) { }

            return new List<Redirect>();
        }
    }
}
