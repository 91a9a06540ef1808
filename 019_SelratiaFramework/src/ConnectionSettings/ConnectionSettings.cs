/*
 * Mutable proxy configuration that defaults to the system proxy with system credentials; Proxy and
 * Port are read only for a manual proxy.
 */
using Selratia.Framework.Abstractions.ConnectionSettings;

namespace Selratia.Framework.ConnectionSettings;

public class ConnectionSettings : IConnectionSettings
{
    public string Proxy { get; set; }

    public int Port { get; set; }

    public string UserName { get; set; }

    public string Password { get; set; }

    public bool UseSystemCredentials { get; set; } = true;

    public ProxySettingsEnum ProxySettingsEnum { get; set; } = ProxySettingsEnum.SystemProxy;
}
