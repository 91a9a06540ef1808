/*
 * Contract for turning a plain password string into an encoded string.
 */
namespace Selratia.Framework.Crypto;

public interface IPasswordEncryptor
{
    string EncodePassword(string password);
}
