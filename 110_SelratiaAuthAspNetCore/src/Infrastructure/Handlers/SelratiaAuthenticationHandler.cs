using System.Security.Claims;
using System.Text.Encodings.Web;

using Selratia.Auth.AspNetCore.Infrastructure.Options;
using Selratia.Auth.Infrastructure.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Selratia.Auth.AspNetCore.Infrastructure.Handlers;

/// <summary>
/// Admits the user that earlier middleware placed on context.User, and re-wraps its claims under
/// this scheme.
/// </summary>
public class SelratiaAuthenticationHandler : AuthenticationHandler<SelratiaAuthenticationOptions>
{
    private readonly ILogger<SelratiaAuthenticationHandler> log;

    public SelratiaAuthenticationHandler(
        IOptionsMonitor<SelratiaAuthenticationOptions> options,
        ILoggerFactory logger,
        UrlEncoder encoder,
#if NETSTANDARD2_0
        // ASP.NET Core 2.3's handler still takes the clock.
        ISystemClock clock,
        ILogger<SelratiaAuthenticationHandler> log) : base(options, logger, encoder, clock) =>
#else
        ILogger<SelratiaAuthenticationHandler> log) : base(options, logger, encoder) =>
#endif
        this.log = log;

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        try
        {
            var claimsPrincipal = Context.User;

            return Task.FromResult(CreateAuthenticationTicket(claimsPrincipal));
        }
        catch (Exception e)
        {
            log.LogError(e, "auth failed");
            return Task.FromResult(AuthenticateResult.Fail("auth error."))!;
        }
    }

    private AuthenticateResult CreateAuthenticationTicket(ClaimsPrincipal claimsPrincipal)
    {
        // No result lets other schemes or anonymous access proceed; Fail below actively refuses
        // the user.
        if (claimsPrincipal is null)
        {
            log.LogDebug("No session found.");
            return AuthenticateResult.NoResult();
        }

        if (!claimsPrincipal.IsConnectAllowed())
        {
            log.LogDebug("Connect is not allowed.");
            return AuthenticateResult.Fail("Not allowed.");
        }

        var options = Options;

        // Copies only the claims into a single identity, so the original identities and their
        // authentication types are dropped.
        var claimsIdentity = new ClaimsIdentity(claimsPrincipal.Claims, options.AuthenticationType);

        var claimsIdentities = new List<ClaimsIdentity> { claimsIdentity };

        var principal = new ClaimsPrincipal(claimsIdentities);

        var ticket = new AuthenticationTicket(principal, "selratia-auth");

        return AuthenticateResult.Success(ticket);
    }

    protected override Task HandleChallengeAsync(AuthenticationProperties properties)
    {
        // Sends only the status code: no redirect and no WWW-Authenticate header.
        Response.StatusCode = 401;
        return Task.CompletedTask;
    }

    protected override Task HandleForbiddenAsync(AuthenticationProperties properties)
    {
        Response.StatusCode = 403;
        return Task.CompletedTask;
    }
}
