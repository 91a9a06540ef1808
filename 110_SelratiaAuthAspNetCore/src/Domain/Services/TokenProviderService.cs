using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// Holds the caller's token for one request scope: TokenProviderMiddleware stores it, the JWT
/// middleware and outgoing service calls read it.
/// </summary>
public class TokenProviderService : ITokenProviderService
{
    public string? Token { get; set; }
}
