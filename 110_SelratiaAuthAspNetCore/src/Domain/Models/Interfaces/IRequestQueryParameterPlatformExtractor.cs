/*
 * Reads a platform value from the query parameters, taking the whole context rather than only the
 * request.
 */
namespace Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

public interface IRequestQueryParameterPlatformExtractor
{
    string? GetPlatform(IHttpContext httpContext);
}
