using Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// Reads the platform from the "platform" request header; header names are matched without
/// regard to case, as HTTP defines them.
/// </summary>
public class RequestHeaderPlatformExtractor : IRequestHeaderPlatformExtractor
{
    public string? GetPlatform(IHttpRequest httpRequest)
    {
        foreach (var header in httpRequest.Headers.Values)
        {
            if (!string.Equals(header.Key, SelratiaPlatformConstants.HttpRequestHeaderKey, StringComparison.OrdinalIgnoreCase))
                continue;

            var platform = header.Value.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));
            if (platform != null)
                return platform;
        }

        return null;
    }
}
