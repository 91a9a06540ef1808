/*
 * Adapts SettingsServiceClient to dependency injection. The constructor takes configuration, a
 * typed logger, a cache-state service and an HTTP client provider, and builds one inner client
 * from them. Every ISettingsServiceClient member passes its arguments unchanged to that client.
 * Because the inner client is built with its configuration-reading constructor, credentials and
 * endpoints are read from IConfiguration once, at construction time. The inner client's
 * semaphores, cache and stored cache states belong to this wrapper instance, so callers share a
 * cache only when they share the wrapper.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Selratia.SettingsServer.Client
{
    public class InjectableSettingsServiceClient : ISettingsServiceClient
    {
        private readonly SettingsServiceClient settingsServiceClient;

        public InjectableSettingsServiceClient(IConfiguration configuration,
                                               ILogger<InjectableSettingsServiceClient> logger,
                                               ICacheStateService cacheStateService,
                                               IHttpClientProvider httpClientProvider)
        {
            settingsServiceClient =
                new SettingsServiceClient(configuration, logger, cacheStateService, httpClientProvider);
        }

        public Task<bool> HasAuthorizedConnection() => settingsServiceClient.HasAuthorizedConnection();

        public Task<List<CustomSetting>> GetSettings(string platformId, bool forceLoad = false) =>
            settingsServiceClient.GetSettings(platformId, forceLoad);

        public Task Update(string platformId, string settingIdentifier, string overrideValue) =>
            settingsServiceClient.Update(platformId, settingIdentifier, overrideValue);

        public Task<CustomSetting?> TryGetSetting(string platformId, string settingId, bool forceLoad = false) =>
            settingsServiceClient.TryGetSetting(platformId, settingId, forceLoad);

        public Task<CustomSetting> GetSetting(string platformId, string settingId, bool forceLoad = false) =>
            settingsServiceClient.GetSetting(platformId, settingId, forceLoad);

        public Task<List<string>> GetPlatformIds(string settingId) => settingsServiceClient.GetPlatformIds(settingId);
    }
}
