/*
 * Wraps JwtSecurityTokenHandler to check access tokens against the issuer, audience and symmetric
 * keys in RamphastosWebConfig.JwtOptions. Token creation goes to JwtTokenManager, which signs with
 * those same options.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using ObriLin.Web.Authorization;

namespace ObriLin.Web.Authentication
{
    public class BelvanoTokenHandler
    {
        protected JwtSecurityTokenHandler Handler = new JwtSecurityTokenHandler();
        public TokenValidationParameters TokenValidationParameters { get; private set; }

        public BelvanoTokenHandler()
        {
            // Read once at construction, so later changes to RamphastosWebConfig.JwtOptions reach
            // only new instances. Each key keeps its KeyId, so a token's key id can select the
            // right key among several.
            TokenValidationParameters = new TokenValidationParameters()
            {
                ValidIssuer = RamphastosWebConfig.JwtOptions.JwtVerificationOption.ValidIssuer,
                ValidAudience = RamphastosWebConfig.JwtOptions.JwtVerificationOption.ValidAudience,
                ValidateIssuer = true,
                ValidateAudience = true,
                IssuerSigningKeys = RamphastosWebConfig.JwtOptions.JwtVerificationOption.Keys.Select(x => new SymmetricSecurityKey(x.Key)
                {
                    KeyId = x.KeyId
                }).ToList()
            };

        }

        public virtual ClaimsPrincipal ValidateToken(string accessToken)
        {
            // Throws when the signature, issuer, audience or, by the library default, the lifetime
            // does not check out; JwtTokenManager.GetIdentity catches this.
            var claimsPrincipal = Handler.ValidateToken(accessToken, TokenValidationParameters, out var validatedToken);
            return claimsPrincipal;
        }

        public virtual string WriteToken(ClaimsIdentity identity)
        {
            string accessToken = JwtTokenManager.CreateSerializedToken(identity);
            return accessToken;
        }
    }
}
