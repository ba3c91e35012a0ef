/*
 * Read-only bundles of named values, each set entirely by its constructor, with one type parameter
 * per member so a slot can hold any value type. The groups cover application behaviour, the crawl
 * settings tabs, scan limits, rule filtering, proxy use and PageRank choices.
 */
namespace Scanning
{
    /// <summary>
    /// Immutable preset groups built once by <see cref="Presets"/> and read through dynamic, so
    /// the property names are the names the settings classes read.
    /// </summary>
    internal sealed class ValueHolder<T1>
    {
        /// <summary>
        /// The single wrapped value, fixed when the holder is built.
        /// </summary>
        public T1 Settings { get; }

        public ValueHolder(T1 settings)
        {
            Settings = settings;
        }
    }

    /// <summary>
    /// Application-wide behaviour: the interface language, which saved or exported files to open
    /// afterwards, which actions ask for confirmation, and whether the XML window opens once all
    /// addresses are added.
    /// </summary>
    internal sealed class ApplicationOptions<T1, T2, T3, T4, T5, T6, T7, T8>
    {
        public T1 Language { get; }
        public T2 OpenSavedProjectFolder { get; }
        public T3 OpenExportedFile { get; }
        public T4 OpenSavedCustomListTextFile { get; }
        public T5 ConfirmCloseApp { get; }
        public T6 ConfirmClearResult { get; }
        public T7 ConfirmStopCrawling { get; }
        public T8 OpenXMLWindowWhenAddedAllURLs { get; }

        /// <summary>
        /// Arguments bind by position in the same order as the properties. Swapping two arguments
        /// of the same type still compiles but stores each value under the other's name.
        /// </summary>
        public ApplicationOptions(T1 language, T2 openSavedProjectFolder, T3 openExportedFile, T4 openSavedCustomListTextFile, T5 confirmCloseApp, T6 confirmClearResult, T7 confirmStopCrawling, T8 openXMLWindowWhenAddedAllURLs)
        {
            Language = language;
            OpenSavedProjectFolder = openSavedProjectFolder;
            OpenExportedFile = openExportedFile;
            OpenSavedCustomListTextFile = openSavedCustomListTextFile;
            ConfirmCloseApp = confirmCloseApp;
            ConfirmClearResult = confirmClearResult;
            ConfirmStopCrawling = confirmStopCrawling;
            OpenXMLWindowWhenAddedAllURLs = openXMLWindowWhenAddedAllURLs;
        }
    }

    /// <summary>
    /// One member per scan settings tab, in the order of ScanSettingType.
    /// </summary>
    internal sealed class CrawlSettings<T1, T2, T3, T4, T5, T6, T7, T8>
    {
        public T1 Parameters { get; }
        public T2 Main { get; }
        public T3 Advanced { get; }
        public T4 UserAgents { get; }
        public T5 Speed { get; }
        public T6 Constraints { get; }
        public T7 Rules { get; }
        public T8 Proxy { get; }

        /// <summary>
        /// The argument order is the tab order, from Parameters to Proxy, so values must be passed
        /// in that sequence.
        /// </summary>
        public CrawlSettings(T1 parameters, T2 main, T3 advanced, T4 userAgents, T5 speed, T6 constraints, T7 rules, T8 proxy)
        {
            Parameters = parameters;
            Main = main;
            Advanced = advanced;
            UserAgents = userAgents;
            Speed = speed;
            Constraints = constraints;
            Rules = rules;
            Proxy = proxy;
        }
    }

    /// <summary>
    /// Scan limits: how many results to collect, how deep to crawl, how long a request may take,
    /// and how many redirects and canonicals to follow.
    /// </summary>
    internal sealed class LimitOptions<T1, T2, T3, T4, T5>
    {
        public T1 ResultCount { get; }
        public T2 ScanDeep { get; }
        public T3 RequestTimeout { get; }
        public T4 RedirectsLimit { get; }
        public T5 CanonicalsLimit { get; }

        /// <summary>
        /// Like the other constructors, this one is positional; result count comes first and the
        /// canonicals limit last.
        /// </summary>
        public LimitOptions(T1 resultCount, T2 scanDeep, T3 requestTimeout, T4 redirectsLimit, T5 canonicalsLimit)
        {
            ResultCount = resultCount;
            ScanDeep = scanDeep;
            RequestTimeout = requestTimeout;
            RedirectsLimit = redirectsLimit;
            CanonicalsLimit = canonicalsLimit;
        }
    }

    /// <summary>
    /// Whether rules apply, whether filtered addresses are still scanned, and how rules combine.
    /// </summary>
    internal sealed class FilterOptions<T1, T2, T3>
    {
        public T1 UseRules { get; }
        public T2 ScanFiltered { get; }
        public T3 FilterLogic { get; }

        public FilterOptions(T1 useRules, T2 scanFiltered, T3 filterLogic)
        {
            UseRules = useRules;
            ScanFiltered = scanFiltered;
            FilterLogic = filterLogic;
        }
    }

    /// <summary>
    /// Unlike the other groups, the port comes before the on or off switch here.
    /// </summary>
    internal sealed class ProxyOptions<T1, T2, T3>
    {
        public T1 Port { get; }
        public T2 UseProxy { get; }
        public T3 WebProxy { get; }

        public ProxyOptions(T1 port, T2 useProxy, T3 webProxy)
        {
            Port = port;
            UseProxy = useProxy;
            WebProxy = webProxy;
        }
    }

    /// <summary>
    /// PageRank choices: the iteration count, whether only internal links count, whether only pages
    /// on the current tab take part, and how the value is expressed.
    /// </summary>
    internal sealed class PageRankOptions<T1, T2, T3, T4>
    {
        public T1 PageRankIterations { get; }
        public T2 PageRankOnlyInternalLinks { get; }
        public T3 PageRankOnlyForPagesOnTab { get; }
        public T4 PageRankValueType { get; }

        public PageRankOptions(T1 pageRankIterations, T2 pageRankOnlyInternalLinks, T3 pageRankOnlyForPagesOnTab, T4 pageRankValueType)
        {
            PageRankIterations = pageRankIterations;
            PageRankOnlyInternalLinks = pageRankOnlyInternalLinks;
            PageRankOnlyForPagesOnTab = pageRankOnlyForPagesOnTab;
            PageRankValueType = pageRankValueType;
        }
    }
}
