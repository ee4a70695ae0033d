using System;
using System.Security.Cryptography;
using System.Text;

namespace Crypto
{
    // Encodes the data-transfer password: AES-128-CBC (PKCS7) of its UTF-8 bytes, as base64. Key and IV
    // are the project's own; the stand-in server uses the same ones.
    public static class AES
    {
        public static readonly byte[] Key = Encoding.ASCII.GetBytes("NemoTransferKey1");
        public static readonly byte[] IV = Encoding.ASCII.GetBytes("NemoTransferIV01");

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
                using (ICryptoTransform enc = aes.CreateEncryptor())
                    return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
