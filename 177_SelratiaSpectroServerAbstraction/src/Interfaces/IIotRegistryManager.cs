/*
 * Looks up, adds and removes devices by id in a registry reached through the given connection
 * string; each call is asynchronous and takes a cancellation token, and get and add return an
 * IIotDevice.
 */
namespace Selratia.SpectroServer.Abstraction.Interfaces;

public interface IIotRegistryManager
{
    Task<IIotDevice> GetDeviceAsync(string deviceId, string iotConnectionString,
        CancellationToken cancellationToken);

    Task<IIotDevice> AddDeviceAsync(string deviceId, string iotConnectionString, CancellationToken cancellationToken);
    Task RemoveDeviceAsync(string deviceId, string iotConnectionString, CancellationToken cancellationToken);
}
