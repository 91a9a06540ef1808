using System.Collections.Concurrent;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Selratia.SettingsServer.Abstractions;
using Selratia.SettingsServer.Client.Configuration;

namespace Selratia.SettingsServer.Client.SignalR
{
    /// <summary>
    /// Follows the settings server's hub: joins the group of each platform asked for and gives
    /// that platform a new cache state whenever the server sends ClearCacheAsync for it, or when the
    /// connection had to be made again (messages may have been missed meanwhile).
    /// Without a reachable hub the state is null, so the client relies on its cache expiry.
    /// </summary>
    public class SignalRClient : ICacheStateService
    {
        private readonly ILogger logger;
        private readonly ClientConfig clientConfig;
        private readonly SemaphoreSlim connectionLock = new(1, 1);
        private readonly ConcurrentDictionary<string, Guid> states = new();
        private HubConnection? connection;
        private volatile bool connected;

        public SignalRClient(ILogger logger, IConfiguration configuration)
            : this(logger, new NetCoreConfigurationReader(configuration).ProcessConfiguration())
        {
        }

        public SignalRClient(ILogger logger, ClientConfig clientConfig)
        {
            this.logger = logger;
            this.clientConfig = clientConfig;
        }

        public async Task<Guid?> GetCurrentCacheStateAsync(string platform, CancellationToken ct)
        {
            if (string.IsNullOrEmpty(clientConfig.ApplicationUri))
            {
                return null;
            }

            try
            {
                await connectionLock.WaitAsync(ct).ConfigureAwait(false);
                try
                {
                    var hub = connection ??= CreateConnection();
                    if (!connected)
                    {
                        // Groups are per connection, so a new connection joins every group anew.
                        states.Clear();
                        await hub.StartAsync(ct).ConfigureAwait(false);
                        connected = true;
                    }

                    if (!states.ContainsKey(platform))
                    {
                        await hub.InvokeAsync(SignalRConstants.JoinGroupCommand, platform, ct).ConfigureAwait(false);
                        states[platform] = Guid.NewGuid();
                    }
                }
                finally
                {
                    connectionLock.Release();
                }

                return states.TryGetValue(platform, out var state) ? state : null;
            }
            catch (Exception e) when (!ct.IsCancellationRequested)
            {
                logger.LogWarning(e, "Settings server hub not reachable; no cache state for '{Platform}'.", platform);
                return null;
            }
        }

        private HubConnection CreateConnection()
        {
            var url = clientConfig.ApplicationUri!.TrimEnd('/') + SignalRConstants.SignalREndpoint;
            var hub = new HubConnectionBuilder()
                .WithUrl(url, options =>
                {
                    if (!string.IsNullOrWhiteSpace(clientConfig.ApiKey))
                    {
                        options.Headers["x-api-key"] = clientConfig.ApiKey!;
                    }
                })
                .Build();

            hub.On<string>(SignalRConstants.ClearCacheCommand, platformId =>
            {
                // Only platforms this client follows are tracked.
                if (states.ContainsKey(platformId))
                {
                    states[platformId] = Guid.NewGuid();
                }
            });
            hub.Closed += _ =>
            {
                connected = false;
                return Task.CompletedTask;
            };
            return hub;
        }
    }
}
