/*
 * Session change reason strings, each equal to its member name.
 */
namespace Selratia.Domain.Constants;

public static class SessionChangeReason
{
    public const string Login = "Login";

    public const string Logout = "Logout";
}
