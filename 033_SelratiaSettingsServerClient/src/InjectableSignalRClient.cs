/*
 * Supplies a cache-state source for dependency injection. It builds a SignalRClient from the
 * injected logger and configuration and passes each GetCurrentCacheStateAsync call straight to it.
 * The wrapped client is created once per wrapper instance.
 */
using Selratia.SettingsServer.Client.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Selratia.SettingsServer.Client
{
    public class InjectableSignalRClient : ICacheStateService
    {
        private readonly SignalRClient signalRClient;

        public InjectableSignalRClient(ILogger<InjectableSignalRClient> logger,
                                       IConfiguration configuration)
        {
            this.signalRClient = new SignalRClient(logger, configuration);
        }

        public Task<Guid?> GetCurrentCacheStateAsync(string platform, CancellationToken ct)
            => signalRClient.GetCurrentCacheStateAsync(platform, ct);
    }
}
