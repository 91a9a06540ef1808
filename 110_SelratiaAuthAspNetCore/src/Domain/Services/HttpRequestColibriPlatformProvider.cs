using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// Keeps the platform of the current HTTP request in the request's items, where
/// SelratiaPlatformMiddleware puts it and later services of the same request read it.
/// </summary>
public class HttpRequestColibriPlatformProvider : IColibriPlatformProvider
{
    private const string ItemKey = "Selratia.Platform";

    private readonly IHttpContextAccessor httpContextAccessor;
    private readonly ILogger<HttpRequestColibriPlatformProvider> logger;

    public HttpRequestColibriPlatformProvider(IHttpContextAccessor httpContextAccessor, ILogger<HttpRequestColibriPlatformProvider> logger)
    {
        this.httpContextAccessor = httpContextAccessor;
        this.logger = logger;
    }

    /// <summary>
    /// Null outside a request or before a platform was set for it.
    /// </summary>
    public string GetPlatformId()
    {
        var context = httpContextAccessor.HttpContext;
        if (context == null)
        {
            logger.LogDebug("No current HTTP request, so no platform.");
            return null!;
        }

        return context.Items.TryGetValue(ItemKey, out var platformId) ? platformId as string : null!;
    }

    public void SetPlatformId(string platformId)
    {
        var context = httpContextAccessor.HttpContext ?? throw new InvalidOperationException("The platform can only be set during an HTTP request.");
        context.Items[ItemKey] = platformId;
    }
}
