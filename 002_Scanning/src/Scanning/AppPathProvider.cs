/*
 * Builds per-user file and folder paths under the system application-data or Documents folders,
 * nested by the company and product names given to the constructor, and creates each folder before
 * returning it. The user subfolder is read once per process by the static constructor and shared
 * by every instance. The two settings properties only forward to shared settings objects and store
 * nothing here.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows;

namespace Scanning
{
    internal sealed class AppPathProvider : IPathProvider
    {
        private static readonly string _userFolder;
        private readonly string _companyName;
        private readonly string _productName;

        static AppPathProvider()
        {
            // A null result becomes an empty string because Path.Combine throws on null; an empty
            // segment is skipped, so paths then end at the product folder.
            _userFolder = LicenseManager.GetUserFolder() ?? string.Empty;
        }

        public AppPathProvider(string companyName, string productName)
        {
            _companyName = companyName;
            _productName = productName;
        }

        public string GetPath(string fileName, bool isLocalData = false)
        {
            var folderPath = GetFolderPath(isLocalData);
            _EnsureDirectoryExists(folderPath);
            return Path.Combine(folderPath, fileName);
        }

        public string GetFolderPath(bool isLocalData)
        {
            var path = Path.Combine(
                Environment.GetFolderPath(isLocalData ? Environment.SpecialFolder.LocalApplicationData : Environment.SpecialFolder.ApplicationData),
                _companyName,
                _productName,
                _userFolder
            );
            _EnsureDirectoryExists(path);
            return path;
        }

        public string GetMyDocumentsPath()
        {
            // Unlike GetFolderPath, the user subfolder is not appended here.
            var path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                _companyName,
                _productName
            );
            _EnsureDirectoryExists(path);
            return path;
        }

        public string CustomListFileName
        {
            get { return "CustomList.txt"; }
        }

        public string ProjectsFolderPath
        {
            get { return VelneRio.Models.Settings.LocalSettings.Get.ProjectsFolderPath; }
            set { VelneRio.Models.Settings.LocalSettings.Get.ProjectsFolderPath = value; }
        }

        public bool OpenSavedProjectFolder
        {
            get { return VelneRio.Models.Settings.RoamingSettings.Get.OpenSavedProjectFolder; }
            set { VelneRio.Models.Settings.RoamingSettings.Get.OpenSavedProjectFolder = value; }
        }

        private static void _EnsureDirectoryExists(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
