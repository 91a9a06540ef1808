/*
 * Supplies cryptographically random bytes, either raw or Base64-encoded, through
 * SelratiaJwtService.RandomBytes.
 */
using Selratia.Domain.Interfaces.Services;
using System.Security.Cryptography;

namespace Selratia.Services.Auth
{
    public class SecureRandom : ISecureRandom
    {
        public byte[] RandomBytes(int length)
        {
            return SelratiaJwtService.RandomBytes(length);
        }

        public string RandomBytesBase64(int length)
        {
            var randomBytes = RandomBytes(length);
            // The Base64 text is longer than length: 32 bytes become 44 characters.
            return Convert.ToBase64String(randomBytes);
        }
    }
}
