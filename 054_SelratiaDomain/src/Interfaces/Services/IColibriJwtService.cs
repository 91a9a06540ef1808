/*
 * Declares JWT operations that asynchronously create a token string from a ClaimsPrincipal for a
 * platform and synchronously read JwtOptionsDto; both take a forceLoad flag.
 */
using System.Security.Claims;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;

namespace Selratia.Domain.Interfaces.Services;

public interface IColibriJwtService
{
    Task<string> CreateTokenAsync(ClaimsPrincipal claimsPrincipal,
                                  string platform,
                                  bool forceLoad,
                                  CancellationToken ct = default);

    JwtOptionsDto GetJwtOptions(
        string platform,
        bool forceLoad,
        CancellationToken ct = default);
}
