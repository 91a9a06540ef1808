/*
 * Encrypts and decrypts text with RSA keys given as XML strings, and signs and verifies data with
 * RSA over SHA-1. Encryption cuts the input into chunks that each fit one PKCS#1 v1.5 block, joins
 * the ciphertext blocks and returns them as Base64 broken into 64-character lines with a trailing
 * newline; decryption reads key-size blocks back. The string overloads only turn their input into
 * bytes, as UTF-8 or Base64, and pass it on.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Crypto;

public class AsymmetricEncrypter : IAsymmetricEncrypter
{
    public string EncryptAsymmetric(string xmlKey, string unEncrypted)
    {
        MemoryStream rawDataStream = new ();
        byte[] rawData = Encoding.UTF8.GetBytes(unEncrypted);
        rawDataStream.Write(rawData, 0, rawData.Length);
        // The write leaves the position at the end; the stream overload seeks back to the start
        // itself.
        return EncryptAsymmetric(xmlKey, rawDataStream);
    }

    public string EncryptAsymmetric(string xmlKey, Stream unEncrypted)
    {
        RSACryptoServiceProvider rsa = new();
        rsa.FromXmlString(xmlKey); // load public key
        // Padding takes 11 bytes per block, so a 2048-bit key gives 256 - 11 = 245 plaintext bytes
        // per chunk, each encrypting to 256 bytes; 500 input bytes become chunks of 245, 245 and
        // 10, or 768 ciphertext bytes.
        int bufferSize = (rsa.KeySize / 8) - 11; // read stream and encrypt
        byte[] buffer = new byte[bufferSize];
        int bytesRead = 0;
        // The stream must support Length and Seek; empty input skips the loop and returns just a
        // newline.
        long totalBytesToRead = unEncrypted.Length;
        MemoryStream outStreamRsa = new MemoryStream();
        outStreamRsa.SetLength(0);
        unEncrypted.Seek(0, SeekOrigin.Begin);
        while (bytesRead < totalBytesToRead)
        {
            int byteCount = unEncrypted.Read(buffer, 0, bufferSize);

            byte[] encJob;

            if (byteCount < bufferSize)
            {
                // A short final read is copied into an exact-size array so only the bytes actually
                // read are encrypted.
                byte[] temp = new byte[byteCount];
                for (int i = 0; i < byteCount; i++)
                {
                    temp[i] = buffer[i];
                }
                encJob = rsa.Encrypt(temp, false);
            }
            else
            {
                encJob = rsa.Encrypt(buffer, false);
            }

            outStreamRsa.Write(encJob, 0, encJob.Length);
            bytesRead = bytesRead + byteCount;
        }

        string test = Convert.ToBase64String(outStreamRsa.ToArray());
        string lineBreaks = Environment.NewLine;
        int num1 = 64;
        // Each step adds the break length to skip the text just inserted; 1024 characters get 15
        // breaks, giving 16 full lines, and the trailing break comes from the next statement.
        while (num1 < test.Length)
        {
            test = test.Insert(num1, lineBreaks);
            num1 += 64 + lineBreaks.Length;
        }

        test = test.Insert(test.Length, lineBreaks);
                
        outStreamRsa.Close();
        // The caller's stream is closed, so it cannot be reused afterwards.
        unEncrypted.Close();

        return test;
    }

    public string DecryptAsymmetric(string xmlKey, string encryptedBase64)
    {
        // FromBase64String ignores whitespace, so wrapped output from the encrypt and signing
        // methods decodes without stripping line breaks.
        byte[] rawEncryptedData = Convert.FromBase64String(encryptedBase64);
        RSACryptoServiceProvider rsa = new();
        rsa.FromXmlString(xmlKey);
        // Read stream and decrypt
        int keyByteSize = rsa.KeySize / 8;
        byte[] buffer = new byte[keyByteSize];
        int bytesRead = 0;
        MemoryStream inStreamRsa = new MemoryStream();
        inStreamRsa.Write(rawEncryptedData, 0, rawEncryptedData.Length);
        inStreamRsa.Seek(0, SeekOrigin.Begin);
        long totalBytesToRead = inStreamRsa.Length;
        MemoryStream outStreamRsa = new MemoryStream();
        outStreamRsa.SetLength(0);
        while (bytesRead < totalBytesToRead)
        {
            int byteCount = inStreamRsa.Read(buffer, 0, keyByteSize);
            byte[] decJob = rsa.Decrypt(buffer, false);
            outStreamRsa.Write(decJob, 0, decJob.Length);
            bytesRead = bytesRead + byteCount;
        }

        return Encoding.UTF8.GetString(outStreamRsa.ToArray());
    }

    public string GetSignature(string privateKey, string base64BlockToSign)
    {
        byte[] data = Convert.FromBase64String(base64BlockToSign);
        return GetSignature(privateKey, data);
    }

     public string GetSignature(string privateKey, byte[] dataArrayToSign)
    {
        RSACryptoServiceProvider privateKeyProvider = new();
        privateKeyProvider.FromXmlString(privateKey);
        string test = Convert.ToBase64String(privateKeyProvider.SignData(dataArrayToSign, SHA1.Create()));
        string lineBreaks = Environment.NewLine;
        int num1 = 64;
        while (num1 < test.Length)
        {
            test = test.Insert(num1, lineBreaks);
            num1 += 64 + lineBreaks.Length;
        }

        test = test.Insert(test.Length, lineBreaks);
        return test;
    }

     public bool IsVerified(string publicKey, string base64SignedBlock, string base64Signature)
    {
        byte[] data = Convert.FromBase64String(base64SignedBlock);
        return IsVerified(publicKey, data, base64Signature);
    }

     internal static bool IsVerified(string publicKey, byte[] dataArray, string base64Signature)
    {
        RSACryptoServiceProvider publicKeyProvider = new();
        publicKeyProvider.FromXmlString(publicKey);
        byte[] signature = Convert.FromBase64String(base64Signature);
        return publicKeyProvider.VerifyData(dataArray, SHA1.Create(), signature);
    }
}
