using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Selratia.Auth.AspNetCore.Infrastructure.Options;

namespace Selratia.Auth.AspNetCore.Infrastructure.Extensions;

/// <summary>
/// Reads the auth data of a request (bearer token, access_token query value, session header,
/// path, query) and keeps the authenticated user on the context.
/// </summary>
public static class HttpContextExtensions
{
    private const string BearerPrefix = "Bearer ";
    private const string AccessTokenQueryKey = "access_token";

    /// <summary>
    /// The token of an "Authorization: Bearer ..." header, or null.
    /// </summary>
    public static string? GetTokenFromAuthorizationHeader(this HttpContext context)
    {
        string? authorization = context.Request.Headers["Authorization"];
        if (string.IsNullOrWhiteSpace(authorization) || !authorization.StartsWith(BearerPrefix, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        var token = authorization.Substring(BearerPrefix.Length).Trim();
        return token.Length == 0 ? null : token;
    }

    /// <summary>
    /// The access_token query value, which clients that cannot set headers (WebSockets) send, or null.
    /// </summary>
    public static string? GetAccessTokenFromQuery(this HttpContext context)
    {
        string? token = context.Request.Query[AccessTokenQueryKey];
        return string.IsNullOrWhiteSpace(token) ? null : token;
    }

    public static string? GetRequestPathValue(this HttpContext context) => context.Request.Path.Value;

    public static string? GetRequestQueryString(this HttpContext context) => context.Request.QueryString.Value;

    /// <summary>
    /// Makes the principal the request's user, which the authentication handler then checks.
    /// </summary>
    public static void SetUserItem(this HttpContext context, ClaimsPrincipal claimsPrincipal) => context.User = claimsPrincipal;

    public static ClaimsPrincipal GetUserItem(this HttpContext context) => context.User;

    /// <summary>
    /// The session id of the "session" request header, or null.
    /// </summary>
    public static string? GetSelratiaSessionId(this IHeaderDictionary headers)
    {
        string? sessionId = headers[SessionConstants.SessionHttpHeaderKey];
        return string.IsNullOrWhiteSpace(sessionId) ? null : sessionId;
    }
}
