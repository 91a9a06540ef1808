/*
 * Produces session keys from the configured session id generator and wraps a fresh key in an
 * anonymous identity holding one session claim. The identity has no authentication type, so its
 * IsAuthenticated is false.
 */
using System.Security.Claims;

using ObriLin.Core;

namespace ObriLin.Web.Session
{
    /// <summary>
    /// This generator creates session keys and anonymous session identities.
    /// </summary>
    internal class SessionGenerator
    {
        internal static readonly SessionGenerator Instance = new SessionGenerator();

        public ClaimsIdentity CreateAnonymousIdentity()
        {
            var identity = new ClaimsIdentity();
            identity.AddClaim(CreateAnonymousSessionClaim());

            return identity;
        }

        public Claim CreateAnonymousSessionClaim()
        {
            return new Claim(RamphastosConfig.SessionClaimType, CreateSessionKey());
        }

        public string CreateSessionKey()
        {
            var sessionKey = RamphastosConfig.SessionIdGenerator.CreateUniqueSessionId();

            return sessionKey;
        }
    }
}
