/*
 * Looks up a session id from the request headers, fetches that session through ISessionFacade,
 * and, when its Principal is a ClaimsPrincipal, replaces context.User with it.
 * SelratiaAuthenticationHandler builds its ticket from Context.User, so this must run before
 * authentication for a session to count.
 */
using System.Security.Claims;

using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.Auth.Entities;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.AspNetCore.Infrastructure.Middlewares;

public class SelratiaSessionMiddleware
{
    private readonly ILogger<SelratiaSessionMiddleware> logger;
    private readonly RequestDelegate next;

    public SelratiaSessionMiddleware(RequestDelegate next, ILogger<SelratiaSessionMiddleware> logger)
    {
        this.next = next;
        this.logger = logger;
    }

    /// <summary>
    /// There is no catch here: if the session lookup throws, finally still runs the rest of the
    /// pipeline, and the exception then propagates to earlier middleware.
    /// </summary>
    public async Task Invoke(HttpContext context, ISessionFacade service)
    {
        try
        {
            await TryGetSessionFromRequestAndSetOnScope(context, service);
        }
        finally
        {
            await next(context);
        }
    }

    private async Task TryGetSessionFromRequestAndSetOnScope(HttpContext context, ISessionFacade service)
    {
        var sessionId = context.Request.Headers.GetSelratiaSessionId();

        if (string.IsNullOrWhiteSpace(sessionId))
        {
            logger.LogDebug("No session ID in request header.");
            return;
        }

        logger.LogDebug("Session ID received.");

        var session = await service.FindSessionAsync(sessionId);

        if (session is null)
        {
            logger.LogDebug("Could not find a valid session for the given ID.");
            return;
        }

        // The type pattern also rejects a null Principal.
        if (session.Principal is not ClaimsPrincipal principal)
        {
            logger.LogDebug("Principal is not a claims principal.");
            return;
        }

        context.User = principal;
        // Logs only the identity count and the first identity's name, not the claims.
        logger.LogDebug("Principal set. {count}", principal.Identities.Count());
        logger.LogDebug("Name first identity {name}", principal.Identities.FirstOrDefault()?.Name);
    }
}
