/*
 * Options for the API-key scheme. Both the scheme name and the identity's authentication type
 * default to the shared scheme constant.
 */
using Microsoft.AspNetCore.Authentication;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public class ApiKeyAuthenticationOptions : AuthenticationSchemeOptions
    {
        public string Scheme => Defaults.Scheme;
        
        public string AuthenticationType = Defaults.Scheme;
    }
}
