/*
 * Connects API-key checking to the ASP.NET Core authentication pipeline. On each authentication,
 * the handler passes the request headers and the current scheme options to the injected service
 * and returns that service's result. Challenge and forbid responses only set a status code.
 */
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public class ApiKeyAuthenticationHandler : AuthenticationHandler<ApiKeyAuthenticationOptions>
    {
        private readonly IApiKeyAuthenticationService apiKeyAuthenticationService;

        public ApiKeyAuthenticationHandler(
            IOptionsMonitor<ApiKeyAuthenticationOptions> options, 
            ILoggerFactory logger,
            UrlEncoder encoder,
            IApiKeyAuthenticationService apiKeyAuthenticationService)
            : base(options, logger, encoder)
        {
            this.apiKeyAuthenticationService = apiKeyAuthenticationService;
        }

        /// <summary>
        /// Request.Headers is the header dictionary that the service searches for the key header.
        /// </summary>
        protected override Task<AuthenticateResult> HandleAuthenticateAsync() =>
            apiKeyAuthenticationService.HandleAuthenticateAsync(Request.Headers, Options);

        protected override Task HandleChallengeAsync(AuthenticationProperties properties)
        {
            // Replaces the base challenge behavior by writing status 401 only, with no body.
            Response.StatusCode = 401;
            return Task.CompletedTask;
        }
        protected override Task HandleForbiddenAsync(AuthenticationProperties properties)
        {
            // Forbid works the same way, writing only status 403.
            Response.StatusCode = 403;
            return Task.CompletedTask;
        }
    }
}
