using Microsoft.AspNetCore.Authentication;

namespace Selratia.Auth.AspNetCore.Infrastructure.Options;

/// <summary>
/// Options for the "selratia-auth" scheme; the handler uses AuthenticationType as the
/// authentication type of the identity it builds.
/// </summary>
public class SelratiaAuthenticationOptions : AuthenticationSchemeOptions
{
    public string Scheme => "selratia-auth";
    public string AuthenticationType = "selratia-auth";
}
