/*
 * Supplies cryptographically random bytes from RandomNumberGenerator, either raw or as Base64url
 * text without padding. Each call creates and disposes its own generator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Microsoft.IdentityModel.Tokens;

namespace Selratia.Auth.Adapters.Facades
{
    public class SecureRandomGenerator : ISecureRandomGenerator
    {
        public IReadOnlyCollection<byte> RandomBytes(int numberOfBytes)
        {
            return GetRandomBytes(numberOfBytes);
        }

        public string RandomBytesBase64UrlEncoded(int numberOfBytes)
        {
            return GetBase64UrlEncoded(RandomBytes(numberOfBytes));
        }

        /// <summary>
        /// A negative count throws when the array is created, and zero yields an empty result. The
        /// array is returned behind a read-only collection type.
        /// </summary>
        private IReadOnlyCollection<byte> GetRandomBytes(int numberOfBytes)
        {
            var b = new byte[numberOfBytes];

            using var rng = RandomNumberGenerator.Create();
            rng.GetBytes(b);

            return b;
        }

        private string GetBase64UrlEncoded(IReadOnlyCollection<byte> bytes)
        {
            return Base64UrlEncoder.Encode(bytes.ToArray());
        }
    }
}
