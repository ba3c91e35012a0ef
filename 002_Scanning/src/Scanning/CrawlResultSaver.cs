/*
 * Writes a scanned page's results to a writable database context, as one entity per enabled result
 * kind, each holding the page's Id and its data serialized through ISerializer. The constructor
 * reads the enabled scan parameters once and builds the list of save delegates that
 * Save(PageScanResult) runs in turn. Two other methods store incoming-link anchor lists. Every
 * call opens its own lifetime scope and context; Add runs unlocked, while each Push and Clear goes
 * through one static lock.
 */
using System.Collections.Generic;
using VelneRio.DomainModel.Entities;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using Autofac;

namespace Scanning
{
    internal sealed class CrawlResultSaver : ICrawlingStorage
    {
        readonly ISerializer _jsonSerivalizeService;
        readonly ISettingsProvider _settings;
        /// <summary>
        /// Holds one delegate per enabled parameter, in the order of the constructor's checks.
        /// </summary>
        readonly List<System.Action<PageScanResult, IWritableDbContext>> _saveActions;
        readonly bool _needToSeve;
        /// <summary>
        /// Static, so one lock is shared by all instances.
        /// </summary>
        static readonly object DbLock = new object();

        /// <summary>
        /// Settings are read here only, so changes to the scan parameters after construction have
        /// no effect on this instance.
        /// </summary>
        public CrawlResultSaver(ISerializer jsonService, ISettingsProvider settings)
        {
            this._jsonSerivalizeService = jsonService;
            this._settings = settings;

            this._saveActions = new List<System.Action<PageScanResult, IWritableDbContext>>();

            // For example, parameters of H1 and Images give [SaveH1, SaveImages] and _needToSeve
            // true; with none enabled the list stays empty and Save(PageScanResult) returns at
            // once.
            var parameters = this._settings.Scan.Parameters;
            if (parameters.Contains(ParameterType.H1)) { this._saveActions.Add(this.SaveH1); }
            if (parameters.Contains(ParameterType.H2)) { this._saveActions.Add(this.SaveH2); }
            if (parameters.Contains(ParameterType.H3)) { this._saveActions.Add(this.SaveH3); }
            if (parameters.Contains(ParameterType.H4)) { this._saveActions.Add(this.SaveH4); }
            if (parameters.Contains(ParameterType.H5)) { this._saveActions.Add(this.SaveH5); }
            if (parameters.Contains(ParameterType.H6)) { this._saveActions.Add(this.SaveH6); }
            if (parameters.Contains(ParameterType.InternalLinks)) { this._saveActions.Add(this.SaveInternalLinks); }
            if (parameters.Contains(ParameterType.ExternalLinks)) { this._saveActions.Add(this.SaveExternalLinks); }
            if (parameters.Contains(ParameterType.Redirects)) { this._saveActions.Add(this.SaveRedirects); }
            if (parameters.Contains(ParameterType.Images)) { this._saveActions.Add(this.SaveImages); }
            if (parameters.Contains(ParameterType.CanonicalChains)) { this._saveActions.Add(this.SaveCanonicalChains); }

            this._needToSeve = this._saveActions.Count != 0;
        }

        /// <summary>
        /// Resolves a context in a scope that is disposed immediately; nothing is added or pushed.
        /// </summary>
        public void WarmingUp()
        {
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                scope.Resolve<IWritableDbContext>();
            }
        }

