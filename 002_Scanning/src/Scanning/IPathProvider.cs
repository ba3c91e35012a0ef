namespace Scanning
{
    /// <summary>
    /// Builds file paths in the app data folders.
    /// </summary>
    interface IPathProvider
    {
        /// <summary>
        /// Uses the roaming folder unless isLocalData is set.
        /// </summary>
        string GetPath(string fileName, bool isLocalData = false);

        string GetFolderPath(bool isLocalData);

        string GetMyDocumentsPath();
    }
}
