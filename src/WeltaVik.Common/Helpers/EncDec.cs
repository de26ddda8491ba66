/*
 * Hashes text to lowercase hex, and encrypts or decrypts strings with AES-CBC under the key and IV
 * that Constants derives. Encrypt and Decrypt read Constants.Key and Constants.IVKey on every
 * call, so SetSalt, SetIVKey and SetPBKDF2 must run for the current user first. Decrypt expects
 * the Base64 text that Encrypt returns.
 */
using System;
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;

namespace WeltaVik.Common.Helpers
{
    public static class EncDec
    {
        public static string ComputeSha256Hash(string rawData)
        {
            // A null input hashes like an empty string, and both give 64 lowercase hex characters.
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(rawData ?? string.Empty)));
        }

        /// <summary>
        /// AES with the key that Constants derives; the forms send empty fields, which stay "".
        /// </summary>
        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }

            using (var aes = Aes.Create())
            {
                aes.Key = Constants.Key;
                // With the IV fixed per user, the same text under the same key always gives the
                // same Base64 output.
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), Constants.IVKey));
            }
        }

        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }

            using (var aes = Aes.Create())
            {
                aes.Key = Constants.Key;
                // Text that is not Base64 makes FromBase64String throw a FormatException.
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), Constants.IVKey));
            }
        }

        /// <summary>
        /// A stable, URL-safe value of the text for a link, keyed by the number.
        /// </summary>
        public static string EncryptforLink(string text, long number)
        {
            using (var aes = Aes.Create())
            {
                // The key is the SHA-256 of the number's decimal text; for 42 that is the hash of
                // "42". Its first 16 bytes also serve as the IV.
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(number.ToString()));
                return Base64Url.EncodeToString(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.Key[..16]));
            }
        }
    }
}
