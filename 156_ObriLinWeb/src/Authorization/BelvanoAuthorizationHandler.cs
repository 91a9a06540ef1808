/*
 * Runs for every BelvanoAuthorizationRequirement. It takes an access token from the Authorization
 * header or, failing that, from the access_token query parameter. It validates the token with
 * RamphastosWebConfig.TokenHandler and stores the resulting principal in
 * HttpContext.Items["User"], where BelvanoAuthorizationAttribute and BelvanoClaimsIdentityProvider
 * read it. When no token is found or validation fails, it stores a principal whose only claim
 * carries BelvanoAccessToken.NoAccessTokenSessionId instead. The requirement succeeds in every
 * case.
 */
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using ObriLin.Core;

namespace ObriLin.Web.Authorization
{
    public class BelvanoAuthorizationHandler : AuthorizationHandler<BelvanoAuthorizationRequirement>
    {
        private readonly IHttpContextAccessor httpContextAccessor;

        public BelvanoAuthorizationHandler(IHttpContextAccessor httpContextAccessor)
        {
            this.httpContextAccessor = httpContextAccessor;
        }

        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, BelvanoAuthorizationRequirement requirement)
        {
            // Keeps the text after the last space, so "Bearer abc" yields "abc" and a value
            // without spaces is kept whole; with no header the result is null.
            string token = httpContextAccessor?.HttpContext?.Request.Headers["Authorization"].FirstOrDefault()?.Split(' ').Last();
            try
            {
                if (token == null)
                {

                    // The query string is consulted only when the header gave no token, and an
                    // empty parameter is ignored.
                    if (httpContextAccessor?.HttpContext?.Request.Query != null)
                    {
                        var queryParamValue = httpContextAccessor.HttpContext.Request.Query["access_token"];
                        if (!string.IsNullOrEmpty(queryParamValue))
                        {
                            token = queryParamValue;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }


            // An empty header value still gives a non-null empty token, which then fails
            // validation and receives the reconnect identity.
            if (token != null)
            {
                AttachUserToContext(httpContextAccessor.HttpContext, token);
                context.Succeed(requirement);
            }
            else
            {
                AttachReconnectIdentity(httpContextAccessor.HttpContext);
                context.Succeed(requirement);
            }

            return Task.CompletedTask;
        }

        void AttachUserToContext(HttpContext context, string token)
        {
            try
            {
                // Any validation failure, such as an expired or wrongly signed token, falls back
                // to the reconnect identity rather than leaving Items["User"] unset.
                ClaimsPrincipal claimsPrincipal = RamphastosWebConfig.TokenHandler.ValidateToken(token);
                context.Items["User"] = claimsPrincipal;
            }
            catch (System.Exception)
            {
                ClaimsIdentity triggerSignalRReconnectIdentity = CreateTriggerSignalRReconnectIdentity();
                context.Items["User"] = new ClaimsPrincipal(triggerSignalRReconnectIdentity);
            }
        }

        private void AttachReconnectIdentity(HttpContext context)
        {
            ClaimsIdentity triggerSignalRReconnectIdentity = CreateTriggerSignalRReconnectIdentity();
            context.Items["User"] = new ClaimsPrincipal(triggerSignalRReconnectIdentity);
        }

        private ClaimsIdentity CreateTriggerSignalRReconnectIdentity()
        {
            ClaimsIdentity triggerSignalRReconnectIdentity = new ClaimsIdentity();
            triggerSignalRReconnectIdentity.AddClaim(new Claim(RamphastosConfig.SessionClaimType, BelvanoAccessToken.NoAccessTokenSessionId));
            return triggerSignalRReconnectIdentity;
        }
    }
}
