/*
 * Fixed string keys and values for the server API; GrantTypeKey with PasswordGrantTypeValue gives
 * the OAuth pair grant_type=password.
 */
namespace Selratia.SpectroServer.Abstraction.Constants;

public static class SpectroServerApiConstants
{
    public const string UserNameKey = "username";
    public const string PasswordKey = "password";
    public const string RamphastosSessionIdKey = "ramSessionId";
    public const string ClientSecretKey = "clientSecret";
    public const string GrantTypeKey = "grant_type";
    /// <summary>
    /// Same text as PasswordKey but a separate constant: PasswordKey names a field, while this is
    /// the grant type's value.
    /// </summary>
    public const string PasswordGrantTypeValue = "password";
    public const string PlatformKey = "platform";
    public const string PlatformSecretKey = "platformSecret";
    public const string WebAppUrlKey = "webAppUrl";
}
