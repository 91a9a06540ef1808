/*
 * Holds the session id put into the claim of an identity that was built without a valid access
 * token.
 */
using ObriLin.Core;

namespace ObriLin.Web.Authorization
{
    internal static class BelvanoAccessToken
    {
        internal const string NoAccessTokenSessionId = "NoAccessToken";
    }
}
