/*
 * Abstraction for getting the current request's ClaimsPrincipal, which may be absent.
 */
using System.Security.Claims;

namespace ObriLin.Web.Authorization;

public interface IClaimsIdentityProvider
{
    ClaimsPrincipal GetClaimsPrincipal();
}
