/*
 * Holds the authentication scheme name as a single shared constant.
 */
namespace Selratia.Auth.AspNetCore.Infrastructure.Options;

public static class AuthOptionConstants
{
    public const string Scheme = "selratia-auth";
}
