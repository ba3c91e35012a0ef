using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;

namespace Scanning
{
    /// <summary>
    /// Writes values as gzipped JSON, in memory and in files.
    /// </summary>
    internal sealed class JsonGZipSerializer : ISerializer
    {
        private CompressionLevel _level = CompressionLevel.Fastest;

        public byte[] Serialize<T>(T value)
        {
            using (var memory = new MemoryStream())
            {
                Write(memory, value);
                return memory.ToArray();
            }
        }

        public T Deserialize<T>(byte[] bytes)
        {
            using (var memory = new MemoryStream(bytes))
                return Read<T>(memory);
        }

        /// <summary>
        /// 0 stores without compression, 1 compresses fastest, higher levels compress most.
        /// </summary>
        public void SetGZipLevel(int level)
        {
            _level = level <= 0 ? CompressionLevel.NoCompression : level == 1 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
        }

        public void SerializeToFile<T>(string path, T value)
        {
            using (var file = File.Create(path))
                Write(file, value);
        }

        public T DeserializeFile<T>(string path) where T : new()
        {
            using (var file = File.OpenRead(path))
            {
                var value = Read<T>(file);
                return value == null ? new T() : value;
            }
        }

        private void Write<T>(Stream stream, T value)
        {
            using (var gzip = new GZipStream(stream, _level, true))
            using (var writer = new StreamWriter(gzip, new UTF8Encoding(false)))
                JsonSerializer.CreateDefault().Serialize(writer, value);
        }

        private static T Read<T>(Stream stream)
        {
            using (var gzip = new GZipStream(stream, CompressionMode.Decompress, true))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            using (var json = new JsonTextReader(reader))
                return JsonSerializer.CreateDefault().Deserialize<T>(json);
        }
    }
}
