/*
 * Persists a single object as a gzip-compressed JSON file and reads it back. Initialize resolves
 * the file path once through the path provider, so it must run before Save or Get, since FilePath
 * is null until then. Both calls hold the same lock, so reads and writes through one instance
 * never overlap.
 */
using Newtonsoft.Json;

namespace Scanning
{
    internal sealed class JsonFileStore : JsonFileStoreBase, ISettingsStorage
    {
        #region Fields
        private readonly IPathProvider _pathService;
        /// <summary>
        /// Shared by Save and Get so a read cannot see a half-written file from this instance.
        /// </summary>
        private readonly object _lock = new object();
        #endregion

        #region Constructors
        public JsonFileStore(IPathProvider pathService)
        {
            _pathService = pathService;
        }
        #endregion

        #region Properties

        public string FilePath { get; private set; }

        #endregion

        #region Methods

        public void Initialize(string fileName, bool isLocalData)
        {
            FilePath = _pathService.GetPath(fileName, isLocalData);
        }

        public void Save(object obj)
        {
            lock (_lock)
            {
                Write(FilePath, obj);
            }
        }

        /// <summary>
        /// Returns a new T when the file is missing, unreadable or holds null, never throwing.
        /// </summary>
        public T Get<T>() where T : new()
        {
            lock (_lock)
            {
                return Read<T>(FilePath);
            }
        }

        /// <summary>
        /// The base converters are added first, then the two converters for this store's own types.
        /// </summary>
        protected override void AddConverters(JsonConverterCollection converters)
        {
            base.AddConverters(converters);

            converters.Add(new AppStateCorrectedJsonConverter());
            converters.Add(new WebProxyConverter());
        }

        #endregion
    }
}
