/*
 * A server handler that answers 401 to requests lacking a valid apiKey header, except for health
 * and hello-world paths. A path is exempt when it starts with any listed prefix, compared ignoring
 * case; otherwise the first apiKey header value must pass ApiKeyService.Validate before the
 * request reaches the inner handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Server.Handlers
{
    public class ApiKeyValidationHandler : DelegatingHandler
    {
        /// <summary>
        /// Prefixes match with or without a leading /WebApiDbAccess segment; as prefixes, "/health"
        /// also exempts "/healthcheck" and "/API/Health/x".
        /// </summary>
        private static readonly List<string> PathsNotSecuredByApiKey = new List<string>()
        {
            // without path start
            "/WebApiDbAccess/helloworld",
            "/WebApiDbAccess/dihelloworld",
            "/WebApiDbAccess/health",
            "/WebApiDbAccess/healthcheck",
            "/WebApiDbAccess/api/helloworld",
            "/WebApiDbAccess/api/dihelloworld",
            "/WebApiDbAccess/api/health",
            "/WebApiDbAccess/api/healthcheck",
            
            // with path start
            "/helloworld",
            "/dihelloworld",
            "/health",
            "/healthcheck",
            "/api/helloworld",
            "/api/dihelloworld",
            "/api/health",
            "/api/healthcheck"
        };

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (UriNeedsApiKeyValidation(request.RequestUri))
            {
                if (!request.Headers.Contains("apiKey"))
                {
                    return Unauthorized();
                }

                // When the header is sent more than once, only its first value is checked.
                IEnumerable<string> keys = request.Headers.GetValues("apiKey");
                string key = keys?.FirstOrDefault();

                if (string.IsNullOrEmpty(key) || !ApiKeyService.Validate(key))
                {
                    return Unauthorized();
                }
            }

            return base.SendAsync(request, cancellationToken);
        }

        private static Task<HttpResponseMessage> Unauthorized()
        {
            // Returns at once, so a rejected request never reaches the inner handler.
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.Unauthorized));
        }

        private static bool UriNeedsApiKeyValidation(System.Uri requestUri)
        {
            // determine if this url requires
            foreach (string startingPath in PathsNotSecuredByApiKey)
            {
                // LocalPath excludes the query string, so "?x=1" never affects the match.
                if (requestUri.LocalPath.StartsWith(startingPath, System.StringComparison.CurrentCultureIgnoreCase))
                    return false;
            }
            return true;
        }
    }
}
