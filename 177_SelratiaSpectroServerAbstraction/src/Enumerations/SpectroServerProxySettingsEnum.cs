/*
 * Selects the proxy mode: none, system or manual; NoProxy is the zero default.
 */
namespace Selratia.SpectroServer.Abstraction.Enumerations;

public enum SpectroServerProxySettingsEnum
{
    NoProxy = 0,
    SystemProxy = 1,
    ManualProxy = 2
}
