/*
 * Expected issuer and audience plus a list of keys; unlike JwtOptionsDto, it can hold several
 * keys.
 */
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class JwtVerificationOptionsDto
    {
        public string ValidIssuer { get; set; }
        public string ValidAudience { get; set; }
        public IList<JwtKeyDto> Keys { get; set; }
    }
}
