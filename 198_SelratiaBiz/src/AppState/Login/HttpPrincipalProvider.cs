/*
 * Returns the current HTTP request's user principal, resolving the context accessor anew on each
 * call instead of keeping it.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using Microsoft.AspNetCore.Http;
using System;
using System.Security.Claims;

namespace Selratia.Biz.AppState.Login
{
    public class HttpPrincipalProvider : IHttpPrincipalProvider
    {
        private readonly IObjectFactory objectFactory;

        public HttpPrincipalProvider(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public ClaimsPrincipal GetClaimsPrincipal()
        {
            // Throws only when HttpContext or User is null; a principal whose identity is not
            // authenticated is still returned.
            return this.objectFactory.Create<IHttpContextAccessor>().HttpContext?.User ?? throw new Exception("User is not authenticated.");
        }
    }
}
