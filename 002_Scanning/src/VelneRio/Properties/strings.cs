/*
 * Each unit text comes from a property that looks up the resource with the property's own name, in
 * the resources named after this class. Renaming a property therefore changes the key that is
 * read.
 */
using System.Resources;

namespace VelneRio.Properties
{
    /// <summary>
    /// The unit texts of the results table's number columns, each read by its own name.
    /// </summary>
    internal static class strings
    {
        private static ResourceManager _resourceManager;

        private static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new ResourceManager(typeof(strings).FullName, typeof(strings).Assembly));

        /// <summary>
        /// GetString returns null when no resource has that name.
        /// </summary>
        public static string bytes => ResourceManager.GetString(nameof(bytes));
        public static string ms => ResourceManager.GetString(nameof(ms));
        public static string pagerank => ResourceManager.GetString(nameof(pagerank));
        public static string percent => ResourceManager.GetString(nameof(percent));
        public static string pieces => ResourceManager.GetString(nameof(pieces));
        public static string ratio => ResourceManager.GetString(nameof(ratio));
    }
}
