using System.Security.Cryptography;
using System.Text;

namespace Scanning
{
    internal static class EncryptionService
    {
        /// <summary>
        /// The password binds a licence to one machine and one application.
        /// </summary>
        public static string Password(string hardwareHash, string applicationId)
        {
            return hardwareHash + applicationId;
        }

        /// <summary>
        /// AES with a key and IV derived from the password, the given key bytes salting the
        /// derivation; throws CryptographicException when the password or key does not fit.
        /// </summary>
        public static string Decrypt(byte[] data, string password, byte[] key)
        {
            using (var derived = new Rfc2898DeriveBytes(password, key))
            using (var aes = Aes.Create())
            {
                aes.Key = derived.GetBytes(32);
                aes.IV = derived.GetBytes(16);
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
