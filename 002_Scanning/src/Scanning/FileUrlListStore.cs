/*
 * Stores a list of URL strings as a UTF-8 text file, one per line, at a path from the path
 * provider. Load and save failures come back as null or false rather than as exceptions, so
 * callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Scanning
{
    internal sealed class FileUrlListStore : IUrlListStorage
    {
        private readonly IPathProvider _pathService;

        public FileUrlListStore(IPathProvider pathService)
        {
            _pathService = pathService;
        }

        public List<string> LoadURLs()
        {
            var path = GetPath();
            // A missing file gives null, the same as a read failure, so callers cannot tell "no
            // list yet" from an error.
            if (!File.Exists(path))
                return null;

            try
            {
                var urls = new List<string>();
                // The false argument turns off byte-order-mark detection, so the file is always
                // decoded as UTF-8.
                using (StreamReader sr = new StreamReader(path, GetEncoding(), false))
                {
                    while (sr.EndOfStream == false)
                    {
                        urls.Add(sr.ReadLine());
                    }
                }
                return urls;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool SaveURLs(List<string> urls)
        {
            return SaveToFile(urls, GetPath());
        }

        public bool SaveToFile(List<string> urls, string filePath)
        {
            try
            {
                // Because append is false, any existing file is overwritten. A null list still
                // leaves an empty file and returns true.
                using (StreamWriter sw = new StreamWriter(filePath, append: false, encoding: GetEncoding()))
                {
                    if (urls != null)
                    {
                        foreach (var line in urls)
                        {
                            sw.WriteLine(line);
                        }
                    }
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        private string GetPath()
        {
            return _pathService.GetPath(_pathService.CustomListFileName, true);
        }

        private Encoding GetEncoding()
        {
            return new UTF8Encoding(false);
        }
    }
}
