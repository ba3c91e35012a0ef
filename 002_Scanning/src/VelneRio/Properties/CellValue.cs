using System.Resources;

namespace VelneRio.Properties
{
    /// <summary>
    /// Cell texts of the detail tables, each read by its own name.
    /// </summary>
    internal static class CellValue
    {
        private static ResourceManager _resourceManager;

        private static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new ResourceManager(typeof(CellValue).FullName, typeof(CellValue).Assembly));

        public static string UrlsColumnsVisibility => ResourceManager.GetString(nameof(UrlsColumnsVisibility));
    }
}
