using System;

namespace Scanning
{
    /// <summary>
    /// Carries bytes over the launcher's string fields as Base64.
    /// </summary>
    internal static class HashService
    {
        public static string ConvertByteArrayToString(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public static byte[] ConvertStringToByteArray(string text)
        {
            return Convert.FromBase64String(text);
        }
    }
}
