/*
 * Writes objects to gzip-compressed JSON files and reads them back. Each call builds a fresh
 * serializer from the scan service's settings and adds whatever converters a subclass supplies
 * through AddConverters. Read never throws: a failure of any kind, or a null result, yields a new
 * T instead.
 */
using System;
using System.IO;
using System.IO.Compression;

using Newtonsoft.Json;

namespace Scanning
{
    internal class JsonFileStoreBase
    {
        #region Methods

        #region Private

        private JsonSerializer CreateSerializer()
        {
            var serializer = VelneRio.Services.Scan.ScanService.CreateJsonSerializer();
            AddConverters(serializer.Converters);

            return serializer;
        }

        #endregion

        #region Protected

        protected void Write(string filePath, object obj)
        {
            // File.Create overwrites any existing file. The using blocks dispose inner to outer,
            // so the JSON writer flushes and the gzip stream writes its trailer before the file
            // closes.
            using (var fileStream = File.Create(filePath))
            using (var gzipStream = new GZipStream(fileStream, CompressionMode.Compress))
            using (var sw = new StreamWriter(gzipStream))
            using (var writer = new JsonTextWriter(sw))
            {
                var serializer = CreateSerializer();
                serializer.Serialize(writer, obj);
            }
        }

        protected T Read<T>(string filePath) where T : new()
        {
            try
            {
                using (var fileStream = File.OpenRead(filePath))
                using (var gzipStream = new GZipStream(fileStream, CompressionMode.Decompress))
                using (var sr = new StreamReader(gzipStream))
                using (var reader = new JsonTextReader(sr))
                {
                    var serializer = CreateSerializer();
                    var value = serializer.Deserialize<T>(reader);

                    // JSON that deserializes to null, such as a literal null, still yields a
                    // default instance.
                    return value != null ? value : new T();
                }
            }
            catch (Exception)
            {
                return new T();
            }
        }

        /// <summary>
        /// Called once for every serializer created; subclasses override it to add converters.
        /// </summary>
        protected virtual void AddConverters(JsonConverterCollection converters)
        {
        }

        #endregion

        #endregion
    }
}
