using System.Net.Http.Headers;
using Selratia.Auth.AspNetCore.Domain.Services;

namespace Selratia.Auth.AspNetCore.Infrastructure.Extensions;

/// <summary>
/// Puts the caller's token and platform on an outgoing request, in the headers the Selratia auth
/// middleware of the called service reads.
/// </summary>
public static class HttpRequestHeadersExtensions
{
    public static void AddColibriJwt(this HttpRequestHeaders headers, string token) =>
        headers.Authorization = new AuthenticationHeaderValue("Bearer", token);

    public static void AddColibriPlatform(this HttpRequestHeaders headers, string platform) =>
        headers.Add(SelratiaPlatformConstants.HttpRequestHeaderKey, platform);
}
