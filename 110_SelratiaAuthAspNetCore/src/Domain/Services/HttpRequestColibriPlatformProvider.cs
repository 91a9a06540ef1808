using Microsoft.Extensions.Logging;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// The platform of the current HTTP request: registered per request scope, SelratiaPlatformMiddleware
/// sets it and later middlewares and services of the same request read it.
/// </summary>
public class HttpRequestColibriPlatformProvider : IColibriPlatformProvider
{
    private readonly ILogger<HttpRequestColibriPlatformProvider> logger;
    private string? platformId;

    public HttpRequestColibriPlatformProvider(ILogger<HttpRequestColibriPlatformProvider> logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Null until a platform was set for this request.
    /// </summary>
    public string GetPlatformId() => platformId!;

    public void SetPlatformId(string platformId)
    {
        logger.LogDebug("Platform of this request: '{platform}'.", platformId);
        this.platformId = platformId;
    }
}
