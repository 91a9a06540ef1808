/*
 * Names of the header and query parameter that carry the platform; both are "platform".
 */
namespace Selratia.Auth.AspNetCore.Domain.Services;

public static class SelratiaPlatformConstants
{
    public const string HttpRequestHeaderKey = "platform";
    public const string HttpRequestQueryParameterKey = "platform";
}
