/*
 * Reads the ClaimsPrincipal stored under the "User" key of HttpContext.Items, returning an empty
 * principal when that entry is absent or of another type.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace Selratia.BrandAndDesign.Backend.RestControllers
{
    public static class ControllerExtensions
    {
        public static ClaimsPrincipal GetClaimsPrincipal(this HttpContext httpContext)
        {
            return httpContext.Items["User"] as ClaimsPrincipal ?? new ClaimsPrincipal();
        }
    }
}
