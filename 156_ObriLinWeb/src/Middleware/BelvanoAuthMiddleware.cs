using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using ObriLin.Core;

namespace ObriLin.Web.Middleware
{
    /// <summary>
    /// Needs to be set before UseRouting and before Controllers
    /// </summary>
    internal class BelvanoAuthMiddleware
    {
        readonly RequestDelegate next;

        public BelvanoAuthMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            // Takes the last space-separated part of the first Authorization value, so "Bearer
            // abc" gives "abc"; with no header the result is null.
            var token = context.Request.Headers["Authorization"].FirstOrDefault()?.Split(' ').Last();

            try
            {
                // A header token always wins over the query string; the query string is read only
                // when no Authorization header was sent.
                if (token == null)
                {
                    // The client could not send the access_token as header, so it is taken from the query string.
                    var queryString = context.Request.Query;
                    if (queryString != null)
                    {
                        var v = queryString["access_token"];
                        if (!String.IsNullOrEmpty(v))
                        {
                            token = (string) v;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            
            
            // Every request leaves this method with a principal in Items["User"], either from the
            // token or a placeholder session claim.
            if (token != null)
                AttachUserToContext(context, token);
            else
            {
                //This means the client needs to be created a new session. see WebBelvanoHub.ConnectOrReconnect
                AttachReconnectIdentity(context);
            }

            await next(context);
        }

        void AttachUserToContext(HttpContext context, string token)
        {
            try
            {
                // An invalid or expired token does not fail the request; the catch below falls
                // back to the placeholder identity so the hub can start a new session.
                var validateToken = RamphastosWebConfig.TokenHandler.ValidateToken(token);
                context.Items["User"] = validateToken;
            }
            catch (Exception)
            {
                var identity = CreateTriggerSignalRReconnectIdentity();
                context.Items["User"] = new ClaimsPrincipal(identity);
            }
        }

        void AttachReconnectIdentity(HttpContext context)
        {
            var identity = CreateTriggerSignalRReconnectIdentity();
            context.Items["User"] = new ClaimsPrincipal(identity);
        }

        ClaimsIdentity CreateTriggerSignalRReconnectIdentity()
        {
            //each client needs a sessionId claim for requests to the server.
            ClaimsIdentity identity = new ClaimsIdentity();
            // The fixed value "NoAccessToken" marks a connection that has no real session yet.
            identity.AddClaim(new Claim(RamphastosConfig.SessionClaimType, "NoAccessToken"));
            return identity;
        }
    }
}
