/*
 * Reads a platform value from a request's headers; the nullable result lets it report no platform.
 */
namespace Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

public interface IRequestHeaderPlatformExtractor
{
    string? GetPlatform(IHttpRequest httpRequest);
}
