/*
 * Encrypts and decrypts text with a key passed as XML, signs Base64 text or raw bytes with a
 * private key, and checks Base64 signatures with a public key. Signing is declared nullable, so it
 * may yield null.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IAsymmetricEncrypter
{
    string EncryptAsymmetric(string xmlKey, string unEncrypted);

    string EncryptAsymmetric(string xmlKey, Stream unEncrypted);

    string DecryptAsymmetric(string xmlKey, string encryptedBase64);

    string? GetSignature(string privateKey, string base64BlockToSign);

    string? GetSignature(string privateKey, byte[] dataArrayToSign);

    bool IsVerified(string publicKey, string base64SignedBlock, string base64Signature );
}
