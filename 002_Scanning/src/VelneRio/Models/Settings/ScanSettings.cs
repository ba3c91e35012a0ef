/*
 * Holds the options for a new scan, starts them from preset defaults, and copies or fingerprints
 * them through JSON. The constructor fills each option from the Presets groups, except Parameters
 * and Hash, and sets RulesSaveModel to null. Clone and CalculateHash both serialize the whole
 * object with the same converter list, so the filter save model is written the same way in both.
 * Clone reads that text back into a new instance, and CalculateHash stores an MD5 of it in Hash.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VelneRio.Infrastructure;
using VelneRio.Infrastructure.Tools.Converters;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using Scanning;

namespace VelneRio.Models.Settings
{
    internal sealed class ScanSettings
    {
        #region New scan settings

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it, and Clone
        /// carries the null over.
        /// </summary>
        public HashSet<ParameterType> Parameters { get; set; }

        public ScanType ScanType { get; set; }

        public bool IncludeSubDomains { get; set; }

        public bool IncludeExternalLinks { get; set; }

        public bool IncludeJavaScript { get; set; }

        public bool IncludeCSS { get; set; }

        public bool IncludeImages { get; set; }

        public bool IncludeOther { get; set; }

        public bool IncludeLinksExceptCssAndCanonical { get; set; }

        public bool IncludeAnchor { get; set; }

        public bool IncludeRobotsTxt { get; set; }

        public bool IncludeXRobotsTag { get; set; }

        public bool IncludeMetaNameRobots { get; set; }

        public bool IncludeMetaRefresh { get; set; }

        public bool IncludeRelCanonical { get; set; }

        public bool IncludeRelNextPrev { get; set; }

        public bool IncludeRelNofollow { get; set; }

        public bool Analyze4xx { get; set; }

        public bool EnableCookies { get; set; }

        public string HttpRequestUserAgent { get; set; }

        public string RobotsUserAgent { get; set; }

        public int ThreadCount { get; set; }

        public int DelayBetweenRequests { get; set; }

        public bool UseTooManyRequestStop { get; set; }

        public bool UseTimeoutStop { get; set; }

        public int ResultCount { get; set; }

        public int ScanDeep { get; set; }

        public int RequestTimeout { get; set; }

        public int RedirectsLimit { get; set; }

        public int CanonicalsLimit { get; set; }

        public bool UseRules { get; set; }

        public bool RulesScanFiltered { get; set; }

        public FiltersSaveModel RulesSaveModel { get; set; }

        /// <summary>
        /// Holds the MD5 of this object's JSON as of the last CalculateHash call. Later property
        /// changes leave it stale until CalculateHash runs again.
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// The values are read from Presets at construction time, so each new instance reflects
        /// whatever the presets hold at that moment.
        /// </summary>
        public ScanSettings()
        {
            ScanType = Presets.Scan.Main.ScanType;
            IncludeSubDomains = Presets.Scan.Main.IncludeSubDomains;
            IncludeExternalLinks = Presets.Scan.Main.IncludeExternalLinks;
            IncludeJavaScript = Presets.Scan.Main.IncludeJavaScript;
            IncludeCSS = Presets.Scan.Main.IncludeCSS;
            IncludeImages = Presets.Scan.Main.IncludeImages;
            IncludeOther = Presets.Scan.Main.IncludeOther;
            IncludeLinksExceptCssAndCanonical = Presets.Scan.Main.IncludeLinksExceptCssAndCanonical;
            IncludeAnchor = Presets.Scan.Main.IncludeAnchor;
            IncludeRobotsTxt = Presets.Scan.Advanced.IncludeRobotsTxt;
            IncludeXRobotsTag = Presets.Scan.Advanced.IncludeXRobotsTag;
            IncludeMetaNameRobots = Presets.Scan.Advanced.IncludeMetaNameRobots;
            IncludeMetaRefresh = Presets.Scan.Advanced.IncludeMetaRefresh;
            IncludeRelCanonical = Presets.Scan.Advanced.IncludeRelCanonical;
            IncludeRelNextPrev = Presets.Scan.Advanced.IncludeRelNextPrev;
            IncludeRelNofollow = Presets.Scan.Advanced.IncludeRelNofollow;
            Analyze4xx = Presets.Scan.Advanced.Analyze4xx;
            EnableCookies = Presets.Scan.Advanced.EnableCookies;
            HttpRequestUserAgent = Presets.Scan.UserAgents.HttpRequestUserAgent;
            RobotsUserAgent = Presets.Scan.UserAgents.RobotsUserAgent;
            ThreadCount = Presets.Scan.Speed.ThreadCount;
            DelayBetweenRequests = Presets.Scan.Speed.DelayBetweenRequests;
            UseTooManyRequestStop = Presets.Scan.Speed.UseTooManyRequestStop;
            UseTimeoutStop = Presets.Scan.Speed.UseTimeoutStop;
            ResultCount = Presets.Scan.Constraints.ResultCount;
            ScanDeep = Presets.Scan.Constraints.ScanDeep;
            RequestTimeout = Presets.Scan.Constraints.RequestTimeout;
            RedirectsLimit = Presets.Scan.Constraints.RedirectsLimit;
            CanonicalsLimit = Presets.Scan.Constraints.CanonicalsLimit;
            UseRules = Presets.Scan.Rules.UseRules;
            RulesScanFiltered = Presets.Scan.Rules.ScanFiltered;
            RulesSaveModel = null;
        }

        public ScanSettings Clone()
        {
            var converters = GetConverters();
            // Deserializing first runs the parameterless constructor, which applies the presets,
            // and then overwrites every serialized public property. The copy is rebuilt from text,
            // so it shares no collection or save-model instance with the original.
            return JsonConvert.DeserializeObject<ScanSettings>(JsonConvert.SerializeObject(this, converters), converters);
        }

        public void CalculateHash()
        {
            // Clearing Hash first makes the serialized text always contain a null Hash. Otherwise
            // the previous hash would feed into the new one, and two objects with equal options
            // could hash differently.
            Hash = null;
            Hash = JsonHasher.ComputeMd5(JsonConvert.SerializeObject(this, GetConverters()));
        }

        /// <summary>
        /// A fresh converter list is built for each call. Serialization and deserialization must
        /// use the same list so the filter save model round-trips and hashes consistently.
        /// </summary>
        private JsonConverter[] GetConverters()
        {
            return new JsonConverter[] { new FiltersSaveModelConverter() };
        }

        #endregion
    }
}
