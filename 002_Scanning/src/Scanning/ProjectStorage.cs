/*
 * Saves and opens project files on a worker thread. A save refuses an existing file, stamps the
 * format version on the live model, snapshots the database bytes, and writes gzipped JSON. An open
 * reads the file, replaces the current database with the stored bytes, restores int cells,
 * rebuilds each row, and only then swaps in the model. Each run has its own cancellation token,
 * checked between steps. A cancelled run raises neither a success event nor an error event.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using VelneRio.Models.Project;
using VelneRio.Models.Scan;

namespace Scanning
{
    /// <summary>
    /// A project file is gzipped JSON holding the scan model, with the project's summary, and the
    /// crawl's details database. Saving and opening run in the background; the Saving and Opening
    /// handlers may show a modal message meanwhile, so the work starts once that message is up.
    /// </summary>
    internal sealed class ProjectStorage : IProjectStorage
    {
        private const string Extension = ".projx";

        /// <summary>
        /// The format this storage writes; 0 marks an unreadable file, and the PageRank module
        /// takes projects from version 5 on.
        /// </summary>
        private const int Version = 5;

        private readonly IScanModelHolder _scanModelHolder;
        private readonly IDatabaseManager _databaseManager;
        private readonly IScanItemRowsUpdater _rowService;
        private readonly IParameterInfoProvider _parameterInfo;
        /// <summary>
        /// Each save or open replaces its token source, so a cancel call reaches only the most
        /// recent run.
        /// </summary>
        private CancellationTokenSource _cancelSave;
        private CancellationTokenSource _cancelOpen;

        /// <summary>
        /// SaveExists, Saving and Opening fire on the caller's thread. Saved, SaveError, Opened and
        /// OpenError fire on the worker thread, so handlers must marshal any UI work themselves.
        /// </summary>
        public event Action SaveExists;
        public event Action<string> Saved;
        public event Action Saving;
        public event Action SaveError;
        public event Action OpenError;
        public event Action<ProjectPackModel> Opened;
        public event Action Opening;

        public ProjectStorage(IScanModelHolder scanModelHolder, IDatabaseManager databaseManager, IScanItemRowsUpdater rowService, IParameterInfoProvider parameterInfo)
        {
            _parameterInfo = parameterInfo;
            _scanModelHolder = scanModelHolder;
            _databaseManager = databaseManager;
            _rowService = rowService;
        }

        /// <summary>
        /// The path is the folder; the file is named after the project.
        /// </summary>
        public void SaveAsync(string path)
        {
            var scanModel = _scanModelHolder.GetScanModel();
            var filePath = Path.Combine(path, scanModel.ProjectModel.Name + Extension);
            // An existing file is never overwritten: the caller only hears SaveExists, and Saving
            // is not raised.
            if (File.Exists(filePath))
            {
                SaveExists?.Invoke();
                return;
            }

            // The version is set on the shared model before serialization, so it is written into
            // the file and also stays on the live model afterwards.
            scanModel.ProjectModel.Version = Version;
            _cancelSave = new CancellationTokenSource();
            var token = _cancelSave.Token;
            Run(() =>
            {
                try
                {
                    _scanModelHolder.SaveIncomingLinks();
                    var file = new ProjectFile { Scan = scanModel, Database = ReadDatabase() };
                    if (token.IsCancellationRequested)
                        return;
                    using (var writer = new JsonTextWriter(new StreamWriter(new GZipStream(File.Create(filePath), CompressionMode.Compress))))
                        new JsonSerializer().Serialize(writer, file);
                    // A cancel that arrives during writing lets the file finish, then deletes it,
                    // so the cancelled save leaves no project behind.
                    if (token.IsCancellationRequested)
                        File.Delete(filePath);
                    else
                        Saved?.Invoke(filePath);
                }
                catch (Exception)
                {
                    if (!token.IsCancellationRequested)
                        SaveError?.Invoke();
                }
            });
            // Run has only queued the work at background priority, so a modal message shown by
            // this handler is up before saving starts. Without a dispatcher, the task may already
            // be running.
            Saving?.Invoke();
        }

        public void CancelSave()
        {
            _cancelSave?.Cancel();
        }

        public void OpenAsync(string path)
        {
            _cancelOpen = new CancellationTokenSource();
            var token = _cancelOpen.Token;
            Run(() =>
            {
                try
                {
                    var file = Read(path);
                    if (token.IsCancellationRequested)
                        return;
                    // The saved bytes overwrite the fresh database at CurrentDbPath; a project
                    // without database bytes keeps the fresh one. Any failure after this point
                    // leaves the new database next to the previous model.
                    _databaseManager.CreateNew();
                    if (file.Database != null)
                        File.WriteAllBytes(_databaseManager.CurrentDbPath, file.Database);
                    var scanModel = file.Scan;
                    _rowService.Refresh();
                    foreach (var item in scanModel.Items)
                    {
                        // JSON reads every whole number back as a long; counts are ints again.
                        foreach (var key in item.Params.Keys.ToList())
                            if (item.Params[key] is long number && _parameterInfo.GetInfo(key).ColumnType == typeof(int))
                                item.Params[key] = (int)number;
                        // Rows are built after the types are restored, so a stored Issues value of
                        // 3L reaches the row as the int 3.
                        _rowService.InitRow(item);
                    }
                    // The model is swapped in only after every row has been initialised.
                    _scanModelHolder.SetScanModel(scanModel);
                    Opened?.Invoke(new ProjectPackModel { Path = path });
                }
                catch (Exception)
                {
                    if (!token.IsCancellationRequested)
                        OpenError?.Invoke();
                }
            });
            // As with Saving, this is raised while the read is still queued behind the dispatcher.
            Opening?.Invoke();
        }

        public void CancelOpen()
        {
            _cancelOpen?.Cancel();
        }

        public ProjectModel GetProject(string path)
        {
            try
            {
                // A missing, corrupt or non-project file yields null instead of an exception.
                return Read(path).Scan.ProjectModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Started after the dispatcher has shown what the event handlers open, when there is one.
        /// </summary>
        private static void Run(Action work)
        {
            // Application.Current is null outside a WPF application, and the work then starts at
            // once.
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
                Task.Run(work);
            else
                dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => Task.Run(work)));
        }

        private byte[] ReadDatabase()
        {
            var path = _databaseManager.CurrentDbPath;
            // Without a database file the project stores null, and opening it keeps a fresh
            // database.
            if (!File.Exists(path))
                return null;
            // The crawl's connections may still hold the file open.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private static ProjectFile Read(string path)
        {
            // Disposing the JSON reader also closes the gzip and file streams beneath it.
            using (var reader = new JsonTextReader(new StreamReader(new GZipStream(File.OpenRead(path), CompressionMode.Decompress))))
                return new JsonSerializer().Deserialize<ProjectFile>(reader);
        }

        /// <summary>
        /// The file's root object: the property names Scan and Database are the JSON keys, so
        /// renaming one makes existing files lose that part when opened.
        /// </summary>
        private sealed class ProjectFile
        {
            public ScanModel Scan { get; set; }

            public byte[] Database { get; set; }
        }
    }
}
