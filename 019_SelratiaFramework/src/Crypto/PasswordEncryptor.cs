/*
 * Hashes a password to Base64 text: the string's ASCII bytes go through one shared SHA-1 instance,
 * giving a 28-character result for the 20-byte digest.
 */
using System.Security.Cryptography;
using System.Text;

namespace Selratia.Framework.Crypto;

public class PasswordEncryptor : IPasswordEncryptor
{
    readonly ASCIIEncoding encoding = new();

    readonly SHA1 sHHash = SHA1.Create();

    #region Implementation of IPasswordEncryptor

    public string EncodePassword(string password)
    {
        // A HashAlgorithm instance must not compute two hashes at once, so calls are serialized on
        // it.
        lock (this.sHHash)
        {
            return System.Convert.ToBase64String(this.sHHash.ComputeHash(this.encoding.GetBytes(password)));
        }
    }

    #endregion
}
