/*
 * Keeps a URL list as numbered UrlEntry objects. It loads and saves the list through
 * IUrlListStorage and merges in lines from text files or clipboard text. Every merge goes through
 * AddDistinctToList, which drops blank lines, sets aside lines that are not web URLs, collapses
 * entries with the same canonical URL and renumbers the result. Ids come from the shared _lastId
 * counter, which CreateNew increments and which the merge and ResetId set back to zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NP.Utility;

namespace Scanning
{
    internal sealed class UrlListManager : IUrlListService
    {
        private readonly IUrlListStorage _customListRep;
        /// <summary>
        /// The last id handed out, so the next entry gets _lastId + 1. Load does not reset it, so a
        /// second Load continues the numbering.
        /// </summary>
        private int _lastId = 0;

        public UrlListManager(IUrlListStorage customListRep)
        {
            _customListRep = customListRep;
        }

        public List<UrlEntry> Load()
        {
            var urls = _customListRep.LoadURLs();
            // An empty file is reported as null, like a missing or unreadable one.
            if (urls == null || urls.Count == 0)
                return null;

            return urls.Select(CreateNew).ToList();
        }

        public UrlEntry CreateNew(string beginning)
        {
            return new UrlEntry(++_lastId, beginning);
        }

        public List<UrlEntry> LoadTxtFile(List<UrlEntry> currentURLs, string[] fileNames, out AddingResult addingResult)
        {
            try
            {
                var urls = new List<string>();
                // Lines from all files are gathered before merging. If any file fails, the lines
                // already read are discarded and the current list is returned unchanged.
                for (int i = 0; i < fileNames.Length; i++)
                {
                    using (var fs = File.OpenText(fileNames[i]))
                    {
                        while (fs.EndOfStream == false)
                        {
                            urls.Add(fs.ReadLine());
                        }
                    }
                }

                return AddDistinctToList(urls, currentURLs, out addingResult);
            }
            catch (Exception)
            {
                addingResult = new AddingResult();
                return currentURLs;
            }
        }

        public List<UrlEntry> PasteURLsFromClipboard(List<UrlEntry> currentURLs, string text, out AddingResult addingResult)
        {
            var clipboardUrls = new List<string>();

            // Разбиваем на строки
            using (var textReader = new StringReader(text ?? string.Empty))
            {
                string line;
                while ((line = textReader.ReadLine()) != null)
                {
                    clipboardUrls.Add(line);
                }
            }

            return AddDistinctToList(clipboardUrls, currentURLs, out addingResult);
        }

        public List<UrlEntry> DeleteDuplicates(List<UrlEntry> currentURLs, out AddingResult addingResult)
        {
            // With no new lines, the merge only rechecks, dedupes and renumbers the current list.
            return AddDistinctToList(null, currentURLs, out addingResult);
        }

        public void SaveToFile(List<UrlEntry> currentURLs, string filePath)
        {
            // Only URLs are written, so ids are not kept and the storage result is ignored.
            _customListRep.SaveToFile(currentURLs.Select(x => x.URL).ToList(), filePath);
        }

        public void Save(List<UrlEntry> currentURLs)
        {
            _customListRep.SaveURLs(currentURLs.Select(x => x.URL).ToList());
        }

        public void ResetId()
        {
            _lastId = 0;
        }

        /// <summary>
        /// Each merge input line becomes one item. Blank lines stop with only IsEmpty set. A line
        /// gets a canonical URL, used as the duplicate key, only if WebHelper parses it and accepts
        /// its scheme.
        /// </summary>
        private class UrlItem
        {
            public string OriginalUrl { get; private set; }
            public string URL { get; private set; }
            public bool IsNewURL { get; private set; }
            public bool IsWebUrl { get; private set; }
            public bool IsEmpty { get; private set; }

            public UrlItem(string urlString, bool isNewURL = false)
            {
                IsEmpty = string.IsNullOrWhiteSpace(urlString);
                if (IsEmpty)
                    return;
                OriginalUrl = urlString;
                IsNewURL = isNewURL;

                var parsedUrl = WebHelper.ParseUriOrNull(urlString);
                IsWebUrl = parsedUrl != null && WebHelper.IsHttpScheme(parsedUrl);
                if (IsWebUrl)
                {
                    URL = URLHelpers.GetCanonical(parsedUrl);
                }
            }
        }

        private List<UrlEntry> AddDistinctToList(List<string> newUrls, List<UrlEntry> currentURLs, out AddingResult addingResult)
        {
            var existingList = new List<UrlItem>();
            if (currentURLs != null)
            {
                foreach (var url in currentURLs)
                {
                    // Current entries are built from their URL and marked not new, so they are
                    // rechecked like any other line.
                    existingList.Add(new UrlItem(url.URL));
                }
            }

            if (newUrls != null)
            {
                foreach (var url in newUrls)
                {
                    existingList.Add(new UrlItem(url, true));
                }
            }

            existingList = existingList.Where(x => !x.IsEmpty).ToList();

            // Результат добавления
            addingResult = new AddingResult();
            addingResult.NotValid = existingList.Where(x => !x.IsWebUrl).Select(x => x.OriginalUrl).ToList();

            // Дубликаты
            existingList = existingList.Where(x => x.IsWebUrl).ToList();
            var groupsByUrl = existingList.GroupBy(x => x.URL)
                .ToDictionary(x => x.Key, x => x.ToArray());

            addingResult.DuplicatesURLs = groupsByUrl.Where(x => x.Value.Length > 1)
                .SelectMany(x => x.Value.Skip(1))
                .Select(x => x.OriginalUrl).ToList();

            // Удаление дубликатов
            existingList = groupsByUrl.Select(x => x.Value[0]).ToList();

            // Подставляем результат в поле c результатом
            addingResult.AddedNewURLs = existingList.Where(x => x.IsNewURL)
                .Select(x => x.OriginalUrl).ToList();

            // The reset renumbers the merged list from 1, so surviving entries may get new ids
            // after any merge.
            _lastId = 0;
            return existingList.Select(x => x.URL)
                .Select(CreateNew)
                .ToList();
        }
    }
}
