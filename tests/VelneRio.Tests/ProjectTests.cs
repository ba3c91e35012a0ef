using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Scanning;
using VelneRio.Models.Filters;
using VelneRio.Models.Project;
using VelneRio.Models.Scan;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class ProjectTests : IDisposable
	{
		private static readonly TimeSpan Patience = TimeSpan.FromSeconds(60);
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "VelneRioProject" + Guid.NewGuid().ToString("N"));

		public ProjectTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// Job: save a project and open it again. The toolbar's project commands and the project
		/// storage both need the crawl's database folder, which is the app's data folder: its user
		/// part comes from the launcher, whose address is a resource.
		/// </summary>
		[Fact]
		public void SaveAndOpenAProject_StopsAtTheDataFolder()
		{
			JobStop.AtUserFolder(() => ServiceLocator.Resolve<ProjectViewModel>(), "Scanning.ProjectViewModel -> Scanning.ScanViewModel -> Scanning.TempDatabaseManager ->");
			JobStop.AtUserFolder(() => ServiceLocator.Resolve<IProjectStorage>(), "Scanning.ProjectStorage -> Scanning.TempDatabaseManager ->");
		}

		/// <summary>
		/// A saved project is named after the project in the chosen folder and marked version 5; its
		/// summary reads back at once; opening it restores the crawl, its settings and its database
		/// into a new database, and rebuilds the rows after the columns.
		/// </summary>
		[Fact]
		public void SavedProject_OpensWithItsCrawlSettingsAndDatabase()
		{
			var database = new Database(Path.Combine(_folder, "crawl.db"));
			File.WriteAllBytes(database.CurrentDbPath, new byte[] { 1, 2, 3, 250 });
			var saver = new ProjectStorage(Holder(Crawl()), database, new Rows(), new ParameterInfoProvider());
			var saved = Outcome(saver);

			saver.SaveAsync(_folder);

			var filePath = Path.Combine(_folder, "a.test 01_02_2024.projx");
			Assert.Equal("saved " + filePath, Wait(saved));
			var summary = saver.GetProject(filePath);
			Assert.Equal("a.test", summary.Domain);
			Assert.Equal(ScanType.Site, summary.ScanType);
			Assert.Equal(5, summary.Version);

			var openedDatabase = new Database(Path.Combine(_folder, "before.db"));
			var rows = new Rows();
			var holder = new ScanModelHolder();
			var opener = new ProjectStorage(holder, openedDatabase, rows, new ParameterInfoProvider());
			var opened = Outcome(opener);

			opener.OpenAsync(filePath);

			Assert.Equal("opened " + filePath, Wait(opened));
			Assert.Equal(Path.Combine(_folder, "new1.db"), openedDatabase.CurrentDbPath);
			Assert.Equal(new byte[] { 1, 2, 3, 250 }, File.ReadAllBytes(openedDatabase.CurrentDbPath));
			var model = holder.GetScanModel();
			Assert.Equal(new[] { "refresh", "row 1", "row 2" }, rows.Calls);
			Assert.Equal(2, model.Items.Count);
			var external = model.Items[1];
			Assert.Equal("https://b.test/x", external.Params[ParameterType.URL]);
			Assert.Equal(900L, external.Params[ParameterType.ResponseTime]);
			Assert.Equal(3, external.Params[ParameterType.H1]); // a count is an int again, as the grid reads it
			Assert.Equal(0.25, external.Params[ParameterType.PageRank]);
			Assert.False(external.IsInternal);
			Assert.Equal(404, external.StatusCode);
			Assert.Equal(ErrorType.ClientError, Assert.Single(external.Errors));
			Assert.Equal(6, model.ScanSettings.ThreadCount);
			Assert.Equal(new HashSet<ParameterType> { ParameterType.URL, ParameterType.Title }, model.ScanSettings.Parameters);
			Assert.Equal(FilterLogicType.Or, model.ScanSettings.RulesSaveModel.FilterLogic);
			Assert.Equal("/private", model.ScanSettings.RulesSaveModel.Filters.Single().Value);
			// Hashed again, a hashed copy keeps the hash: the recent-address check compares them.
			model.ScanSettings.CalculateHash();
			var again = model.ScanSettings.Clone();
			again.CalculateHash();
			Assert.Equal(model.ScanSettings.Hash, again.Hash);
			Assert.Equal(5, model.ProjectModel.Version);
		}

		/// <summary>
		/// A project already in the folder is not overwritten, and the save dialog suggests another
		/// name; a folder that is not there fails the save; a file that is no project fails the open
		/// and leaves the current crawl, and its summary reads as null.
		/// </summary>
		[Fact]
		public void ExistingProject_MissingFolder_OrAFileThatIsNoProject_AreReported()
		{
			var taken = Path.Combine(_folder, "a.test 01_02_2024.projx");
			File.WriteAllText(taken, "kept");
			var storage = new ProjectStorage(Holder(Crawl()), new Database(Path.Combine(_folder, "none.db")), new Rows(), new ParameterInfoProvider());
			var exists = 0;
			storage.SaveExists += () => exists++;
			storage.Saved += path => exists += 100;

			storage.SaveAsync(_folder);

			Assert.Equal(1, exists);
			Assert.Equal("kept", File.ReadAllText(taken));
			using (var paths = new TestPaths())
			{
				var suggestion = new SaveProjectViewModel(paths) { Name = "a.test 01_02_2024", Path = _folder };
				suggestion.RequestClosePreloader();
				Assert.Equal("a.test 01_02_2024 (2)", suggestion.Name);
			}

			var saveError = Outcome(storage);
			storage.SaveAsync(Path.Combine(_folder, "missing"));
			Assert.Equal("save error", Wait(saveError));

			var current = new ScanModel();
			var holder = Holder(current);
			var database = new Database(Path.Combine(_folder, "current.db"));
			var opener = new ProjectStorage(holder, database, new Rows(), new ParameterInfoProvider());
			var openError = Outcome(opener);
			opener.OpenAsync(taken);
			Assert.Equal("open error", Wait(openError));
			Assert.Same(current, holder.GetScanModel());
			Assert.Equal(Path.Combine(_folder, "current.db"), database.CurrentDbPath);

			Assert.Null(opener.GetProject(taken));
			Assert.Null(opener.GetProject(Path.Combine(_folder, "absent.projx")));
		}

		private static ScanModel Crawl()
		{
			var model = new ScanModel();
			model.ProjectModel = new ProjectModel { Name = "a.test 01_02_2024", Domain = "a.test", RootName = "a.test", URL = "https://a.test/", ScanType = ScanType.Site, ResultCount = 2 };
			model.ScanSettings = new ScanSettings
			{
				ScanType = ScanType.Site,
				ThreadCount = 6,
				Parameters = new HashSet<ParameterType> { ParameterType.URL, ParameterType.Title },
				UseRules = true,
				RulesSaveModel = new FiltersSaveModel
				{
					FilterLogic = FilterLogicType.Or,
					Filters = new List<FilterSaveModel> { new FilterSaveModel { Condition = "Exclude", Parameter = "URL", Compare = "Starts", Value = "/private" } },
				},
			};
			model.AddItem(Item(1, "https://a.test/", 120, true));
			var external = Item(2, "https://b.test/x", 900, false);
			external.StatusCode = 404;
			external.Params[ParameterType.PageRank] = 0.25;
			external.Params[ParameterType.H1] = 3;
			external.Errors.Add(ErrorType.ClientError);
			model.AddItem(external);
			return model;
		}

		private static ScanItemModel Item(int id, string url, int responseTime, bool isInternal)
		{
			var item = new ScanItemModel { Id = id, IsInternal = isInternal };
			item.Params[ParameterType.URL] = url;
			item.Params[ParameterType.ResponseTime] = responseTime;
			return item;
		}

		private static ScanModelHolder Holder(ScanModel model)
		{
			var holder = new ScanModelHolder();
			holder.SetScanModel(model);
			return holder;
		}

		/// <summary>
		/// The first outcome the storage reports from here on.
		/// </summary>
		private static TaskCompletionSource<string> Outcome(ProjectStorage storage)
		{
			var outcome = new TaskCompletionSource<string>();
			storage.Saved += path => outcome.TrySetResult("saved " + path);
			storage.SaveError += () => outcome.TrySetResult("save error");
			storage.Opened += pack => outcome.TrySetResult("opened " + pack.Path);
			storage.OpenError += () => outcome.TrySetResult("open error");
			return outcome;
		}

		private static T Wait<T>(TaskCompletionSource<T> done)
		{
			Assert.True(done.Task.Wait(Patience), "no outcome in time");
			return done.Task.Result;
		}

		/// <summary>
		/// The crawl's database: a file path, and a new one for each new database.
		/// </summary>
		private sealed class Database : IDatabaseManager
		{
			private int _made;

			public Database(string path)
			{
				CurrentDbPath = path;
			}

			public string CurrentDbPath { get; private set; }

			public void CreateNew()
			{
				CurrentDbPath = Path.Combine(Path.GetDirectoryName(CurrentDbPath), "new" + ++_made + ".db");
			}

			public void ClearTempDbs()
			{
			}
		}

		/// <summary>
		/// Records what the storage asks of the rows.
		/// </summary>
		private sealed class Rows : IScanItemRowsUpdater
		{
			public List<string> Calls { get; } = new List<string>();

			public void Refresh()
			{
				Calls.Add("refresh");
			}

			public void InitRow(ScanItemModel scanItem)
			{
				Calls.Add("row " + scanItem.Id);
			}

			public void RefreshRows(List<ScanItemModel> scanItems, ParameterFilter parametersState)
			{
				Calls.Add("rows");
			}
		}
	}
}
