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

        /// <summary>
        /// The file of the custom URL list, in the local data folder.
        /// </summary>
        string CustomListFileName { get; }

        /// <summary>
        /// The folder projects were last saved in; empty until one is chosen.
        /// </summary>
        string ProjectsFolderPath { get; set; }

        bool OpenSavedProjectFolder { get; set; }
    }
}
