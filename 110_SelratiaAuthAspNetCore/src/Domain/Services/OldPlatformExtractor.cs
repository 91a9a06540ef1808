using System.Text.RegularExpressions;
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// The older way of finding the platform: the routes carry it as the path segment after "api"
/// and an optional version, as in "api/{platform}/..." and "api/v1/{platform}/...".
/// </summary>
public class OldPlatformExtractor : IOldPlatformExtractor
{
    private static readonly Regex VersionSegment = new(@"^v\d+(\.\d+)?$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    public string? TryGetPlatformFromRequestPath(string requestPath)
    {
        if (string.IsNullOrWhiteSpace(requestPath))
            return null;

        var segments = requestPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        if (segments.Length < 2 || !string.Equals(segments[0], "api", StringComparison.OrdinalIgnoreCase))
            return null;

        var index = VersionSegment.IsMatch(segments[1]) ? 2 : 1;
        return index < segments.Length ? Uri.UnescapeDataString(segments[index]) : null;
    }
}
