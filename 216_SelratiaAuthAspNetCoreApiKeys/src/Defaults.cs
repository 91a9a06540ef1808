/*
 * Shared constants: the request header that carries the key, and the scheme name.
 */
namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public static class Defaults
    {
        public const string ApiKeyHeaderName = "x-api-key";

        public const string Scheme = "API Key";
    }
}
