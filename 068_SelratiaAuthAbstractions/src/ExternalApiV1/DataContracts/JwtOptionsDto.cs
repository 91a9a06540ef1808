/*
 * Bundles the settings used to create a JWT for a platform: the key, algorithm names, optional
 * timeout in seconds, issuer and audience.
 */
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class JwtOptionsDto
    {
        public JwtKeyDto JwtKey { get; set; }
        public string JwtSignatureAlgorithm { get; set; }
        public string JwtDigestAlgorithm { get; set; }
        public int? JwtTimeoutSeconds { get; set; }
        public string JwtIssuer { get; set; }
        public string JwtAudience { get; set; }

        /// <summary>
        /// Copies only issuer, audience and JwtKey; algorithms and timeout are dropped. The new
        /// list holds the same key object, and a null JwtKey gives a one-element list containing
        /// null.
        /// </summary>
        public JwtVerificationOptionsDto GenerateVerificationOptionsDto()
        {
            return new JwtVerificationOptionsDto
            {
                ValidIssuer = JwtIssuer,
                ValidAudience = JwtAudience,
                Keys = new List<JwtKeyDto>{JwtKey}
            };
        }
    }
}
