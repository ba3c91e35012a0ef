namespace VelneRio.Models.Settings
{
    /// <summary>
    /// Process-wide state shared by all parts of the app; nothing guards concurrent access.
    /// </summary>
    static class RuntimeSettings
    {
        /// <summary>
        /// Null until first set; readers must handle that.
        /// </summary>
        public static string PathToFile { get; set; }

        /// <summary>
        /// The search page the site: query is sent to.
        /// </summary>
        public static string SearchUrl { get; set; } = "https://www.google.de/search";
    }
}
