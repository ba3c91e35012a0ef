using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using Scanning;
using VelneRio.Models.Scan;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using Xunit;

namespace VelneRio.Tests
{
	/// <summary>
	/// Settings handed to a class under test directly: a real ScanSettings and real roaming and
	/// local settings, not the settings store.
	/// </summary>
	internal sealed class TestSettings : ISettingsProvider
	{
		public TestSettings(ScanSettings scan)
		{
			Scan = scan;
		}

		public LocalSettings Local { get; } = new LocalSettings();

		public RoamingSettings Roaming { get; } = new RoamingSettings();

		public ScanSettings Scan { get; }
	}

	/// <summary>
	/// The app's data folders, in a temporary folder of the test's own.
	/// </summary>
	internal sealed class TestPaths : IPathProvider, IDisposable
	{
		public string Folder { get; } = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "VelneRio.Tests." + Guid.NewGuid().ToString("N"))).FullName;

		public string GetPath(string fileName, bool isLocalData = false) => System.IO.Path.Combine(Folder, fileName);

		public string GetFolderPath(bool isLocalData) => Folder;

		public string GetMyDocumentsPath() => Folder;

		public string CustomListFileName => "CustomList.txt";

		public string ProjectsFolderPath { get; set; }

		public bool OpenSavedProjectFolder { get; set; }

		public void Dispose()
		{
			try
			{
				System.IO.Directory.Delete(Folder, true);
			}
			catch (System.IO.IOException)
			{
			}
		}
	}

	/// <summary>
	/// Keeps what a crawler hands to storage.
	/// </summary>
	internal sealed class RecordingStorage : ICrawlingStorage
	{
		public ConcurrentQueue<PageScanResult> Saved { get; } = new ConcurrentQueue<PageScanResult>();

		public List<ScanItemLinks> IncomingLinks { get; private set; }

		public void WarmingUp()
		{
		}

		public void Save(PageScanResult crawlingModel) => Saved.Enqueue(crawlingModel);

		public void Save(ScanItemModel scanItem, List<AnchorLink> anchors)
		{
		}

		public void SaveIncomingLinks(List<ScanItemLinks> queueIndexes) => IncomingLinks = queueIndexes;
	}

	/// <summary>
	/// The app's own crawl parts, joined as the composition root joins them, over given settings.
	/// </summary>
	internal sealed class CrawlKit
	{
		public CrawlKit(ScanType type, Action<ScanSettings> configure = null)
		{
			var scan = new ScanSettings { ScanType = type, Parameters = CrawlParameters() };
			configure?.Invoke(scan);
			Settings = new TestSettings(scan);
			Web = new HttpWebClient(Settings);
			Robots = new RobotsTxtService(Settings, Web);
			Parser = new HtmlPageParser(Settings, Web, Robots, new PlainTextExtractor(),
				new LinkFilter(Settings, new UrlRulesState(Settings), Robots), new CrawlingModelChecker(Settings));
			Adder = new ScanItemProcessor(Settings, new StatusCodeTextProvider());
			Queue = scan.Parameters.Contains(ParameterType.IncomingLinks) ? new LinkQueue(Settings, Storage) : (ICrawlQueue)new LinkScheduler(Settings);
		}

		public TestSettings Settings { get; }
		public HttpWebClient Web { get; }
		public RobotsTxtService Robots { get; }
		public HtmlPageParser Parser { get; }
		public ScanItemProcessor Adder { get; }
		public ICrawlQueue Queue { get; }
		public RecordingStorage Storage { get; } = new RecordingStorage();
		public ScanModel Model { get; } = new ScanModel();

		/// <summary>
		/// The preset parameters without StatusCode and Redirects: both write the status text,
		/// which is a resource (see ParserTests), and would stop every page.
		/// </summary>
		public static HashSet<ParameterType> CrawlParameters()
		{
			var parameters = (HashSet<ParameterType>)Presets.Scan.Parameters();
			parameters.Remove(ParameterType.StatusCode);
			parameters.Remove(ParameterType.Redirects);
			return parameters;
		}

		public SiteCrawler Site() => new SiteCrawler(Settings, Queue, Storage, Parser, Adder);

		/// <summary>
		/// Starts the crawler and waits for it to finish; the crawl's items by URL.
		/// </summary>
		public Dictionary<string, ScanItemModel> Run(ICrawler crawler, string seed = null, Action beforeStart = null)
		{
			using (var finished = new ManualResetEventSlim())
			{
				crawler.ScanFinished += finished.Set;
				if (seed == null)
					crawler.Initialize(Model);
				else
					crawler.Initialize(seed, Model);
				beforeStart?.Invoke();
				crawler.Start();
				var done = finished.Wait(TimeSpan.FromSeconds(90));
				crawler.ScanFinished -= finished.Set;
				Assert.True(done, "the crawl did not finish");
			}
			return Model.GetItems().ToDictionary(item => (string)item.Params[ParameterType.URL]);
		}

		/// <summary>
		/// The point where the app stops without its user folder: the path provider's type
		/// initializer asks the launcher, whose pipe address is a resource that does not exist.
		/// </summary>
		public static void AssertStopsAtUserFolder(Exception error)
		{
			var chain = new List<Exception>();
			for (var e = error; e != null; e = e.InnerException)
				chain.Add(e);
			var init = chain.OfType<TypeInitializationException>().Single();
			Assert.Equal(typeof(AppPathProvider).FullName, init.TypeName);
			Assert.IsType<MissingManifestResourceException>(init.InnerException);
		}
	}
}
