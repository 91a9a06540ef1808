/*
 * Turns request headers into an authentication result. It reads the first value of the API-key
 * header and looks it up in the repository. When the key is found, it builds a principal with a
 * single Name claim holding the key's owner. A missing or blank header gives NoResult, so other
 * schemes or anonymous access can still apply, while an unknown key gives Fail.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public class ApiKeyAuthenticationService : IApiKeyAuthenticationService
    {
        private readonly IApiKeyRepository apiKeyRepository;
        private readonly ILogger<ApiKeyAuthenticationService> logger;

        public ApiKeyAuthenticationService(
            IApiKeyRepository apiKeyRepository,
            ILogger<ApiKeyAuthenticationService> logger)
        {
            this.apiKeyRepository = apiKeyRepository;
            this.logger = logger;
        }
        
        public async Task<AuthenticateResult> HandleAuthenticateAsync(
            IDictionary<string, StringValues> apiKeyHeaderValues,
            ApiKeyAuthenticationOptions apiKeyAuthenticationOptions)
        {
            // The lookup uses the dictionary's own comparer. ASP.NET Core request headers ignore
            // case, so a header named "X-Api-Key" also matches.
            if (!apiKeyHeaderValues.TryGetValue(Defaults.ApiKeyHeaderName, out var headers))
            {
                return AuthenticateResult.NoResult();
            }

            // Only the first value is checked, so further values of a repeated header are ignored.
            // FirstOrDefault on empty StringValues gives null, which the blank check below
            // catches.
            var providedApiKey = headers.FirstOrDefault();
            if (apiKeyHeaderValues.Count == 0 || string.IsNullOrWhiteSpace(providedApiKey))
            {
                logger.LogDebug("No API-key provided.");
                return AuthenticateResult.NoResult();
            }

            // The repository returns null for an unknown key, which fails this pattern match and
            // falls through to Fail.
            if (await apiKeyRepository.GetAsync(providedApiKey, default) is ApiKey existingApiKey)
            {
                var claims = new List<Claim>
                {
                    new Claim(ClaimTypes.Name, existingApiKey.Owner)
                };
            
                // A non-empty AuthenticationType makes the identity count as authenticated. The
                // ticket is tagged with the fixed scheme name.
                var identity = new ClaimsIdentity(claims, apiKeyAuthenticationOptions.AuthenticationType);
                var identities = new List<ClaimsIdentity> { identity };
                var principal = new ClaimsPrincipal(identities);
                var ticket = new AuthenticationTicket(principal, apiKeyAuthenticationOptions.Scheme);
            
                return AuthenticateResult.Success(ticket);
            }
            
            logger.LogDebug("Could not find API-key value for the provided key.");
            return AuthenticateResult.Fail("Invalid API Key provided.");
        }
    }
}
