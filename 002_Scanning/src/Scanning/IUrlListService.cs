/*
 * Manages a UrlEntry list: it loads and saves the list, creates new entries from a beginning
 * string, and merges URLs from text files or clipboard text. The merge methods and
 * DeleteDuplicates return the resulting list and report an AddingResult through an out parameter.
 */
using System.Collections.Generic;

namespace Scanning
{
    interface IUrlListService
    {
        List<UrlEntry> Load();

        UrlEntry CreateNew(string beginning);

        List<UrlEntry> LoadTxtFile(List<UrlEntry> currentURLs, string[] fileNames, out AddingResult addingResult);

        List<UrlEntry> PasteURLsFromClipboard(List<UrlEntry> currentURLs, string text,
            out AddingResult addingResult);

        List<UrlEntry> DeleteDuplicates(List<UrlEntry> currentURLs, out AddingResult addingResult);

        /// <summary>
        /// SaveToFile writes to a caller-chosen path, while Save takes no path.
        /// </summary>
        void SaveToFile(List<UrlEntry> currentURLs, string filePath);

        void Save(List<UrlEntry> currentURLs);

        void ResetId();
    }
}
