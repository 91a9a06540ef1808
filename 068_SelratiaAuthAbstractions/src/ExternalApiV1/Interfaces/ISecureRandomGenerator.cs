/*
 * Produces a requested number of random bytes, either as a read-only collection or as one
 * Base64url string, which uses - and _ in place of + and /.
 */
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface ISecureRandomGenerator
    {
        IReadOnlyCollection<byte> RandomBytes(int numberOfBytes);
        string RandomBytesBase64UrlEncoded(int numberOfBytes);
    }
}
