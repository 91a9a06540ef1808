/*
 * Adapts ASP.NET Core's HttpContext, HttpRequest and header dictionary to the framework-neutral
 * interfaces. SelratiaHttpContext forwards each call to extension methods on the wrapped
 * HttpContext. GetRequest builds a new SelratiaHttpRequest, which wraps the live header dictionary
 * in SelratiaHttpHeaders. Headers are only copied out when Values is read.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Selratia.Auth.AspNetCore.Domain.Models.Interfaces;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;

namespace Selratia.Auth.AspNetCore.Domain.Models;

public class SelratiaHttpContext(HttpContext httpContext) : IHttpContext
{
    /// <summary>
    /// Kept internal so SelratiaRequestDelegate can unwrap the original context when passing the
    /// request on.
    /// </summary>
    internal HttpContext HttpContext { get; } = httpContext;

    public string? GetTokenFromAuthorizationHeader() => HttpContext.GetTokenFromAuthorizationHeader();

    public string? GetAccessTokenFromQuery() => HttpContext.GetAccessTokenFromQuery();

    public string? GetRequestPathValue() => HttpContext.GetRequestPathValue();

    public string? GetRequestQueryString() => HttpContext.GetRequestQueryString();

    public void SetUserItem(ClaimsPrincipal claimsPrincipal)
    {
        HttpContext.SetUserItem(claimsPrincipal);
    }

    public ClaimsPrincipal GetUserItem()
    {
        return HttpContext.GetUserItem();
    }

    public IHttpRequest GetRequest()
    {
        // Builds a fresh wrapper on every call, so two calls return different objects.
        return new SelratiaHttpRequest(HttpContext.Request);
    }
}

public class SelratiaHttpHeaders(IHeaderDictionary headerDictionary) : IHttpHeaders
{
    /// <summary>
    /// Each read copies every header into a new Dictionary, which uses the default case-sensitive
    /// comparer, unlike the framework's case-insensitive header collection. As a result, lookups
    /// must match the stored casing, and later header changes don't appear in a copy already taken.
    /// </summary>
    public IReadOnlyDictionary<string, StringValues> Values => new Dictionary<string, StringValues>(headerDictionary);
}

public class SelratiaHttpRequest : IHttpRequest
{
    public SelratiaHttpRequest(HttpRequest httpRequest)
    {
        Headers = new SelratiaHttpHeaders(httpRequest.Headers);
    }

    public IHttpHeaders Headers { get; }
}
