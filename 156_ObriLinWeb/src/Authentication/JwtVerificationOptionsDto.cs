/*
 * Carries the accepted issuer, audience and signing keys that BelvanoTokenHandler copies into its
 * TokenValidationParameters. Keys must be non-null when that handler is constructed, because it
 * projects them with Select.
 */
using System.Collections.Generic;

namespace ObriLin.Web.Authentication
{
    public class JwtVerificationOptionsDto
    {
        /// <summary>
        /// Gets or sets the issuer.
        /// </summary>
        /// <value>The issuer.</value>
        public string ValidIssuer { get; set; }

        /// <summary>
        /// Gets or sets the audience.
        /// </summary>
        /// <value>The audience.</value>
        public string ValidAudience { get; set; }

        /// <summary>
        /// Returns the keys that were used to sign the tokens with.
        /// </summary>
        /// <value>The jwt keys.</value>
        public IList<JwtKeyDto> Keys { get; set; }
    }
}
