using Selratia.Auth.AspNetCore.Infrastructure.Handlers;
using Selratia.Auth.AspNetCore.Infrastructure.Options;
using Microsoft.AspNetCore.Authentication;

namespace Selratia.Auth.AspNetCore.Infrastructure.Extensions;

public static class SelratiaAuthenticationBuilderExtensions
{
    /// <summary>
    /// The scheme name must match the "selratia-auth" name used for the handler's tickets.
    /// </summary>
    public static AuthenticationBuilder AddSelratiaAuthenticationOptions(this AuthenticationBuilder authenticationBuilder, Action<SelratiaAuthenticationOptions> options) =>
        authenticationBuilder.AddScheme<SelratiaAuthenticationOptions,
            SelratiaAuthenticationHandler>("selratia-auth", options);
}
