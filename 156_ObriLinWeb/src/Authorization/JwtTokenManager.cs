/*
 * Creates signed JWTs from a ClaimsIdentity using RamphastosWebConfig.JwtOptions, and turns tokens
 * back into identities through BelvanoTokenHandler. CreateSerializedToken builds on CreateToken,
 * and GetIdentity logs any failure and returns null instead of throwing.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using ObriLin.Core.Logging;
using ObriLin.Web.Authentication;

namespace ObriLin.Web.Authorization
{
    public static class JwtTokenManager
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(JwtTokenManager));

        public static JwtSecurityToken CreateToken(ClaimsIdentity identity)
        {
            var jwtOptions = RamphastosWebConfig.JwtOptions;

            var now = DateTime.UtcNow;
            var signingKey = new SymmetricSecurityKey(jwtOptions.JwtKey.Key);

            // The key id is set only when non-empty, so a null KeyId and an empty one both leave
            // it unset.
            if (!string.IsNullOrEmpty(jwtOptions.JwtKey.KeyId))
            {
                signingKey.KeyId = jwtOptions.JwtKey.KeyId;
            }

            // Valid from now until now plus JwtTokenLifetime, both in UTC; a one-hour lifetime
            // issued at 10:00 expires at 11:00.
            var jwt = new JwtSecurityToken(jwtOptions.Issuer, jwtOptions.Audience, identity.Claims, now, now.Add(RamphastosWebConfig.JwtTokenLifetime),
                new SigningCredentials(signingKey, jwtOptions.SignatureAlgorithm, jwtOptions.DigestAlgorithm));

            return jwt;
        }

        public static string CreateSerializedToken(ClaimsIdentity identity)
        {
            var jwt = CreateToken(identity);

            var handler = new JwtSecurityTokenHandler();
            string encodedJwt = handler.WriteToken(jwt);
            return encodedJwt;
        }

        public static ClaimsIdentity? GetIdentity(string token)
        {
            // A new handler per call reads the current verification options afresh.
            var handler = new BelvanoTokenHandler();

            try
            {

                var claimsPrincipal = handler.ValidateToken(token);
                return claimsPrincipal.Identity as ClaimsIdentity;
            }
            catch (Exception e)
            {
                Logger.Error("Exception in Authorization", e);
                return null;
            }
        }
    }
}
