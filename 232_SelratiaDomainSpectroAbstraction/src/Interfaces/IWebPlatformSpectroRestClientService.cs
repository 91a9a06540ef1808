/*
 * Client contract for a web platform: log in, read platform settings, and update or delete topic
 * subscriptions. It can also list a user's spectro devices, read the last selected one and store
 * the current selection. Every call takes an optional cancellation token.
 */
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.SpectroServer.Abstraction.Dto;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.SpectroAbstraction.Interfaces
{
    public interface IWebPlatformSpectroRestClientService
    {
        Task<Tuple<bool, string>> PlatformLoginAsync(CancellationToken cancellationToken = default);
        Task<PlatformSettings> GetPlatformSettingsAsync(CancellationToken cancellationToken = default);
        Task UpdateTopicSubscriptionAsync(string subscription, string topic, CancellationToken cancellationToken = default);
        Task DeleteNotUsedTopicSubscriptionAsync(CancellationToken cancellationToken = default);
        Task<List<WebSpectroDevice>> GetWebSpectroDevicesAsync(Guid colibriUserOid, CancellationToken cancellationToken = default);
        Task<WebSpectroDevice> GetLastSelectedDeviceAsync(Guid colibriUserOid, CancellationToken cancellationToken = default);
        /// <summary>
        /// The device is given here as an id string, while the read methods return full
        /// WebSpectroDevice objects. This call also takes a separate session id.
        /// </summary>
        Task PutCurrentSelectedDeviceAsync(Guid colibriUserOid, string deviceId, string ramphastosSessionId, CancellationToken cancellationToken = default);
    }
}
