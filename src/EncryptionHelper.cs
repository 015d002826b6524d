using System;
using System.Security.Cryptography;
using System.Text;

namespace ElnoRel
{
    /// <summary>
    /// Encrypts the Auth of the requests the app posts to the station's media API.
    /// </summary>
    public static class EncryptionHelper
    {
        const string EncryptionKey = "YOUR_ENCRYPTION_KEY";

        /// <summary>
        /// AES-256-CBC under the SHA-256 of the key, with a new IV written before the cipher text, in Base64.
        /// </summary>
        public static string Encrypt(string clearText)
        {
            using (var aes = Aes.Create())
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(EncryptionKey));
                aes.GenerateIV();
                var clearBytes = Encoding.UTF8.GetBytes(clearText);
                using (var encryptor = aes.CreateEncryptor())
                {
                    var cipher = encryptor.TransformFinalBlock(clearBytes, 0, clearBytes.Length);
                    var result = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, aes.IV.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }
    }
}
