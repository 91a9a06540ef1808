/*
 * Describes the proxy mode, proxy host and port, and optional credentials that the connection
 * settings service takes as input.
 */
namespace Selratia.Framework.Abstractions.ConnectionSettings
{
    public interface IConnectionSettings
    {
        ProxySettingsEnum ProxySettingsEnum { get; set; }
        string Proxy { get; set; }
        int Port { get; set; }
        bool UseSystemCredentials { get; set; }
        string? UserName { get; set; }
        string? Password { get; set; }
    }
}
