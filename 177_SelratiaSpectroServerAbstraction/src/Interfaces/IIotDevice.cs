/*
 * Exposes a device's id and its primary symmetric authentication key as strings.
 */
namespace Selratia.SpectroServer.Abstraction.Interfaces;

public interface IIotDevice
{
    string TryGetDeviceId();
    string TryGetAuthenticationSymmetricKeyPrimaryKey();
}
