using System.Security.Claims;
using System.Security.Principal;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// The principal of the current HTTP request: reads and sets the request's user, so it never
/// outlives the request it came with.
/// </summary>
public class HttpRequestColibriPrincipalProvider : IColibriPrincipalProvider
{
    private readonly IHttpContextAccessor httpContextAccessor;
    private readonly ILogger<HttpRequestColibriPrincipalProvider> logger;

    public HttpRequestColibriPrincipalProvider(IHttpContextAccessor httpContextAccessor, ILogger<HttpRequestColibriPrincipalProvider> logger)
    {
        this.httpContextAccessor = httpContextAccessor;
        this.logger = logger;
    }

    /// <summary>
    /// Null outside a request.
    /// </summary>
    public IPrincipal GetClaimsPrincipal()
    {
        var context = httpContextAccessor.HttpContext;
        if (context == null)
            logger.LogDebug("No current HTTP request, so no principal.");

        return context?.User!;
    }

    public void SetClaimsPrincipal(IPrincipal principal)
    {
        var context = httpContextAccessor.HttpContext ?? throw new InvalidOperationException("The principal can only be set during an HTTP request.");
        context.User = principal as ClaimsPrincipal ?? new ClaimsPrincipal(principal);
    }
}
