/*
 * Returns the ClaimsPrincipal that BelvanoAuthorizationHandler placed in HttpContext.Items["User"]
 * for the current request. It returns null when there is no HTTP context, no such entry, or any
 * exception while reading it.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace ObriLin.Web.Authorization;

public class BelvanoClaimsIdentityProvider : IClaimsIdentityProvider
{
    private readonly IHttpContextAccessor httpContextAccessor;

    public BelvanoClaimsIdentityProvider(IHttpContextAccessor httpContextAccessor)
    {
        this.httpContextAccessor = httpContextAccessor;
    }

    public ClaimsPrincipal? GetClaimsPrincipal()
    {
        try
        {
            return httpContextAccessor.HttpContext?.Items?["User"] as ClaimsPrincipal;
        }
        catch (System.Exception)
        {
            return null;
        }

    }

}