        public void Save(PageScanResult crawlingModel)
        {
            // With no enabled parameters no scope or context is created at all.
            if (!this._needToSeve) return;

            // Disposing the scope at the end of the call also disposes the disposable components
            // it created.
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var db = scope.Resolve<IWritableDbContext>();

                // An action whose data is null or empty adds nothing, but Push still runs
                // afterwards.
                foreach (var saveAction in this._saveActions)
                    saveAction(crawlingModel, db);

                // Only Push is locked; the adds above go to this call's own context.
                lock (DbLock)
                {
                    db.Push();
                }
            }
        }

        /// <summary>
        /// Stores one incoming-link entity for the item, with no empty check on anchors and
        /// regardless of which scan parameters are enabled.
        /// </summary>
        public void Save(ScanItemModel scanItem, List<AnchorLink> anchors)
        {
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var db = scope.Resolve<IWritableDbContext>();
                db.Add(new IncomingLinksEntity
                {
                    LinkId = scanItem.Id,
                    Data = this._jsonSerivalizeService.Serialize(anchors)
                });
                lock (DbLock)
                {
                    db.Push();
                }
            }
        }

        /// <summary>
        /// A null or empty list returns before Clear, so existing incoming-link rows stay;
        /// otherwise they are cleared and one row per item is added.
        /// </summary>
        public void SaveIncomingLinks(List<ScanItemLinks> queueIndexes)
        {
            if (queueIndexes == null || queueIndexes.Count == 0) return;
            using (var scope = ServiceLocator.BeginLifetimeScope())
            {
                var db = scope.Resolve<IWritableDbContext>();
                lock (DbLock)
                {
                    // Clear takes the same lock as every Push.
                    db.Clear<IncomingLinksEntity>();
                }

                foreach (var x in queueIndexes)
                    db.Add(new IncomingLinksEntity
                    {
                        LinkId = x.Item.Id,
                        Data = this._jsonSerivalizeService.Serialize(x.AnchorLinks)
                    });

                lock (DbLock)
                {
                    db.Push();
                }
            }
        }

        /// <summary>
        /// SaveH1 sets the pattern the other Save methods follow: skip null or zero-length data,
        /// else add one entity with LinkId as the page Id and Data as the JSON of that property.
        /// </summary>
        void SaveH1(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.H1 == null || crawlingModel.H1.Length == 0) return;
            db.Add(new StylesheetEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.H1)
            });
        }

        void SaveH2(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.H2 == null || crawlingModel.H2.Length == 0) return;
            db.Add(new ImageEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.H2)
            });
        }

        void SaveH3(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.H3 == null || crawlingModel.H3.Length == 0) return;
            db.Add(new FontEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.H3)
            });
        }

        void SaveH4(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.H4 == null || crawlingModel.H4.Length == 0) return;
            db.Add(new RedirectEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.H4)
            });
        }

        void SaveH5(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.H5 == null || crawlingModel.H5.Length == 0) return;
            db.Add(new CanonicalEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.H5)
            });
        }

        void SaveH6(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.H6 == null || crawlingModel.H6.Length == 0) return;
            db.Add(new ContentEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.H6)
            });
        }

        /// <summary>
        /// Same pattern as SaveH1, for the page's internal links.
        /// </summary>
        void SaveInternalLinks(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.InternalLinks == null || crawlingModel.InternalLinks.Length == 0) return;
            db.Add(new InternalLinksEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.InternalLinks)
            });
        }

        /// <summary>
        /// Same pattern, for the page's external links.
        /// </summary>
        void SaveExternalLinks(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.ExternalLinks == null || crawlingModel.ExternalLinks.Length == 0) return;
            db.Add(new ExternalLinksEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.ExternalLinks)
            });
        }

        /// <summary>
        /// Redirects is checked by Count, so it is a collection other than an array.
        /// </summary>
        void SaveRedirects(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.Redirects == null || crawlingModel.Redirects.Count == 0) return;
            db.Add(new DocumentEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.Redirects)
            });
        }

        /// <summary>
        /// Reads the ImageLinks property, though the parameter checked for it is Images.
        /// </summary>
        void SaveImages(PageScanResult crawlingModel, IWritableDbContext db)
        {
            if (crawlingModel.ImageLinks == null || crawlingModel.ImageLinks.Length == 0) return;
            db.Add(new ResourceEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.ImageLinks)
            });
        }

        void SaveCanonicalChains(PageScanResult crawlingModel, IWritableDbContext db)
        {
            // Also checked by Count; an empty chain list adds no entity.
            if (crawlingModel.CanonicalChains == null || crawlingModel.CanonicalChains.Count == 0) return;
            db.Add(new ScriptEntity
            {
                LinkId = crawlingModel.Id,
                Data = this._jsonSerivalizeService.Serialize(crawlingModel.CanonicalChains)
            });
        }
    }
}
