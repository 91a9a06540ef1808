/*
 * Gets the current platform's database connection string from the settings service under a fixed
 * key. It keeps results in a per-platform in-memory cache and clears every entry once more than a
 * minute has passed since the last clear.
 */
using System.Collections.Concurrent;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Contexts;
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Client;
using Microsoft.Extensions.Logging;

namespace Selratia.Specify.Infrastructure.Persistence.Contexts;

public class SettingsServiceConnectionStringProvider(
    ILogger<SettingsServiceConnectionStringProvider> log,
    IColibriPlatformProvider platformProvider,
    ISettingsServiceClient settingsServiceClient) : IDbConnectionProvider
{
    private const string SettingsKeySelratiaDatabaseConnection = "SelratiaDatabase";
    private readonly ConcurrentDictionary<string, string> connectionStringCache = new();
    private DateTime lastCacheTime = DateTime.UtcNow;
    private readonly TimeSpan cacheTimeOut = TimeSpan.FromMinutes(1);
    
    public Task<string> GetConnectionStringAsync(CancellationToken ct = default)
    {
        // Expiry applies to all platforms at once, and the clock starts at construction. For
        // example, an entry added at 0:50 is dropped by a call at 1:01.
        if (DateTime.UtcNow - lastCacheTime > cacheTimeOut)
        {
            log.LogDebug("Clearing cache after cache timeout.");
            connectionStringCache.Clear();
            lastCacheTime = DateTime.UtcNow;
        }

        var platformId = platformProvider.GetPlatformId();
        var connectionStringTask = Task.FromResult(
            connectionStringCache.GetOrAdd(platformId, 
                (_) =>
                {
                    // On a cache miss, the settings call runs on the thread pool and is waited on
                    // synchronously. The setting's Value is what gets cached, and the task
                    // returned is already completed.
                    return Task.Run<CustomSetting>(
                            () => settingsServiceClient.GetSetting(platformId, SettingsKeySelratiaDatabaseConnection), ct)
                        .GetAwaiter()
                        .GetResult()
                        .Value;
                }));
        return connectionStringTask;
    }
}
