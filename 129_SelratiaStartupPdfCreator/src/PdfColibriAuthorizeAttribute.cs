/*
 * This authorization filter can be placed on controllers or actions. It reads the principal that
 * PdfCreatorMiddleWare stored in HttpContext.Items["User"]. Unless that principal carries the
 * PdfCreatorServerRoles.Role claim with the fixed value the middleware adds, the filter ends the
 * request with a 401 "Unauthorized" result.
 */
using System;
using System.Net;
using Selratia.Domain.Pdf;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Selratia.Startup.PdfCreator
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class PdfColibriAuthorizeAttribute : Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var userScopes = context.HttpContext.Items["User"];

            // A missing or null Items entry fails the pattern match, so requests without a
            // readable token are rejected here.
            if (userScopes is not System.Security.Claims.ClaimsPrincipal principal
                || !principal.HasClaim(PdfCreatorServerRoles.Role, "{4C2DEF9A-F888-4E7A-841C-AF3E7C18E917}"))
            {
                context.Result = GetUnauthorizedContextResult();
            }
        }

        private static ObjectResult GetUnauthorizedContextResult()
        {
            return new ObjectResult("Unauthorized")
            {
                StatusCode = (int)HttpStatusCode.Unauthorized
            };
        }
    }
}
