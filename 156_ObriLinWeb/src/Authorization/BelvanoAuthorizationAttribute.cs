/*
 * MVC authorization filter that rejects a request with status 401 and the body "Unauthorized"
 * unless HttpContext.Items["User"] holds a ClaimsPrincipal.
 */
using System;
using System.Security.Claims;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace ObriLin.Web.Authorization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    internal class BelvanoAuthorizationAttribute : Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            // BelvanoAuthorizationHandler writes this entry; a missing entry and one of another
            // type both read as null here.
            ClaimsPrincipal claimsPrincipal = context.HttpContext.Items["User"] as ClaimsPrincipal;
            if (claimsPrincipal == null)
            {
                // not logged in
                context.Result = GetUnauthorizedContextResult();
            }
        }

        private static ObjectResult GetUnauthorizedContextResult()
        {
            return new ObjectResult("Unauthorized") {StatusCode = 401};
        }
    }
}
