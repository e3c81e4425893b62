using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace Ixbenix.Helper
{
    /// <summary>
    /// The encoding of the licence messages: AES with a key made from the LicenseKey setting, a
    /// random IV in front of the data, as Base64 text. Without a LicenseKey nothing is encoded or
    /// decoded: both throw.
    /// </summary>
    public static class StringCipher
    {
        public static string Encrypt(string plainText)
        {
            using var aes = CreateAes();
            aes.GenerateIV();
            using var encryptor = aes.CreateEncryptor();
            var data = Encoding.UTF8.GetBytes(plainText);
            var cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
            var result = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(result, 0);
            cipher.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }

        public static string Decrypt(string cipherText)
        {
            using var aes = CreateAes();
            var data = Convert.FromBase64String(cipherText);
            var iv = new byte[aes.BlockSize / 8];
            Array.Copy(data, iv, iv.Length);
            aes.IV = iv;
            using var decryptor = aes.CreateDecryptor();
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
        }

        private static Aes CreateAes()
        {
            var key = ConfigurationManager.AppSettings["LicenseKey"];
            if (string.IsNullOrEmpty(key))
                throw new InvalidOperationException("No licence key is configured.");
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            return aes;
        }
    }
}
