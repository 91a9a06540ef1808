/*
 * Implements the web platform spectro REST client interface with members that all throw
 * NotImplementedException. The type can be registered and resolved wherever the interface is
 * required, but no login, settings, topic subscription or device call can complete.
 */
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.SpectroServer.Abstraction.Dto;
using JetBrains.Annotations;

namespace Selratia.AspNet;

#pragma warning disable CS1591
[UsedImplicitly]
public class DummyWebPlatformSpectroRestClientService : IWebPlatformSpectroRestClientService
{
    public Task<Tuple<bool, string>> PlatformLoginAsync(CancellationToken cancellationToken = default)
    {
        // These methods are not async, so the exception is thrown at the call itself rather than
        // stored in a returned Task. Code that never awaits the result still sees it.
        throw new NotImplementedException();
    }

    public Task<PlatformSettings> GetPlatformSettingsAsync(CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }

    public Task UpdateTopicSubscriptionAsync(string subscription, string topic, CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }

    public Task DeleteNotUsedTopicSubscriptionAsync(CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }

    public Task<List<WebSpectroDevice>> GetWebSpectroDevicesAsync(Guid colibriUserOid, CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }

    public Task<WebSpectroDevice> GetLastSelectedDeviceAsync(Guid colibriUserOid, CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }

    public Task PutCurrentSelectedDeviceAsync(Guid colibriUserOid, string deviceId, string ramphastosSessionId, CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }
}
#pragma warning restore CS1591
