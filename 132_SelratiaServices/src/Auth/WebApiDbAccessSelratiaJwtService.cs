/*
 * Fixes every JWT operation to one platform ID set at construction and ignores the platform
 * argument callers pass. It gets the underlying SelratiaJwtService from a delegate the first time
 * it is needed.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Services;
using System.Security.Claims;

namespace Selratia.Services.Auth;

//NOTE: created for ExternApiV1 // PlatformId based access
public class WebApiDbAccessSelratiaJwtService : IColibriJwtService
{
    private readonly Func<SelratiaJwtService> selratiaJwtServiceDelegate;
    private readonly string platformId;
    private SelratiaJwtService? jwtService;

    public WebApiDbAccessSelratiaJwtService(Func<SelratiaJwtService> selratiaJwtServiceDelegate, string platformId)
    {
        // Only platformId is null-checked here, because the delegate is not invoked until first
        // use.
        ArgumentNullException.ThrowIfNull(platformId, nameof(platformId));

        this.selratiaJwtServiceDelegate = selratiaJwtServiceDelegate;
        this.platformId = platformId;
    }

    /// <summary>
    /// ??= keeps the first service the delegate returns, so later calls reuse it.
    /// </summary>
    private SelratiaJwtService JwtService => this.jwtService ??= this.selratiaJwtServiceDelegate();

    public Task<string> CreateTokenAsync(ClaimsPrincipal claimsPrincipal, string platform, bool forceLoad,
        CancellationToken ct = default)
    {
        return JwtService.CreateTokenAsync(claimsPrincipal, platformId, forceLoad, ct);
    }

    public JwtOptionsDto GetJwtOptions(string platform, bool forceLoad, CancellationToken ct = default)
    {
        return JwtService.GetJwtOptions(platformId, forceLoad, ct);
    }
}
