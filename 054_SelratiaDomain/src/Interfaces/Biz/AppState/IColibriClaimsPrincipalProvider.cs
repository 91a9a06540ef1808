/*
 * Holds a settable ClaimsPrincipal for the identity the application currently uses.
 */
using System.Security.Claims;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IColibriClaimsPrincipalProvider
{
    ClaimsPrincipal ClaimsPrincipal { get; set; }
}
