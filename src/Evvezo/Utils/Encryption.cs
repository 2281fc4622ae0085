/*
 * Encrypt and Decrypt are inverses. The text key is hashed with SHA-256 into a 32-byte AES key.
 * Encrypt keeps the random IV that Aes.Create makes and writes it in front of the cipher text.
 * Decrypt reads the first 16 bytes back as that IV. onResult reports the outcome: Encrypt reports
 * only true, and Decrypt turns any exception into false and a null result.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Evvezo.Utils
{
    /// <summary>
    /// The cached config files' format: AES with a key derived from the given key, a random IV
    /// before the cipher text, all as Base64.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Example: 5 UTF-8 bytes pad to one 16-byte block, which gives 16 IV bytes plus 16 cipher
        /// bytes, 32 bytes in all, or 44 Base64 characters.
        /// </summary>
        public static string Encrypt(string text, string key, Action<bool> onResult)
        {
            using (Aes aes = Aes.Create())
            {
                // Setting the key leaves the IV generated by Aes.Create in place, so each call
                // yields different output for the same text.
                aes.Key = HashKey(key);
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
                byte[] all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                if (onResult != null)
                {
                    onResult(true);
                }
                return Convert.ToBase64String(all);
            }
        }

        /// <summary>
        /// Any key string hashes to exactly 32 bytes, which selects AES-256.
        /// </summary>
        static byte[] HashKey(string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
        }

        public static string Decrypt(string text, string key, Action<bool> onResult)
        {
            try
            {
                byte[] all = Convert.FromBase64String(text);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = HashKey(key);
                    // 16 bytes is the AES block size, and it matches the IV length that Encrypt
                    // writes.
                    byte[] iv = new byte[16];
                    // Input shorter than 16 bytes throws here; the catch below turns that into
                    // false and null.
                    Array.Copy(all, iv, 16);
                    aes.IV = iv;
                    byte[] plain;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        // Only the bytes after the IV are decrypted. Invalid Base64 or a padding
                        // failure throws and ends in the catch.
                        plain = decryptor.TransformFinalBlock(all, 16, all.Length - 16);
                    }
                    if (onResult != null)
                    {
                        onResult(true);
                    }
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (Exception)
            {
                if (onResult != null)
                {
                    onResult(false);
                }
                return null;
            }
        }
    }
}
