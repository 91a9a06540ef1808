using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.CustomProperties.Domain.Settings;
using Selratia.SettingsServer.Client;
using JetBrains.Annotations;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Context;

/// <summary>
/// Provides a connection string for the database by querying the Settings Service for the platform-specific setting.
/// </summary>
public class SettingsServiceConnectionStringProvider : IConnectionStringProvider
{
    private readonly IColibriPlatformProvider platformProvider;
    private readonly ISettingsServiceClient settingsServiceClient;
    private readonly IMemoryCache memoryCache;
    private readonly IOptions<CacheSettings> cacheSettingsOptions;

    public SettingsServiceConnectionStringProvider(IColibriPlatformProvider platformProvider, ISettingsServiceClient settingsServiceClient, IMemoryCache memoryCache, IOptions<CacheSettings> cacheSettingsOptions)
    {
        this.platformProvider = platformProvider;
        this.settingsServiceClient = settingsServiceClient;
        this.memoryCache = memoryCache;
        this.cacheSettingsOptions = cacheSettingsOptions;
    }

    /// <summary>
    /// Retrieves the database connection string from the Settings Service.
    /// The connection string is cached based on the configured cache settings.
    /// </summary>
    /// <returns>The database connection string configured for the platform.</returns>
    [NotNull]
    public async Task<string> GetConnectionStringAsync(CancellationToken ct = default)
    {
        // Options are read on each call, so the expiry settings in force when an entry is created
        // are the ones applied to it.
        var cacheSettings = this.cacheSettingsOptions.Value;
        string platformId = this.platformProvider.GetPlatformId();
        // The key carries the platform id, so each platform gets its own cached connection string,
        // for example platform "p1" uses "p1_database".
        var cacheKey = $"{platformId}_database";
        string? connectionString = await this.memoryCache.GetOrCreateAsync(cacheKey, async entry =>
        {
            // An entry expires at the absolute limit even if it keeps being read, and earlier if
            // it goes unread for the sliding period.
            entry.AbsoluteExpiration = DateTimeOffset.UtcNow + cacheSettings.AbsoluteExpiration;
            entry.SetSlidingExpiration(cacheSettings.SlidingExpiration);
            // Only a cache miss reaches the Settings Service; the token is not passed on, so
            // cancelling does not stop this remote call.
            var setting = await this.settingsServiceClient.GetSetting(platformId, "CustomPropertyDatabase", false);
            return setting.Value;
        });
        // The compiler's null warning is suppressed here, but a null setting value still gets
        // cached and returned as null.
        return connectionString!;
    }
}
