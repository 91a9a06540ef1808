/*
 * Creates a JWT string from a principal, either with options passed in or, in the async form, with
 * options found by platform id and forceLoad, as IJwtOptionsProvider takes them.
 */
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface IJwtTokenFactory
    {
        string CreateToken(ClaimsPrincipal claimsPrincipal, JwtOptionsDto jwtOptions);
        Task<string> CreateTokenAsync(ClaimsPrincipal claimsPrincipal, string platform, bool forceLoad, CancellationToken ct = new CancellationToken());
    }
}
