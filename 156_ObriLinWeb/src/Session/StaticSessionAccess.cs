/*
 * Hands out session access objects outside a hub connection. With an access token it validates the
 * token and reuses the session named by its session claim. Without one it creates an anonymous
 * identity, builds and caches a new session container for it, and returns access to that new
 * session.
 */
using System.Security.Claims;

using Newtonsoft.Json.Linq;

using ObriLin.Core.Logging;
using ObriLin.Web.Helpers;

namespace ObriLin.Web.Session
{
	internal static class StaticSessionAccess
	{
		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(StaticSessionAccess));

		internal static RamphastosSessionAccess GetStaticSessionAccess(string accessToken = null)
		{
			return accessToken != null ? GetStaticSessionAccessExistent(accessToken) : GetStaticSessionAccessNewSession();
		}

		private static RamphastosSessionAccess GetStaticSessionAccessExistent(string accessToken)
		{
			var principal = RamphastosWebConfig.TokenHandler.ValidateToken(accessToken);
			// A principal whose identity is not a ClaimsIdentity yields null instead of an
			// exception.
			if (!(principal.Identity is ClaimsIdentity identity))
			{
				Logger.Error("Could not retrieve identity for the given accessToken.");
				return null;
			}

			var claim = SessionClaimHelper.GetSessionClaim(identity);

			var sessionAccess = new RamphastosSessionAccess(claim.Value);
			return sessionAccess;
		}

		private static RamphastosSessionAccess GetStaticSessionAccessNewSession(string route = null, JObject parameters = null)
		{
			var identity = SessionGenerator.Instance.CreateAnonymousIdentity();
			var claim = SessionClaimHelper.GetSessionClaim(identity);

			// No hub is passed, so the default window model is not initialized and no route is
			// triggered here; route and parameters are always null when reached from
			// GetStaticSessionAccess.
			var container = SessionContainer.CreateNewSessionContainer(route, parameters, claim.Value, null, new ClaimsPrincipal(identity));

			// The session is cached under the claim value, the same id the returned access
			// carries.
			SessionCache.Instance.CacheSession(claim.Value, container);

			// create a access-token for the session
			var sessionAccess = new RamphastosSessionAccess(claim.Value);

			return sessionAccess;
		}
	}
}
