/*
 * Serializes values to and from byte arrays or files, with a settable GZip level. File
 * deserialization needs a T that has a parameterless constructor.
 */
namespace Scanning
{
    interface ISerializer
    {
        byte[] Serialize<T>(T value);

        T Deserialize<T>(byte[] bytes);

        void SetGZipLevel(int level);

        void SerializeToFile<T>(string path, T value);

        T DeserializeFile<T>(string path) where T : new();
    }
}
