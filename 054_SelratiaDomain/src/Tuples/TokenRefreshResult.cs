/*
 * Reports whether a token refresh succeeded, with an optional message and the resulting principal.
 */
using System.Security.Claims;
namespace Selratia.Domain.Tuples;

public class TokenRefreshResult(bool success, string? message, ClaimsPrincipal? principal)
{
    public bool Success { get; } = success;
    public string? Message { get; } = message;
    public ClaimsPrincipal? Principal { get; } = principal;
}
