/*
 * Produces the claim that ties running code to its session. The instance method tries, in order,
 * an explicit session id, then the session claim on the principal from the claims identity
 * provider, then the execution context's session id. The static helpers build a claim from an id
 * or pick one out of a ClaimsIdentity by RamphastosConfig.SessionClaimType.
 */
using System;
using System.Linq;
using System.Security;
using System.Security.Claims;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Threading;
using ObriLin.Web.Authorization;

namespace ObriLin.Web.Helpers
{
    public class SessionClaimHelper : ISessionClaimHelper
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(SessionClaimHelper));
        
        
        private IClaimsIdentityProvider claimsIdentityProvider;

        public SessionClaimHelper(IClaimsIdentityProvider claimsIdentityProvider)
        {
            this.claimsIdentityProvider = claimsIdentityProvider;
        }

        public Claim GetSessionClaim(string sessionId = null)
        {
            // An explicit id takes precedence and is wrapped without any check.
            if (sessionId != null)
            {
                return CreateSessionClaim(sessionId);
            }
            else
            {
                var optClaimsPrincipal = claimsIdentityProvider?.GetClaimsPrincipal();
                if (optClaimsPrincipal != null)
                {
                    var claimsIdentity = optClaimsPrincipal.Identity as ClaimsIdentity;
                    // A principal whose identity is not a ClaimsIdentity is rejected.
                    if (claimsIdentity == null)
                        throw new SecurityException();
                    
                    return GetSessionClaim(claimsIdentity);
                }
                else
                {
                    // Reached only when there is no provider or it returns no principal.
                    var context = RamphastosExecutionContext.GetExecutionContextData();
                    if (context?.SessionId != null)
                    {
                        // A string argument selects the instance overload again, which then takes
                        // its first branch.
                        return GetSessionClaim(context.SessionId);
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            "Could not obtain sessionId. Code seems not to be executed with BelvanoExecutionContext.");
                    }
                }
            }

        }
        
        public static Claim CreateSessionClaim(string sessionId)
        {
            return new Claim(RamphastosConfig.SessionClaimType, sessionId);
        }

        public static Claim GetSessionClaim(ClaimsIdentity user)
        {

            var belvanoSessionClaims = user.Claims.Where(c => c.Type == RamphastosConfig.SessionClaimType).ToArray();
            // An identity without a matching claim is treated as a security failure.
            if (belvanoSessionClaims.Length == 0)
            {
                Logger.Error("No session claim has been set for this connection");
                throw new SecurityException("No session claim has been set for this connection");
            }
            if (belvanoSessionClaims.Length > 1)
            {
                Logger.Warn(
                    "The ClaimsIdentity for the session has more the one belvano session claim." +
                    "Please check whether you have to set a custom session claims type in BelvanoConfig.SessionClaimType.");
            }


            // When several claims match, only a warning is logged and the first one in claim order
            // is returned.
            var claim = belvanoSessionClaims[0];
            return claim;

        }
    }
}
