/*
 * Default JWT settings: fixed issuer and audience strings, HMAC-SHA256 signing with a SHA-256
 * digest, and one symmetric key. The verification options are built from these same values, so
 * tokens signed with them also verify.
 */
using System.Collections.Generic;
using ObriLin.Core;
using ObriLin.Web.Authorization;

namespace ObriLin.Web.Authentication
{
    public class BelvanoDefaultJwtOptions : BelvanoJwtOptions
    {
        /// <summary>
        /// Generated once when the type initializes, so the key lasts only as long as the process;
        /// 32 bytes gives a 256-bit HMAC key.
        /// </summary>
        private static readonly byte[] InitialRandomKeyBytes = RandomBytes.Create(32);

        public override string Issuer { get; } = "www.belvano.belvano";

        public override string Audience { get; } = "www.belvano.belvano";

        public override string SignatureAlgorithm { get; } = "http://www.w3.org/2001/04/xmldsig-more#hmac-sha256";

        public override string DigestAlgorithm { get; } = "http://www.w3.org/2001/04/xmlenc#sha256";

        public override JwtKeyDto JwtKey => new JwtKeyDto(InitialRandomKeyBytes);

        /// <summary>
        /// Built anew on each read, holding the same single key with a null KeyId as JwtKey.
        /// </summary>
        public override JwtVerificationOptionsDto JwtVerificationOption => new JwtVerificationOptionsDto
        {
            ValidIssuer = Issuer,
            ValidAudience = Audience,
            Keys = new List<JwtKeyDto> { JwtKey }
        };
    }
}
