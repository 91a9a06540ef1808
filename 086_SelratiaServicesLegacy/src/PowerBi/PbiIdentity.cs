/*
 * Pairs a user name with a list of roles, and wraps one fixed token string as an Azure.Core
 * TokenCredential.
 */
namespace Selratia.Services.Legacy.PowerBi;

internal class PbiIdentity
{
    /// <summary>
    /// Wraps the single role in a new one-item list. A null role still gives a non-null list, so
    /// IsValid can pass.
    /// </summary>
    public PbiIdentity(string username, string role)
    {
        Username = username;
        Roles = [role];
    }

    public PbiIdentity(string username, List<string> roles)
    {
        Username = username;
        Roles = roles;
    }

    public string Username { get; }
    public List<string> Roles { get; }

    /// <summary>
    /// Requires a non-blank name and a non-null list. An empty list still passes: ("user", new
    /// List&lt;string&gt;()) is valid.
    /// </summary>
    public bool IsValid() => !string.IsNullOrWhiteSpace(Username) && Roles != null;
}

internal class StaticAccessTokenCredential(string token) : Azure.Core.TokenCredential
{
    /// <summary>
    /// The expiry is fixed once, one hour after construction. Both overloads return this same token
    /// whatever scopes are requested, and the token is never refreshed.
    /// </summary>
    private readonly Azure.Core.AccessToken _accessToken = new(token, DateTimeOffset.UtcNow.AddHours(1));

    public override Azure.Core.AccessToken GetToken(Azure.Core.TokenRequestContext requestContext, CancellationToken cancellationToken)
    {
        return _accessToken;
    }

    public override ValueTask<Azure.Core.AccessToken> GetTokenAsync(Azure.Core.TokenRequestContext requestContext, CancellationToken cancellationToken)
    {
        return new ValueTask<Azure.Core.AccessToken>(_accessToken);
    }
}
