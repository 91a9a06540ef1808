/*
 * Declares random byte generation, returned raw or as a Base64 string.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ISecureRandom
{
    byte[] RandomBytes(int length);
    string RandomBytesBase64(int length);
}
