using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac.Core;
using Scanning;
using VelneRio.DomainModel.Entities;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class StorageTests
	{
		private static readonly JsonGZipSerializer Serializer = new JsonGZipSerializer();

		[Fact]
		public void Job_WhatACrawlSavesCannotBeStored_TheDatabaseIsInTheUserFolder()
		{
			// The crawl's storage, as the container makes it, reads its steps from the scan settings.
			var storage = Assert.Throws<DependencyResolutionException>(() => ServiceLocator.Resolve<ICrawlingStorage>());
			CrawlKit.AssertStopsAtUserFolder(storage);

			// Made from its parts, it stops where it opens the database, whose temporary file is kept
			// in the user folder; the readers open it the same way.
			var saver = new CrawlResultSaver(Serializer, new CrawlKit(ScanType.Site).Settings);
			var page = new PageScanResult(new Link("http://127.0.0.1/", 0), new Uri("http://127.0.0.1/"), null) { Id = 1, H1 = new[] { "Heading" } };
			var save = Assert.Throws<DependencyResolutionException>(() => saver.Save(page));
			Assert.Contains("Scanning.TempDatabaseManager", save.Message);
			CrawlKit.AssertStopsAtUserFolder(save);
			var links = new AnchorLinkMapper(Serializer, new ScanModelHolder());
			links.Initialize(new HashSet<LinkParameterType> { LinkParameterType.URL });
			CrawlKit.AssertStopsAtUserFolder(Assert.Throws<DependencyResolutionException>(() => links.GetItems(1, ParameterType.InternalLinks)));
		}

		[Fact]
		public void Database_KeepsWhatEachPageSaves_AndReadsItBack()
		{
			using (var paths = new TestPaths())
			{
				var files = new DbConnectionFactory(new TempDatabaseManager(paths));
				var anchors = new[] { new AnchorLink(LinkType.Ahref) { URL = "http://127.0.0.1/a", FromURL = "http://127.0.0.1/", Anchor = "A" } };
				using (var db = Open(files))
				{
					// Each part of a page goes to its own table, keyed by the page's id, as the saver writes it.
					db.Add(new StylesheetEntity { LinkId = 1, Data = Serializer.Serialize(new[] { "One" }) });
					db.Add(new InternalLinksEntity { LinkId = 1, Data = Serializer.Serialize(anchors) });
					db.Add(new DocumentEntity { LinkId = 1, Data = Serializer.Serialize(new List<Redirect> { new Redirect("http://127.0.0.1/old", "text/html", "/new", 301) { Destination = "http://127.0.0.1/new" } }) });
					db.Add(new StylesheetEntity { LinkId = 2, Data = Serializer.Serialize(new[] { "Two" }) });
					db.Add(new IncomingLinksEntity { LinkId = 2, Data = Serializer.Serialize(anchors) });
					db.Push();

					var tables = db.Database.SqlQuery<string>("select name from sqlite_master where type = 'table'").ToList();
					var entityTypes = typeof(SpiderDbContext).Assembly.GetTypes().Count(type => type.IsSubclassOf(typeof(BaseDataEntity))) + 1;
					Assert.Equal(entityTypes, tables.Distinct().Count());
				}

				using (var db = Open(files))
				{
					var links = Serializer.Deserialize<AnchorLink[]>(db.Query<InternalLinksEntity>().Single(row => row.LinkId == 1).Data);
					Assert.Equal(new[] { ("http://127.0.0.1/a", LinkType.Ahref, "A") }, links.Select(link => (link.URL, link.Type, link.Anchor)));
					Assert.Equal("http://127.0.0.1/new", Serializer.Deserialize<List<Redirect>>(db.Query<DocumentEntity>().Single().Data).Single().Destination);
					// The readers ask for the rows of the pages shown.
					var rows = new List<LinkRecord> { new LinkRecord(2, 0, new ScanItemModel()) };
					Assert.Equal(new[] { "Two" }, QueryFilter.Filter(db.Query<StylesheetEntity>(), rows).ToList().SelectMany(row => Serializer.Deserialize<string[]>(row.Data)));

					// Incoming links are replaced as a whole: cleared, then written again.
					db.Clear<IncomingLinksEntity>();
					db.Push();
				}

				using (var db = Open(files))
				{
					Assert.Empty(db.Query<IncomingLinksEntity>());
					Assert.Equal(2, db.Query<StylesheetEntity>().Count());
				}
			}
		}

		[Fact]
		public void EachCrawl_StartsOnAFreshDatabaseFile_InTheLocalDataFolder()
		{
			using (var paths = new TestPaths())
			{
				File.WriteAllText(paths.GetPath("data.tempdb"), "old");
				File.WriteAllText(paths.GetPath("data(2).TEMPDB"), "old");
				File.WriteAllText(paths.GetPath("notes.txt"), "kept");

				var manager = new TempDatabaseManager(paths);

				Assert.Equal(paths.GetPath("data.tempdb"), manager.CurrentDbPath);
				Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(paths.Folder).Select(System.IO.Path.GetFileName));
				using (var db = Open(new DbConnectionFactory(manager)))
				{
					db.Add(new StylesheetEntity { LinkId = 1, Data = Serializer.Serialize(new[] { "One" }) });
					db.Push();
				}
				Assert.True(File.Exists(manager.CurrentDbPath));

				manager.CreateNew();

				Assert.Equal(paths.GetPath("data.tempdb"), manager.CurrentDbPath);
				Assert.False(File.Exists(manager.CurrentDbPath));
			}
		}

		/// <summary>
		/// The context as the container makes it for a lifetime scope: over the connection factory,
		/// with the schema initializer run when it is made.
		/// </summary>
		private static SpiderDbContext Open(IDbConnectionProvider files)
		{
			var db = new SpiderDbContext(files);
			new SchemaInitializer().Initialize(db);
			return db;
		}

		[Fact]
		public void SecondCrawl_StoresItsPagesToo()
		{
			using (var paths = new TestPaths())
			{
				var serializer = new JsonGZipSerializer();
				var manager = new TempDatabaseManager(paths);
				var files = new DbConnectionFactory(manager);
				foreach (var crawl in new[] { 1, 2 })
				{
					// ScanViewModel.RunScan starts every crawl on a new database file.
					manager.CreateNew();
					using (var db = new SpiderDbContext(files))
					{
						new SchemaInitializer().Initialize(db);
						db.Add(new StylesheetEntity { LinkId = 1, Data = serializer.Serialize(new[] { "crawl " + crawl }) });
						db.Push();
					}
				}
			}
		}

	}
}
