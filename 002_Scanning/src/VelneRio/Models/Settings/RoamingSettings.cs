/*
 * Holds the user's application settings as one lazily loaded instance that is read from and saved
 * to a JSON settings store. The constructor fills defaults from presets. On first access the
 * instance returned by the store is adopted, and its Scan is passed through SetScan so missing
 * parameters get filled. The read-only scan properties forward to whatever ScanSettings object
 * Scan refers to now, so SetScan and SetScanType are the paths that change it and notify
 * listeners. SaveScan keeps a newest-first list of at most 15 URLs and a per-URL scan snapshot in
 * step with that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using VelneRio.Models.Types;
using System;
using VelneRio.ViewModels.Windows;
using Scanning;

namespace VelneRio.Models.Settings
{
    sealed class RoamingSettings
    {
        /// <summary>
        /// The store is initialized and read only on the first access to Get. Re-applying the
        /// loaded Scan through SetScan fills in missing Parameters before any caller sees the
        /// instance.
        /// </summary>
        private static readonly Lazy<RoamingSettings> Settings = new Lazy<RoamingSettings>(() =>
        {
            var settings = GetService().Get<RoamingSettings>();
            settings.SetScan(settings.Scan);
            return settings;
        });

        #region Events

        /// <summary>
        /// Raised by SetScan and SetScanType, after Scan has been replaced or its type changed.
        /// </summary>
        public event Action ScanSettingsChanged;

        #endregion

        // main settings
        #region Main Settings

        public ScanSettings Scan { get; private set; }
        /// <summary>
        /// Newest first; SaveScan caps it at 15 entries.
        /// </summary>
        public List<string> LastURLs { get; private set; }
        /// <summary>
        /// SaveScan drops every entry whose URL is no longer in LastURLs, and DeleteLastUrl removes
        /// a URL from both collections together.
        /// </summary>
        public Dictionary<string, ScanSettings> UrlScanSettings { get; private set; }
        /// <summary>
        /// A value of true means dialogs of that type are skipped.
        /// </summary>
        public Dictionary<ConfirmDialogType, bool> SkipConfirmDialogs { get; private set; }
        public Dictionary<string, bool?> XMLSitemapSearchEngineEnabled { get; private set; }

        #endregion

        // other settings
        #region Other Settings

        public string Language { get; set; }
        public bool OpenSavedProjectFolder { get; set; }
        public bool OpenExportedFile { get; set; }
        public bool OpenSavedCustomListTextFile { get; set; }
        public bool LoadStartPageOnStartup { get; set; }
        public bool OpenXMLWindowWhenAddedAllURLs { get; set; }
        public string CustomHTTPRequestUserAgent { get; set; }
        public string CustomRobotsUserAgent { get; set; }
        public bool UseProxy { get; set; }
        public WebProxy WebProxy { get; set; }
        public int PageRankIterations { get; set; }
        public bool PageRankOnlyInternalLinks { get; set; }
        public bool PageRankOnlyForPagesOnTab { get; set; }
        public PageRankValueType PageRankValueType { get; set; }
        public List<string> PageRankIgnoreURLs { get; set; }

        #endregion

        // other scan setting properties
        #region Scan Settings

        [JsonIgnore]
        public ScanType ScanType => Scan.ScanType;

        /// <summary>
        /// This and the other pass-through properties are JsonIgnore, so only Scan itself is
        /// serialized. Each one reads the object Scan currently refers to.
        /// </summary>
        [JsonIgnore]
        public bool IncludeSubDomains => Scan.IncludeSubDomains;

        [JsonIgnore]
        public bool IncludeJavaScript => Scan.IncludeJavaScript;

        [JsonIgnore]
        public bool IncludeCSS => Scan.IncludeCSS;

        [JsonIgnore]
        public bool IncludeImages => Scan.IncludeImages;

        [JsonIgnore]
        public bool IncludeLinksExceptCssAndCanonical => Scan.IncludeLinksExceptCssAndCanonical;

        [JsonIgnore]
        public bool IncludeAnchor => Scan.IncludeAnchor;

        [JsonIgnore]
        public bool IncludeRobotsTxt => Scan.IncludeRobotsTxt;

        [JsonIgnore]
        public bool IncludeMetaNameRobots => Scan.IncludeMetaNameRobots;

        [JsonIgnore]
        public bool IncludeRelCanonical => Scan.IncludeRelCanonical;

        [JsonIgnore]
        public bool IncludeRelNofollow => Scan.IncludeRelNofollow;

        [JsonIgnore]
        public bool EnableCookies => Scan.EnableCookies;

        [JsonIgnore]
        public string HttpRequestUserAgent => Scan.HttpRequestUserAgent;

        [JsonIgnore]
        public string RobotsUserAgent => Scan.RobotsUserAgent;

        [JsonIgnore]
        public int ThreadCount => Scan.ThreadCount;

        [JsonIgnore]
        public int DelayBetweenRequests => Scan.DelayBetweenRequests;

        [JsonIgnore]
        public bool UseTooManyRequestStop => Scan.UseTooManyRequestStop;

        [JsonIgnore]
        public int ResultCount => Scan.ResultCount;

        [JsonIgnore]
        public int ScanDeep => Scan.ScanDeep;

        [JsonIgnore]
        public int RequestTimeout => Scan.RequestTimeout;

        [JsonIgnore]
        public int RedirectsLimit => Scan.RedirectsLimit;

        [JsonIgnore]
        public bool UseRules => Scan.UseRules;

        [JsonIgnore]
        public bool RulesScanFiltered => Scan.RulesScanFiltered;

        #endregion

        /// <summary>
        /// The first read of Get triggers loading from the store.
        /// </summary>
        public static RoamingSettings Get => Settings.Value;

        public RoamingSettings()
        {
            // Preset members are resolved at run time through dynamic, so a missing or renamed
            // member fails when the constructor runs, not at compile time.
            dynamic mainPresets = Presets.Main.Settings;

            // main settings
            Scan = new ScanSettings();
            LastURLs = new List<string>();
            UrlScanSettings = new Dictionary<string, ScanSettings>();
            // The presets express "confirm", while the dictionary stores "skip", so each value is
            // negated: a preset of true yields false, and the dialog is shown.
            SkipConfirmDialogs = new Dictionary<ConfirmDialogType, bool>
            {
                { ConfirmDialogType.Results, !mainPresets.ConfirmClearResult },
                { ConfirmDialogType.StopCrawling, !mainPresets.ConfirmStopCrawling },
                { ConfirmDialogType.Exit, !mainPresets.ConfirmCloseApp }
            };
            XMLSitemapSearchEngineEnabled = new Dictionary<string, bool?>();

            // other settings
            Language = mainPresets.Language;
            OpenSavedProjectFolder = mainPresets.OpenSavedProjectFolder;
            OpenExportedFile = mainPresets.OpenExportedFile;
            OpenSavedCustomListTextFile = mainPresets.OpenSavedCustomListTextFile;
            OpenXMLWindowWhenAddedAllURLs = mainPresets.OpenXMLWindowWhenAddedAllURLs;

            dynamic userAgentPresets = Presets.Scan.UserAgents;
            CustomHTTPRequestUserAgent = userAgentPresets.HttpRequestUserAgent;
            CustomRobotsUserAgent = userAgentPresets.RobotsUserAgent;

            dynamic proxyPresets = Presets.Scan.Proxy;
            UseProxy = proxyPresets.UseProxy;
            // WebProxy is called as a method on the proxy presets to produce the proxy value.
            WebProxy = proxyPresets.WebProxy();

            dynamic pageRankPresets = Presets.PageRank;
            PageRankIterations = pageRankPresets.PageRankIterations;
            PageRankOnlyInternalLinks = pageRankPresets.PageRankOnlyInternalLinks;
            PageRankOnlyForPagesOnTab = pageRankPresets.PageRankOnlyForPagesOnTab;
            PageRankValueType = pageRankPresets.PageRankValueType;
            PageRankIgnoreURLs = new List<string>();
        }

        public void SaveScan(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                // Entries are matched by comparing their '/'-separated segments in order, which
                // finds entries equal to url. The matches are copied with ToList, so LastURLs is
                // not modified while it is being enumerated.
                var clearUrls = LastURLs.Where(w => w.Split('/').SequenceEqual(url.Split('/'))).ToList();

                foreach (var clearUrl in clearUrls)
                {
                    LastURLs.Remove(clearUrl);
                }

                // Example: with [a, b] and url b, b is removed and then inserted at the front,
                // giving [b, a], so each URL appears once.
                LastURLs.Insert(0, url);

                // Keeps the 15 newest URLs. Older ones drop off, and the loop below discards their
                // snapshots.
                LastURLs = LastURLs.Take(15).ToList();
                
                // The matches are copied before removal so the dictionary is not changed during
                // enumeration.
                foreach (var setting in UrlScanSettings.Where(w => !LastURLs.Contains(w.Key)).ToList())
                {
                    UrlScanSettings.Remove(setting.Key);
                }

                // Either branch leaves url mapped to Scan.Clone() and overwrites any earlier
                // snapshot for that URL.
                if (UrlScanSettings.ContainsKey(url))
                {
                    UrlScanSettings[url] = Scan.Clone();
                }
                else
                {
                    UrlScanSettings.Add(url, Scan.Clone());
                }
            }
        }

        public ScanSettings GetScanForUrl(string url)
        {
            // Returns null when no snapshot was saved for url. A null url throws from TryGetValue.
            return UrlScanSettings.TryGetValue(url, out var settings) ? settings : null;
        }

        public void SetScan(ScanSettings scanSettings)
        {
            // Scan settings without parameters receive the preset set. The cast fails at run time
            // if the preset returns some other type.
            if (scanSettings.Parameters == null)
            {
                scanSettings.Parameters = (HashSet<ParameterType>)Presets.Scan.Parameters();
            }

            Scan = scanSettings;
            // Scan is assigned first, so handlers read the new settings.
            ScanSettingsChanged?.Invoke();
        }

        public void SetScanType(ScanType scanType)
        {
            // Changes the current object in place, so any other reference to the same ScanSettings
            // sees the new type.
            Scan.ScanType = scanType;
            ScanSettingsChanged?.Invoke();
        }

        public static void Save()
        {
            // Saves the singleton, which forces a load first if Get was never read.
            GetService().Save(Get);
        }

        private static ISettingsStorage GetService()
        {
            var service = ServiceLocator.Resolve<ISettingsStorage>();
            // Each call resolves the service and initializes it with the same file name, so the
            // first load and every save use AppSettings.json.
            service.Initialize("AppSettings.json", false);
            return service;
        }
        
        public bool DontShowConfirmDialog(ConfirmDialogType type)
        {
            // Types absent from the dictionary count as "show the dialog".
            var dontShowDialog = SkipConfirmDialogs.TryGetValue(type, out bool value) && value;

            return dontShowDialog;
        }

        /// <summary>
        /// The stored value is what DontShowConfirmDialog reads back; dontShow set to true hides
        /// future dialogs of that type.
        /// </summary>
        public void SetConfirmDialogVisibility(ConfirmDialogType type, bool dontShow)
        {
            if (SkipConfirmDialogs.ContainsKey(type))
            {
                SkipConfirmDialogs[type] = dontShow;
            }
            else
            {
                SkipConfirmDialogs.Add(type, dontShow);
            }
        }

        public void DeleteLastUrl(string url)
        {
            // A url that is not present leaves both collections unchanged.
            LastURLs.Remove(url);
            UrlScanSettings.Remove(url);
        }
    }
}
