/*
 * Manages the scratch database file. Creating a new one deletes every .tempdb file in the temp
 * folder, then picks the first unused name of the form data.tempdb, data(2).tempdb and so on,
 * exposed as CurrentDbPath.
 */
using System.IO;
using System.Linq;

namespace Scanning
{
    internal sealed class TempDatabaseManager : IDatabaseManager
    {
        private readonly IPathProvider _pathService;

        private const string TempDbExtention = ".tempdb";

        private const string BaseName = "data";

        public string CurrentDbPath { get; private set; }

        public TempDatabaseManager(IPathProvider pathService)
        {
            _pathService = pathService;
            // A path is chosen at construction, so CurrentDbPath is set before any caller reads
            // it.
            this.CreateNew();
        }

        public void CreateNew()
        {
            // Old temp databases are removed first, so the new path is data.tempdb unless some
            // earlier file could not be deleted.
            this.ClearTempDbs();
            this.CurrentDbPath = this.GetNewPath();
        }

        public void ClearTempDbs()
        {
            string folderPath = _pathService.GetFolderPath(true);
            foreach (var path in Directory.GetFiles(folderPath)
                .Where(f => Path.GetExtension(f).EqualsIgnoreCase(TempDbExtention)))
                try
                {
                    // Files that fail to delete are skipped silently.
                    File.Delete(path);
                }
                catch
                {
                }
        }

        private string GetNewPath()
        {
            int counter = 1;
            while (true)
            {
                string fileName = BaseName;
                // Counter 1 gives data.tempdb and counter 2 gives data(2).tempdb. The loop returns
                // the first name with no existing file.
                if (counter != 1) fileName += string.Concat("(", counter, ")");

                string newPath = _pathService.GetPath(fileName + TempDbExtention, true);
                if (File.Exists(newPath)) counter++;
                else return newPath;
            }
        }
    }
}
