/*
 * Abstract JWT settings, read through RamphastosWebConfig.JwtOptions. JwtTokenManager signs tokens
 * with the issuer, audience, algorithms and JwtKey, while BelvanoTokenHandler checks them with
 * JwtVerificationOption. An implementation must keep the two consistent for its tokens to verify.
 */
using ObriLin.Core;
using ObriLin.Web.Authentication;

namespace ObriLin.Web.Authorization
{
    public abstract class BelvanoJwtOptions
    {
        public abstract string Issuer { get; }

        public abstract string Audience { get; }

        public abstract string SignatureAlgorithm { get; }

        public abstract string DigestAlgorithm { get; }

        /// <summary>
        /// Returns the key used for token handling and the key "key Id".
        /// </summary>
        public abstract JwtKeyDto JwtKey { get; }

        /// <summary>
        /// Returns the content used for verification and verification key ids.
        /// </summary>
        public abstract JwtVerificationOptionsDto JwtVerificationOption { get; }
    }
}
