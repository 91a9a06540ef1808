/*
 * Immutable result of a login that yields a ClaimsPrincipal. The constructor stores all three
 * values as given, with no checks. Whoever builds the result must keep Success, ErrorMessage and
 * ClaimsPrincipal consistent.
 */
using System.Security.Claims;

namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class ColibriDbLoginClaimsPrincipalResultDto
    {
        public ColibriDbLoginClaimsPrincipalResultDto(bool success, string errorMessage, ClaimsPrincipal claimsPrincipal)
        {
            Success = success;
            ErrorMessage = errorMessage;
            ClaimsPrincipal = claimsPrincipal;
        }

        public bool Success { get; }
        public string ErrorMessage { get; }
        public ClaimsPrincipal ClaimsPrincipal { get; }
    }
}
