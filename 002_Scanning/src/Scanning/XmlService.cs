using System.IO;
using System.Xml.Serialization;

namespace Scanning
{
    internal static class XmlService
    {
        /// <summary>
        /// Reads the bytes an XML document holds as Base64 (the serialized form of a byte array).
        /// </summary>
        public static byte[] Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
                return (byte[])new XmlSerializer(typeof(byte[])).Deserialize(reader);
        }
    }
}
