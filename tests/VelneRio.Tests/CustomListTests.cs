using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scanning;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class CustomListTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "VelneRioList" + Guid.NewGuid().ToString("N"));

		public CustomListTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// Job: edit the custom URL list. The list dialog's view model and the list service it edits
		/// with both need the list file, which lies in the app's data folder: its user part comes
		/// from the launcher, whose address is a resource.
		/// </summary>
		[Fact]
		public void EditTheCustomList_StopsAtTheDataFolder()
		{
			JobStop.AtUserFolder(() => ServiceLocator.Resolve<UrlListViewModel>(), "Scanning.UrlListViewModel -> Scanning.UrlListManager -> Scanning.FileUrlListStore ->");
			JobStop.AtUserFolder(() => ServiceLocator.Resolve<IUrlListService>(), "Scanning.UrlListManager -> Scanning.FileUrlListStore ->");
		}

		/// <summary>
		/// Pasted lines are counted apart: new addresses, repeats of one address however spelt (the
		/// one already listed wins), and lines that are no web address, the listed ones re-checked
		/// too; blank lines are dropped unreported. The list comes back numbered from 1.
		/// </summary>
		[Fact]
		public void PastedLines_AreCountedAsAdded_Duplicate_OrInvalid()
		{
			var list = Manager();
			var current = new List<UrlEntry> { new UrlEntry(7, "https://a.test/"), new UrlEntry(8, "not an address") };
			var text = "HTTPS://A.test:443/#top\r\nhttps://b.test/page\n\n   \nftp://c.test/file\nhttps://b.test/page\nwww.d.test\nhttps://e.test/x?q=1";

			var urls = list.PasteURLsFromClipboard(current, text, out var result);

			Assert.Equal(new[] { "https://a.test/", "https://b.test/page", "https://e.test/x?q=1" }, urls.Select(x => x.URL));
			Assert.Equal(new[] { 1, 2, 3 }, urls.Select(x => x.Id));
			Assert.Equal(new[] { "https://b.test/page", "https://e.test/x?q=1" }, result.AddedNewURLs);
			Assert.Equal(new[] { "HTTPS://A.test:443/#top", "https://b.test/page" }, result.DuplicatesURLs);
			Assert.Equal(new[] { "not an address", "ftp://c.test/file", "www.d.test" }, result.NotValid);
			Assert.Null(result.DeletedURLs);
			Assert.True(result.HasResults());
			Assert.Equal(4, list.CreateNew("https://").Id); // new rows go on from the list's last number
		}

		/// <summary>
		/// Removing duplicates cleans the list itself and adds nothing; a clean list reports nothing.
		/// </summary>
		[Fact]
		public void DeleteDuplicates_ReportsRepeatsAndInvalidEntries_AddsNothing()
		{
			var list = Manager();
			var current = new List<UrlEntry> { new UrlEntry(3, "https://a.test/p"), new UrlEntry(5, "https://A.TEST/p#x"), new UrlEntry(9, "mailto:x@a.test"), new UrlEntry(4, "https://b.test/") };

			var urls = list.DeleteDuplicates(current, out var result);

			Assert.Equal(new[] { "https://a.test/p", "https://b.test/" }, urls.Select(x => x.URL));
			Assert.Equal(new[] { 1, 2 }, urls.Select(x => x.Id));
			Assert.Equal(new[] { "https://A.TEST/p#x" }, result.DuplicatesURLs);
			Assert.Equal(new[] { "mailto:x@a.test" }, result.NotValid);
			Assert.Empty(result.AddedNewURLs);

			list.DeleteDuplicates(urls, out var clean);
			Assert.False(clean.HasResults());
		}

		/// <summary>
		/// The list is kept in the path provider's list file, one address a line, and read back; no
		/// file or an empty one gives no list. Text files are merged into the list like pasted lines;
		/// a file that cannot be read leaves the list as it was and reports nothing.
		/// </summary>
		[Fact]
		public void List_IsSavedAndLoaded_TextFilesAreMerged()
		{
			var list = Manager();
			Assert.Null(list.Load());

			list.Save(new List<UrlEntry> { new UrlEntry(1, "https://a.test/é"), new UrlEntry(2, "https://b.test/") });

			var listFile = Path.Combine(_folder, "local", "CustomList.txt");
			Assert.Equal("https://a.test/é" + Environment.NewLine + "https://b.test/" + Environment.NewLine, File.ReadAllText(listFile));
			Assert.NotEqual(0xEF, File.ReadAllBytes(listFile)[0]); // no byte order mark
			var loaded = Manager().Load();
			Assert.Equal(new[] { "https://a.test/é", "https://b.test/" }, loaded.Select(x => x.URL));
			Assert.Equal(new[] { 1, 2 }, loaded.Select(x => x.Id));

			var first = Path.Combine(_folder, "first.txt");
			var second = Path.Combine(_folder, "second.txt");
			File.WriteAllText(first, "https://c.test/\nhttps://b.test/\n");
			File.WriteAllText(second, "nonsense\nhttps://d.test/\n");
			var merged = list.LoadTxtFile(loaded, new[] { first, second }, out var result);
			Assert.Equal(new[] { "https://a.test/%C3%A9", "https://b.test/", "https://c.test/", "https://d.test/" }, merged.Select(x => x.URL));
			Assert.Equal(new[] { "https://c.test/", "https://d.test/" }, result.AddedNewURLs);
			Assert.Equal(new[] { "https://b.test/" }, result.DuplicatesURLs);
			Assert.Equal(new[] { "nonsense" }, result.NotValid);

			var kept = list.LoadTxtFile(merged, new[] { first, Path.Combine(_folder, "absent.txt") }, out var nothing);
			Assert.Same(merged, kept);
			Assert.False(nothing.HasResults());

			File.WriteAllText(listFile, string.Empty);
			Assert.Null(Manager().Load());
		}

		private UrlListManager Manager()
		{
			return new UrlListManager(new FileUrlListStore(new Folders(_folder)));
		}

		/// <summary>
		/// The app's data folders under one test folder: "local" and "roaming".
		/// </summary>
		private sealed class Folders : IPathProvider
		{
			private readonly string _root;

			public Folders(string root)
			{
				_root = root;
			}

			public string GetPath(string fileName, bool isLocalData = false)
			{
				return Path.Combine(GetFolderPath(isLocalData), fileName);
			}

			public string GetFolderPath(bool isLocalData)
			{
				return Directory.CreateDirectory(Path.Combine(_root, isLocalData ? "local" : "roaming")).FullName;
			}

			public string GetMyDocumentsPath()
			{
				return GetFolderPath(false);
			}

			public string CustomListFileName => "CustomList.txt";

			public string ProjectsFolderPath { get; set; }

			public bool OpenSavedProjectFolder { get; set; }
		}
	}
}
