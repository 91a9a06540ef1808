/*
 * Defines the request operations the auth code needs without tying it to ASP.NET Core: reading
 * tokens, path and query, storing the user principal, and reaching the request.
 */
using System.Security.Claims;

namespace Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

public interface IHttpContext
{
    string? GetTokenFromAuthorizationHeader();
    string? GetAccessTokenFromQuery();
    string? GetRequestPathValue();
    string? GetRequestQueryString();
    void SetUserItem(ClaimsPrincipal claimsPrincipal);
    ClaimsPrincipal? GetUserItem();
    IHttpRequest GetRequest();
}
