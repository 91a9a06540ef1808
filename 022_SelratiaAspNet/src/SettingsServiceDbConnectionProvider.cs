/*
 * Resolves the current platform's database connection string from the settings service's
 * ColibriDatabase setting and caches it per platform ID. Despite the async signature, a cache miss
 * blocks on a thread-pool call, and the result is wrapped with Task.FromResult.
 */
using System.Collections.Concurrent;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.SettingsServer.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Selratia.AspNet;

public class SettingsServiceDbConnectionProvider : IDbConnectionProvider
{
    /// <summary>
    /// Static, so every instance shares this cache, while lastCacheTime and the timeout belong to
    /// each instance.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> ConnectionStringCache = new();
    private static readonly HttpClientProvider HttpClientProvider = new();
    private readonly IConfiguration configuration;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly ILogger<SettingsServiceDbConnectionProvider> logger;
    private readonly TimeSpan cacheTimeOut = TimeSpan.FromMinutes(5);
    private DateTime lastCacheTime = DateTime.UtcNow;

    public SettingsServiceDbConnectionProvider(ILogger<SettingsServiceDbConnectionProvider> logger, IConfiguration configuration, IColibriPlatformProvider platformProvider)
    {
        this.logger = logger;
        this.configuration = configuration;
        this.platformProvider = platformProvider;
    }

    public Task<string> GetConnectionStringAsync(CancellationToken ct = default)
    {
        // This clears every platform's entry at once. With the timestamp set at construction, a
        // call six minutes later clears the cache, while a call at four minutes reuses it.
        if (DateTime.UtcNow - lastCacheTime > cacheTimeOut)
        {
            logger.LogDebug("Clearing connection string cache after cache timeout.");
            ConnectionStringCache.Clear();
            lastCacheTime = DateTime.UtcNow;
        }
        var platformId = platformProvider.GetPlatformId();
        return Task.FromResult(ConnectionStringCache.GetOrAdd(platformId, _ =>
        {
            var settingsServiceClient = new SettingsServiceClient(configuration, logger, null, HttpClientProvider);
            // A throwing factory adds nothing to the dictionary. An empty or whitespace ID
            // therefore fails on every call instead of being cached.
            if (string.IsNullOrWhiteSpace(platformId))
            {
                throw new Exception("No platform ID found.");
            }
            var task = Task.Run(() => settingsServiceClient.GetSetting(platformId, "ColibriDatabase", false), ct);
            var setting = task.GetAwaiter().GetResult();
            return setting.Value;
        }));
    }
}
