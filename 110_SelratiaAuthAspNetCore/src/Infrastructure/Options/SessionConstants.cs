/*
 * Holds the HTTP header key named for the session value.
 */
namespace Selratia.Auth.AspNetCore.Infrastructure.Options;

public static class SessionConstants
{
    public const string SessionHttpHeaderKey = "session";
}
