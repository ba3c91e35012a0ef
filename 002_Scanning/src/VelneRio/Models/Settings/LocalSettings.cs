/*
 * Keeps one lazily loaded instance of per-user settings, such as window state, recent folders,
 * export choices and proxy status. The first read of Get loads this instance from the
 * ISettingsStorage that ServiceLocator resolves. Save writes that same instance back. Every call
 * resolves the storage again and initializes it under the LocalSettings name.
 */
using System;
using System.Collections.Generic;
using Scanning;

namespace VelneRio.Models.Settings
{
    sealed internal class LocalSettings
    {
        /// <summary>
        /// Lazy delays the storage read until Get is first used, and its default thread-safe mode
        /// runs the load only once.
        /// </summary>
        private static readonly Lazy<LocalSettings> Settings = new Lazy<LocalSettings>(() =>
        {
            return GetService().Get<LocalSettings>();
        });

        public LocalSettings()
        {
            this.FilterPanelTabIndex = 0;
        }

        public WindowSettings Window { get; set; }

        public string ProjectsFolderPath { get; set; }

        public string LastOpenedProjectPath { get; set; }

        public string LastExportFolderPath { get; set; }

        public string LastCustomListFolderPath { get; set; }

        public int LastExportFilterIndex { get; set; }

        public int FilterPanelTabIndex { get; set; }

        public Dictionary<string, bool> ExportSelectedResultsColumns { get; set; }

        public string CrawlingURL { get; set; }

        public Version LastShownVersion { get; set; }

        public bool ProxyIsValid { get; set; }

        public string CustomUrlListFirstDomain { get; set; }

        public int CustomUrlListCount { get; set; }

        public static LocalSettings Get => Settings.Value;

        public static void Save()
        {
            // Save reads through Get, so calling it before any other access loads the settings
            // first and then writes them back.
            GetService().Save(LocalSettings.Get);
        }

        private static ISettingsStorage GetService()
        {
            var result = ServiceLocator.Resolve<ISettingsStorage>();
            result.Initialize("LocalSettings", true);
            return result;
        }
    }
}
