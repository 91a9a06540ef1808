using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Selratia.Framework.EncryptionDecryption
{
    /// <summary>
    /// Encrypts text with AES (Rijndael, 128-bit blocks) under a key derived from a pass phrase, and
    /// gives it back as Base64; Decrypt reverses it. The init vector's bytes are both the IV and the
    /// salt of the key derivation.
    /// </summary>
    public class RijndaelEnhanced
    {
        private const int KeySizeBytes = 32;
        private const int BlockSizeBytes = 16;
        private const int KeyDerivationIterations = 1000;

        private readonly byte[] key;
        private readonly byte[] iv;

        public RijndaelEnhanced(string passPhrase, string initVector)
        {
            var initVectorBytes = Encoding.UTF8.GetBytes(initVector ?? string.Empty);
            iv = new byte[BlockSizeBytes];
            Array.Copy(initVectorBytes, iv, Math.Min(initVectorBytes.Length, BlockSizeBytes));

            var salt = initVectorBytes.Length >= 8 ? initVectorBytes : iv;
            using var derive = new Rfc2898DeriveBytes(passPhrase ?? string.Empty, salt, KeyDerivationIterations);
            key = derive.GetBytes(KeySizeBytes);
        }

        public string Encrypt(string plainText)
        {
            var plainBytes = Encoding.UTF8.GetBytes(plainText);
            using var aes = CreateAes();
            using var encryptor = aes.CreateEncryptor();
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length));
        }

        public string Decrypt(string cipherText)
        {
            var cipherBytes = Convert.FromBase64String(cipherText);
            using var aes = CreateAes();
            using var decryptor = aes.CreateDecryptor();
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
        }

        private Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }
    }
}
