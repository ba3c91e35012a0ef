/*
 * Loads URL strings and saves them either to default storage or to a given file path, each save
 * returning a bool.
 */
using System.Collections.Generic;

namespace Scanning
{
    interface IUrlListStorage
    {
        List<string> LoadURLs();

        bool SaveURLs(List<string> urls);

        bool SaveToFile(List<string> urls, string filePath);
    }
}
