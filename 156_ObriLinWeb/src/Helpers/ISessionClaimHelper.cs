/*
 * Builds the claim that carries a session id; the id argument is optional.
 */
using System.Security.Claims;

namespace ObriLin.Web.Helpers
{
    public interface ISessionClaimHelper
    {
        Claim GetSessionClaim(string sessionId = null);
    }
}
