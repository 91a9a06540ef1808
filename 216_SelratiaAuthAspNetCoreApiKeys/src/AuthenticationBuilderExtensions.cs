/*
 * Registers the API-key handler under the fixed scheme name and lets the caller adjust its
 * options. The handler's other dependencies come from dependency injection.
 */
using Microsoft.AspNetCore.Authentication;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public static class AuthenticationBuilderExtensions
    {
        public static AuthenticationBuilder AddApiKeySupport(
            this AuthenticationBuilder authenticationBuilder,
            System.Action<ApiKeyAuthenticationOptions> options) =>
            authenticationBuilder.AddScheme<ApiKeyAuthenticationOptions, ApiKeyAuthenticationHandler>(Defaults.Scheme, options);
    }
}
