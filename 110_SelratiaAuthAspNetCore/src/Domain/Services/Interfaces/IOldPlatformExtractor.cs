/*
 * Derives a platform from a request path string; the nullable result lets it report no platform.
 */
namespace Selratia.Auth.AspNetCore.Domain.Services.Interfaces;

public interface IOldPlatformExtractor
{
    public string? TryGetPlatformFromRequestPath(string requestPath);
}
