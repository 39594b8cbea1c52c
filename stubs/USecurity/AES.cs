// A replacement of the outside AES helper that PlayerPrefsManager calls: real AES from
// System.Security.Cryptography, a key derived from the password, a random IV kept in front of the text,
// Base64 out.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Assets.USecurity
{
    public static class AES
    {
        public static string Encrypt(string plainText, string password)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key(password);
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                byte[] all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }

        /// <summary>An empty text decrypts to "".</summary>
        public static string Decrypt(string cipherText, string password)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return "";
            }
            byte[] all = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key(password);
                return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
            }
        }

        static byte[] Key(string password)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes("crab salt"), 1000, HashAlgorithmName.SHA256, 32);
        }
    }
}
