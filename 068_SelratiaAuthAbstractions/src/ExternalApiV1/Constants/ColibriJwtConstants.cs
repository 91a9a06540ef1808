/*
 * Holds string keys, each equal to its own constant name; five of them match property names on
 * JwtOptionsDto, while JwtSecretBase64 has no property of that name there.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.Constants
{
    public static class ColibriJwtConstants
    {
        public const string JwtSecretBase64 = "JwtSecretBase64";
        public const string JwtSignatureAlgorithm = "JwtSignatureAlgorithm";
        public const string JwtDigestAlgorithm = "JwtDigestAlgorithm";
        public const string JwtTimeoutSeconds = "JwtTimeoutSeconds";
        public const string JwtIssuer = "JwtIssuer";
        public const string JwtAudience = "JwtAudience";
    }
}
