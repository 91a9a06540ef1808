/*
 * Resolves the request's token to a claims principal and stores it on the context with
 * SetUserItem, then always passes the request on. The token and platform id come from the injected
 * ITokenProviderService and IColibriPlatformProvider, which TokenProviderMiddleware and
 * SelratiaPlatformMiddleware fill. A token registered as a development principal short-circuits
 * everything else. Other tokens are validated by a JwtTokenReader against the current platform id.
 * A failed first attempt is retried once after clearing the options cache. Every failure is logged
 * and swallowed, so a bad token leaves the request without a user item rather than ending it.
 */
using System.Collections.Concurrent;
using System.Security.Claims;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.AspNetCore.Domain.Models;
using Selratia.Auth.AspNetCore.Domain.Models.Interfaces;
using Selratia.Auth.AspNetCore.Domain.Services;
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;
using Selratia.Auth.Entities;
using Selratia.Licensing.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.AspNetCore.Infrastructure.Middlewares;

public class SelratiaJwtMiddleware
{
    /// <summary>
    /// Static, so the token-to-principal entries are shared by every instance and request for the
    /// life of the process, and nothing in this class removes them.
    /// </summary>
    private static readonly ConcurrentDictionary<string, ClaimsPrincipal> DevelopmentPrincipals = new();

    private RequestDelegate next;
    private ILogger<SelratiaJwtMiddleware> logger;
    private ILogger<Adapters.Facades.JwtTokenReader> jwtTokenReaderLogger;

    /// <summary>
    ///     SelratiaJwtMiddleware constructor
    /// </summary>
    /// <param name="next"></param>
    /// <param name="logger"></param>
    /// <param name="jwtTokenReaderLogger"></param>
    public SelratiaJwtMiddleware(RequestDelegate next, ILogger<SelratiaJwtMiddleware> logger, ILogger<Adapters.Facades.JwtTokenReader> jwtTokenReaderLogger)
    {
        this.next = next;
        this.logger = logger;
        this.jwtTokenReaderLogger = jwtTokenReaderLogger;
    }

    /// <summary>
    /// Per-request services are injected here rather than in the constructor. The finally block
    /// guarantees next runs exactly once, even when reading the token or attaching the user throws.
    /// </summary>
    public async Task Invoke(HttpContext context, ITokenProviderService tokenProviderService, IColibriPlatformProvider selratiaPlatformProvider, IJwtOptionsProvider jwtOptionsProvider,
        ILicenseManager licenseManager)
    {
        try
        {
            var token = tokenProviderService.Token;
            // Logs only whether a token is present, never its value.
            logger.LogDebug("Token retrieved: {hasToken}", !string.IsNullOrEmpty(token));
            await AttachUserToContextAsync(new SelratiaHttpContext(context), token, selratiaPlatformProvider, jwtOptionsProvider, licenseManager, context.RequestAborted);
        }
        catch (Exception e)
        {
            logger.LogWarning(e, "Error using token.");
        }
        finally
        {
            await next(context);
        }
    }

    /// <summary>
    ///     Veryfies a token and adds principal to context if valid.
    /// </summary>
    /// <param name="context"><paramref name="IHttpContext" /></param>
    /// <param name="token">Token</param>
    /// <param name="ct">Cancellation token</param>
    private async Task AttachUserToContextAsync(IHttpContext context, string token, IColibriPlatformProvider selratiaPlatformProvider, IJwtOptionsProvider jwtOptionsProvider,
        ILicenseManager licenseManager, CancellationToken ct = default)
    {
        // This outer catch covers the platform lookup and CreateJwtReader. For example, a null
        // license manager ends up here as a logged error, with no user set.
        try
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                logger.LogDebug("No token.");
                return;
            }

            // Checked before the platform id, so a development token is accepted even when no
            // platform was resolved for the request.
            if (DevelopmentPrincipals.TryGetValue(token, out var claimsPrincipal))
            {
                logger.LogInformation("dev principal");
                context.SetUserItem(claimsPrincipal);
                return;
            }

            var platformId = selratiaPlatformProvider.GetPlatformId();

            // Without a platform id no validation is attempted and the request continues
            // unauthenticated.
            if (string.IsNullOrWhiteSpace(platformId))
            {
                logger.LogDebug("No platform.");

                return;
            }

            var reader = CreateJwtReader(jwtOptionsProvider, licenseManager);

            // Two attempts are made: the first passes false, and on any exception the shared
            // options cache is cleared and the second passes true. Only a successful attempt sets
            // the user item.
            try
            {
                var cp = await reader.ReadJwtTokenAsync(token, platformId, false, ct);
                context.SetUserItem(cp);
            }
            catch (Exception exception)
            {
                logger.LogDebug(exception, "JWT auth error 1");
                // try again, this time with a fresh config
                try
                {
                    SettingsServicePlatformJwtOptionsProvider.ClearCache();
                    var cp = await reader.ReadJwtTokenAsync(token, platformId, true, ct);

                    context.SetUserItem(cp);
                    return;
                }
                catch (Exception e)
                {
                    logger.LogDebug(e, "JWT auth error 2");
                }

                // Reached only when both attempts failed. It logs the first attempt's exception,
                // not the retry's.
                logger.LogDebug(exception, "JWT authentication failure");

                // Diagnostic only: it changes what is logged, not the outcome. A token whose kid
                // is "a" read under platform "b" produces the mismatch line.
                if (reader.TryGetKid(token, out var kidPlatformId) && kidPlatformId != platformId)
                    logger.LogDebug("JWT token kid dit not match platform-id. kid={kid}, platform-id={platform}", kidPlatformId, platformId);
            }
        }
        catch (Exception e)
        {
            logger.LogError(e, "Exception in AttachUserToContext");
        }
    }

    /// <summary>
    /// Indexer assignment, so registering the same token twice keeps the later principal.
    /// </summary>
    internal static void AddSelratiaAuthenticationDevPrincipal(string token, ClaimsPrincipal claimsPrincipal)
        => DevelopmentPrincipals[token] = claimsPrincipal;

    /// <summary>
    /// A new reader is built for every request that reaches validation. A null license manager
    /// throws here before any reading happens.
    /// </summary>
    private IJwtTokenReader CreateJwtReader(IJwtOptionsProvider jwtOptionsProvider, ILicenseManager licenseManager)
    {
        if (licenseManager == null)
            throw new Exception("licenseManager was not set. Please check the initialization.");

        return new Adapters.Facades.JwtTokenReader(jwtOptionsProvider, licenseManager, jwtTokenReaderLogger);
    }
}
