/*
 * Reads the principal that GetUserItem returns from the context and hands it to the injected
 * IColibriPrincipalProvider, but only when IsConnectAllowed accepts it. A rejected principal is
 * just skipped: the provider stays unset and no error response is produced here. As in the other
 * middlewares, exceptions are logged and next always runs.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.Auth.Infrastructure.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.AspNetCore.Infrastructure.Middlewares;

public class SelratiaPrincipalProviderMiddleware
{
    private readonly ILogger<SelratiaPrincipalProviderMiddleware> logger;
    private readonly RequestDelegate next;

    public SelratiaPrincipalProviderMiddleware(RequestDelegate next, ILogger<SelratiaPrincipalProviderMiddleware> logger)
    {
        this.next = next;
        this.logger = logger;
    }

    public async Task InvokeAsync(HttpContext context, IColibriPrincipalProvider claimsPrincipalProvider)
    {
        try
        {
            var claimsPrincipal = context.GetUserItem();

            // The early return still passes through finally, so the pipeline continues for
            // rejected principals.
            if (!claimsPrincipal.IsConnectAllowed())
            {
                logger.LogDebug("The current principal is not valid, we don't set it.");
                return;
            }

            claimsPrincipalProvider.SetClaimsPrincipal(claimsPrincipal);

            logger.LogDebug("Set principal on provider.");
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Error when trying to set principal.");
        }
        finally
        {
            await next(context);
        }
    }
}
