/*
 * Encrypts and decrypts strings for the license cache with AES. Both methods build the same
 * 256-bit key by hashing a constant with SHA-256 and use a 16-byte all-zero IV. Because of that,
 * Decrypt reverses Encrypt's output only while both keep those settings in step. Ciphertext is
 * carried as Base64 text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SMSLiteLauncher
{
    public static class CryptoHelper
    {
        private const string SecretKey =
            "YOUR_SECRET_KEY";

        public static string Encrypt(string plainText)
        {
            // SHA-256 yields 32 bytes, so AES runs with a 256-bit key.
            byte[] key =
                SHA256.Create().ComputeHash(
                    Encoding.UTF8.GetBytes(SecretKey));

            using var aes = Aes.Create();
            aes.Key = key;
            aes.IV = new byte[16];

            using var ms = new MemoryStream();
            using var cs = new CryptoStream(
                ms, aes.CreateEncryptor(),
                CryptoStreamMode.Write);

            using var sw = new StreamWriter(cs);
            sw.Write(plainText);
            // Closing the writer flushes it and closes the CryptoStream, which writes the final
            // padded block; ToArray still works on the closed MemoryStream, but reading it before
            // this would lose the tail.
            sw.Close();

            return Convert.ToBase64String(ms.ToArray());
        }

        public static string Decrypt(string cipherText)
        {
            byte[] key =
                SHA256.Create().ComputeHash(
                    Encoding.UTF8.GetBytes(SecretKey));

            using var aes = Aes.Create();
            aes.Key = key;
            aes.IV = new byte[16];

            // Text that is not valid Base64 throws here; a different key or damaged bytes usually
            // throw a CryptographicException while reading. LicenseManager.Load turns both into
            // null.
            var buffer =
                Convert.FromBase64String(cipherText);

            using var ms = new MemoryStream(buffer);
            using var cs = new CryptoStream(
                ms, aes.CreateDecryptor(),
                CryptoStreamMode.Read);

            using var sr = new StreamReader(cs);

            // StreamWriter wrote UTF-8 by default, and StreamReader decodes UTF-8 by default, so
            // the text comes back unchanged.
            return sr.ReadToEnd();
        }
    }
}
