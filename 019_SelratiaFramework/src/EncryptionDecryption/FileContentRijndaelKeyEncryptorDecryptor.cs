/*
 * Stores a pass phrase and an init vector, then uses RijndaelEnhanced to encrypt text into a file
 * or decrypt it back. Initialize must run first. Until then, Encrypt and Decrypt throw
 * ArgumentException from their checks on the stored fields. A written file holds the unencrypted
 * "@ " marker followed by the encrypted text, and Decrypt refuses any file whose content lacks
 * that marker.
 */
using System;
using System.IO;

namespace Selratia.Framework.EncryptionDecryption
{
    public class FileContentRijndaelKeyEncryptorDecryptor
    {
        private string passPhrase;
        private string initVector;
        private const string EncryptionMarker = "@ ";

        public void Initialize(string aPassPhrase, string anInitVector)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(aPassPhrase, "aPassPhrase");
            ArgumentException.ThrowIfNullOrWhiteSpace(anInitVector, "anInitVector");
            passPhrase = aPassPhrase;
            initVector = anInitVector;
        }

        public string Decrypt(string filePath)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(filePath, "filePath");
            ArgumentException.ThrowIfNullOrWhiteSpace(passPhrase, "passPhrase");
            ArgumentException.ThrowIfNullOrWhiteSpace(initVector, "initVector");
            if (System.IO.File.Exists(filePath)==false)
            {
                throw new FileNotFoundException(filePath);
            }
            string fileContent;
            using (StreamReader sr = new StreamReader(filePath))
            {
                fileContent = sr.ReadToEnd();
            }
            // A file without the marker throws a plain Exception instead of being decrypted, so
            // plain-text files never reach RijndaelEnhanced.
            if (!fileContent.StartsWith(EncryptionMarker))
            {
                throw new Exception("Invalid file content");
            }
            RijndaelEnhanced rijndael = new RijndaelEnhanced(this.passPhrase, this.initVector);
            // Only the text after the two-character marker is ciphertext.
            fileContent = fileContent.Remove(0, EncryptionMarker.Length);
            return rijndael.Decrypt(fileContent);
        }

        public void Encrypt(string filePath, string stringToEncrypt)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(filePath, "filePath");
            ArgumentException.ThrowIfNullOrWhiteSpace(stringToEncrypt, "stringToEncrypt");
            ArgumentException.ThrowIfNullOrWhiteSpace(passPhrase, "passPhrase");
            ArgumentException.ThrowIfNullOrWhiteSpace(initVector, "initVector");

            RijndaelEnhanced rijndael = new RijndaelEnhanced(this.passPhrase, this.initVector);
            string encryptedString = EncryptionMarker + rijndael.Encrypt(stringToEncrypt);
            // StreamWriter given a path creates the file or overwrites what it held, so any
            // previous content is lost.
            using (StreamWriter sr = new StreamWriter(filePath))
            {
                sr.Write(encryptedString);
            }
        }
    }
}
