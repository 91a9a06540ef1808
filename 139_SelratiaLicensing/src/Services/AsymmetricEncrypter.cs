/*
 * Wraps RSACryptoServiceProvider for the licensing code. It encrypts text or a stream block by
 * block with a public XML key, decrypts the Base64 result with the matching private key, and signs
 * or verifies data with SHA-1. Every public method builds a fresh provider from the XML key it is
 * given, so no key state is shared between calls. Encrypted output and signatures are Base64
 * broken into 64-character lines with a trailing newline. The decode side relies on
 * Convert.FromBase64String skipping those line breaks.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Selratia.Framework.Architecture;

namespace Selratia.Licensing.Services
{
    public class AsymmetricEncrypter
    {
        /// <summary>
        /// Encrypts a string in an asymmetric way using a provided public key
        /// </summary>
        /// <param name="xmlKey">The public key to encrypt the string with</param>
        /// <param name="unEncrypted">The string to encrypt</param>
        /// <returns>Base64 representation of the encrypted string</returns>
        public string EncryptAsymmetric(string xmlKey, string unEncrypted)
        {
            // The text is copied into a memory stream as UTF-8 so the stream overload can split it
            // into blocks. The stream is left positioned at its end, which works because that
            // overload seeks back to the start before reading.
            var byteArray = new MemoryStream();
            var unEncryptedBytes = Encoding.UTF8.GetBytes(unEncrypted);
            byteArray.Write(unEncryptedBytes, 0, unEncryptedBytes.Length);

            return EncryptAsymmetric(xmlKey, byteArray);
        }

        /// <summary>
        /// Encrypts a byte array in an asymmetric way using a provided public key
        /// </summary>
        /// <param name="xmlKey">The public key to encrypt the string with</param>
        /// <param name="unEncrypted">The byte array to encrypt</param>
        /// <returns>Base64 representation of the encrypted string</returns>
        public string EncryptAsymmetric(string xmlKey, Stream unEncrypted)
        {
            // Create a CSP handle which is able to encode
            // with a public key.
            var rsaCsp = new RSACryptoServiceProvider();
            // Encrypt only needs the public part of the key, so a public-only XML key is enough
            // here.
            rsaCsp.FromXmlString(xmlKey);

            // The byte array to catch one block of data
            // 117 or 53 bytes are specialized for encoding with an 1024 bit (128 byte) key
            // 245 or 117 bytes are specialized for encoding with an 2048 bit (256 byte) key
            // we extract 11 bytes wo avoid problems
            var textSplitLength = rsaCsp.KeySize / 8 - 11;
            // The false passed to Encrypt selects PKCS#1 v1.5 padding, which takes 11 bytes per
            // block. A 2048-bit key therefore gives 256 - 11 = 245 plaintext bytes per block, and
            // each block encrypts to a full 256 bytes, the size DecryptAsymmetric reads back.
            var rowBytes = new byte[textSplitLength];

            // Used to count bytes
            var x = 0;

            // total length of the data
            var dataLength = unEncrypted.Length;

            // Create a new Stream to save the encrypted data
            var outStream = new MemoryStream();
            outStream.SetLength(0);

            // Reset the input
            // Read one block from the data and encrypt it
            unEncrypted.Seek(0, SeekOrigin.Begin);
            // Example with a 2048-bit key and 300 input bytes: the first Read returns 245 bytes
            // and the second returns 55, so two 256-byte ciphertext blocks give 512 output bytes.
            // An empty stream produces no blocks, and the result is just a newline.
            while (x < dataLength)
            {
                var count = unEncrypted.Read(rowBytes, 0, textSplitLength);

                byte[] encryptedDataRow;
                // A short final block is copied into an array of exactly count bytes, because
                // Encrypt encrypts the whole array it is given. Without the copy, leftover bytes
                // from the previous block would be encrypted too.
                if (count < textSplitLength)
                {
                    var rawCopy = new byte[count];
                    for (var i = 0; i < count; i++)
                    {
                        rawCopy[i] = rowBytes[i];
                    }

                    encryptedDataRow = rsaCsp.Encrypt(rawCopy, false);
                }
                else
                {
                    encryptedDataRow = rsaCsp.Encrypt(rowBytes, false);
                }

                outStream.Write(encryptedDataRow, 0, encryptedDataRow.Length);

                x += count;
            }

            // The ciphertext blocks are concatenated before Base64 encoding. Decryption separates
            // them again by the fixed key-size length.
            var sRet = Convert.ToBase64String(outStream.ToArray());

            // windows platforms do not like long lines, so put in linebreaks every 64 characters
            var sNewLine = Environment.NewLine;
            var i64CharCount = 64;
            // Each Insert shifts the rest of the string right, so the next position also skips the
            // newline just added: with \r\n the breaks land at 64, 130, 196 and so on. For the
            // 512-byte example, the 684 Base64 characters become ten full lines plus one of 44.
            while (i64CharCount < sRet.Length)
            {
                sRet = sRet.Insert(i64CharCount, sNewLine);
                // we jump the sNewLine Lenght as well
                // ReSharper disable once ArrangeRedundantParentheses
                i64CharCount += 64 + (sNewLine.Length);
            }

            // make sure the string ends with a newline
            sRet = sRet.Insert(sRet.Length, sNewLine);

            // Close the streams
            outStream.Close();
            // The caller's input stream is closed here, so it cannot be read again after this
            // call.
            unEncrypted.Close();

            return sRet;
        }

        /// <summary>
        /// Decrypts a string in an asymmetric way using a private key
        /// </summary>
        /// <param name="xmlKey">The private key to decrypt the stream with</param>
        /// <param name="encryptedBase64">string to decrypt</param>
        /// <returns>Decrypted string</returns>
        public string DecryptAsymmetric(string xmlKey, string encryptedBase64)
        {
            // FromBase64String ignores whitespace, so the line breaks added by EncryptAsymmetric
            // need not be stripped first.
            var inputByteArray = Convert.FromBase64String(encryptedBase64);

            var rsaCsp = new RSACryptoServiceProvider();
            rsaCsp.FromXmlString(xmlKey);

            // The byte array to catch one block of data
            // 117 or 53 bytes are specialized for encoding with an 1024 bit (128 byte) key
            // 245 or 117 bytes are specialized for encoding with an 2048 bit (256 byte) key
            var textSplitLength = rsaCsp.KeySize / 8;
            // There is no 11-byte allowance here: each ciphertext block is exactly KeySize/8
            // bytes, e.g. 256 for a 2048-bit key. Output of EncryptAsymmetric made with the
            // matching key therefore splits into whole blocks.
            var rowBytes = new byte[textSplitLength];

            // Used to count bytes
            var x = 0;

            // Create a Stream to get the data to decrypt
            var cryptoMemoryStream = new MemoryStream();
            cryptoMemoryStream.Write(inputByteArray, 0, inputByteArray.Length);
            cryptoMemoryStream.Seek(0, SeekOrigin.Begin);
            var dataLength = cryptoMemoryStream.Length;

            var outputMemoryStream = new MemoryStream();
            outputMemoryStream.SetLength(0);

            // Each block gets one Decrypt, and the plaintext pieces are appended in order. They
            // are decoded as UTF-8 only at the end, so a multi-byte character split across two
            // blocks is put back together correctly.
            while (x < dataLength)
            {
                var count = cryptoMemoryStream.Read(rowBytes, 0, textSplitLength);
                var decryptedTextRow = rsaCsp.Decrypt(rowBytes, false);
                outputMemoryStream.Write(decryptedTextRow, 0, decryptedTextRow.Length);
                x += count;
            }

            var myDataBytes = outputMemoryStream.ToArray();
            var s = Encoding.UTF8.GetString(myDataBytes);
            return s;
        }

        /// <summary>
        /// This gets a signature out of a private key, a base64 encoded
        /// blob (e.g. data serialized into an xml string) and an asymmetric
        /// encryption algorithm
        /// </summary>
        /// <param name="privateKey">The private key to encrypt the string with</param>
        /// <param name="base64BlockToSign">The base 64 encoded string to sign</param>
        /// <returns>Base64 representation of the signature</returns>
        public string GetSignature(string privateKey, string base64BlockToSign)
        {
            // The argument is Base64 of the data, so the signature covers the decoded bytes, not
            // the Base64 text.
            var dataArray = Convert.FromBase64String(base64BlockToSign);
            return GetSignature(privateKey, dataArray);
        }

        /// <summary>
        /// This gets a signature out of a private key, a base64 encoded
        /// blob (e.g. data serialized into an xml string) and an asymmetric
        /// encryption algorithm
        /// </summary>
        /// <param name="privateKey">The private key to encrypt the string with</param>
        /// <param name="dataArrayToSign">Byte array to sign</param>
        /// <returns>Base64 representation of the signature</returns>
        public string GetSignature(string privateKey, byte[] dataArrayToSign)
        {
            var rsaCsp = new RSACryptoServiceProvider();

            rsaCsp.FromXmlString(privateKey);

            // SignData hashes the bytes with SHA-1 and signs that hash with the private key. The
            // signature is as long as the key in bytes, e.g. 128 bytes for a 1024-bit key, which
            // Base64 turns into 172 characters.
            var sRet = Convert.ToBase64String(rsaCsp.SignData(dataArrayToSign, SHA1.Create()));

            // windows platforms do not like long lines, so put in linebreaks every 64 characters
            var sNewLine = Environment.NewLine;
            var i64CharCount = 64;
            // Uses the same 64-character wrapping as EncryptAsymmetric, so a 172-character
            // signature becomes lines of 64, 64 and 44 plus a trailing newline.
            while (i64CharCount < sRet.Length)
            {
                sRet = sRet.Insert(i64CharCount, sNewLine);
                // we jump the sNewLine Lenght as well
                // ReSharper disable once ArrangeRedundantParentheses
                i64CharCount += 64 + (sNewLine.Length);
            }

            // make sure the string ends with a newline
            sRet = sRet.Insert(sRet.Length, sNewLine);

            return sRet;
        }

        public bool IsVerified(string publicKey, string base64SignedBlock, string base64Signature)
        {
            // All three arguments pass through Check.ArgumentNullCheck before any Base64 decoding
            // takes place.
            Check.ArgumentNullCheck(publicKey, nameof(publicKey), nameof(IsVerified));
            Check.ArgumentNullCheck(base64SignedBlock, nameof(base64SignedBlock), nameof(IsVerified));
            Check.ArgumentNullCheck(base64Signature, nameof(base64Signature), nameof(IsVerified));
            
            // The signed block is decoded the same way as in GetSignature(string, string), so a
            // signature made there verifies here with the matching public key.
            var dataArray = Convert.FromBase64String(base64SignedBlock);
            return IsVerified(publicKey, dataArray, base64Signature);
        }

        /// <summary>
        /// This check a signature
        /// </summary>
        /// <param name="publicKey">The public key to decrypt the string with</param>
        /// <param name="dataArray">Byte array of data signed</param>
        /// <param name="base64Signature">The base 64 encoded pseudo xml object in the format of "&lt;signature&gt;&lt;/signature&gt;"</param>
        /// <returns>True if the signature is correct, false otherwise</returns>
        private static bool IsVerified(string publicKey, byte[] dataArray, string base64Signature)
        {
            var rsaCsp = new RSACryptoServiceProvider();
            rsaCsp.FromXmlString(publicKey);

            var signatureArray = Convert.FromBase64String(base64Signature);
            // VerifyData recomputes the SHA-1 hash of dataArray and checks it against the
            // signature. Changed data, or a signature from another key, gives false, while a
            // malformed Base64 signature throws from FromBase64String before this point.
            var isVerified = rsaCsp.VerifyData(dataArray, SHA1.Create(), signatureArray);

            return isVerified;
        }
    }
}
