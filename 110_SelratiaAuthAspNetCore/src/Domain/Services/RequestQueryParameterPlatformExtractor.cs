using Microsoft.AspNetCore.WebUtilities;
using Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// Reads the platform from the "platform" query parameter, for clients that cannot set headers.
/// </summary>
public class RequestQueryParameterPlatformExtractor : IRequestQueryParameterPlatformExtractor
{
    public string? GetPlatform(IHttpContext httpContext)
    {
        var queryString = httpContext.GetRequestQueryString();
        if (string.IsNullOrWhiteSpace(queryString))
            return null;

        var query = QueryHelpers.ParseQuery(queryString);
        if (!query.TryGetValue(SelratiaPlatformConstants.HttpRequestQueryParameterKey, out var values))
            return null;

        return values.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
    }
}
