/*
 * Contract for turning a request's header dictionary and the scheme options into an authentication
 * result. The handler calls it on each authentication.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Primitives;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public interface IApiKeyAuthenticationService
    {
        Task<AuthenticateResult> HandleAuthenticateAsync(
            IDictionary<string, StringValues> apiKeyHeaderValues,
            ApiKeyAuthenticationOptions apiKeyAuthenticationOptions);
    }
}
