/*
 * Turns JWT strings back into ClaimsPrincipals in one of three ways: with verification options
 * given, with options fetched by platform, or without validation.
 */
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface IJwtTokenReader
    {
        ClaimsPrincipal ReadJwtToken(string jwtToken, JwtVerificationOptionsDto jwtVerificationOptions);

        Task<ClaimsPrincipal> ReadJwtTokenAsync(string jwtToken, string platform, bool forceLoad,
            CancellationToken ct = new CancellationToken());

        ClaimsPrincipal ReadJwtTokenWithoutValidation(string jwtToken);

        /// <summary>
        /// Try pattern: the result tells whether a kid, the JWT key id header, was read into the
        /// out value; JwtKeyDto.KeyId is its counterpart here.
        /// </summary>
        bool TryGetKid(string jwtInput, out string kid);
    }
}
