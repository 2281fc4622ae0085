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
        public static string Encrypt(string text, string key, Action<bool> onResult)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);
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

        public static string Decrypt(string text, string key, Action<bool> onResult)
        {
            try
            {
                byte[] all = Convert.FromBase64String(text);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                    byte[] iv = new byte[16];
                    Array.Copy(all, iv, 16);
                    byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv);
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
