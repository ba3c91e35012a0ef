using Newtonsoft.Json;

namespace VelneRio.Services.Scan
{
    internal static class ScanService
    {
        /// <summary>
        /// Saved lists and dictionaries replace the defaults a constructor sets, rather than being
        /// added to them.
        /// </summary>
        public static JsonSerializer CreateJsonSerializer()
        {
            return JsonSerializer.Create(new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
    }
}
