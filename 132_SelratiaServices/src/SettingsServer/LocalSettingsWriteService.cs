/*
 * Writes override values for database connections, service URLs, JWT options, Application Insights
 * and the log level to the settings server under the current platform id. Each public method
 * resolves the platform id through a newly created IColibriPlatformProvider and gets a
 * SettingsServiceClient from GetClient. GetClient builds one client per settings-service URL taken
 * from IApplicationRichClient and caches it per instance. Updates are awaited one after another,
 * except the JWT options, which are sent concurrently. Failures are not turned into nulls here:
 * client construction errors are logged and rethrown, and update errors reach the caller.
 */
#nullable enable

using System.Collections.Concurrent;

using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Services.Logger;
using Selratia.SettingsServer.Client;
using Selratia.SettingsServer.Client.SignalR;

using Backend = Selratia.SettingsServer.Client;
using SettingsServiceClient = Selratia.SettingsServer.Client.SettingsServiceClient;

namespace Selratia.Services.SettingsServer;

/// <summary>
/// This service encapsulates the specific access to the local settings server. The local settings server is usually represented by the POS-DB connection.
/// </summary>
/// <seealso cref="Colibri.Domain.Interfaces.Biz.ILocalSettingsWriteService" />
public class LocalSettingsWriteService : ILocalSettingsWriteService
{
    #region fields
    /// <summary>
    /// Static, so every instance and every cached client shares one HTTP client provider.
    /// </summary>
    private static readonly HttpClientProvider HttpClientProvider = new();

    private readonly IConfigurationManager configurationManager;
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Maps a settings-service URL to its client. It is only read and written inside the lock in
    /// GetClient.
    /// </summary>
    private readonly ConcurrentDictionary<string, SettingsServiceClient> dictionary = new();
    /// <summary>
    /// Makes the lookup and creation in GetClient one step, so two callers cannot build two clients
    /// for the same URL.
    /// </summary>
    private readonly object dictionaryLock = new();
    #endregion

    #region ctor
    public LocalSettingsWriteService(
        IConfigurationManager configurationManager,
        IObjectFactory objectFactory,
        IColibriLoggerSingleton logger)
    {
        this.configurationManager = configurationManager;
        this.objectFactory = objectFactory;
        this.logger = logger;
    }

    #endregion

    #region ILocalSettingsWriteService
    /// <summary>
    /// Writes the same non-privileged connection string to two keys in order. If the first update
    /// throws, the second is never sent.
    /// </summary>
    public async Task OverrideDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        var client = GetClient();
        var connectionString = colibriDbConnection.ConnectionString;
        await client.Update(platformId, @"ColibriDatabase", connectionString).ConfigureAwait(false);
        await client.Update(platformId, @"CustomPropertyDatabase", connectionString).ConfigureAwait(false);
    }

    public async Task OverrideColorHubFrontendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"PosFrontendUrl", url).ConfigureAwait(false);
    }

    public async Task OverrideColorHubBackendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"PosBackendUrl", url).ConfigureAwait(false);
    }

    #region Obsolete
    /// <summary>
    /// Like the other methods in this region, this delegates to the private overload, which stores
    /// ConnectionStringPrivileged under the named key, unlike the public overload above.
    /// </summary>
    [Obsolete("Use overload with cancellation token")]
    public async Task OverrideMatchDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
    {
        await OverrideDatabaseConnectionAsync(colibriDbConnection, @"MatchDatabase");
    }

    [Obsolete("Use overload with cancellation token")]
    public async Task OverrideScientificEngineDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
    {
        await OverrideDatabaseConnectionAsync(colibriDbConnection, @"SeDatabase");
    }

    [Obsolete("Use overload with cancellation token")]
    public async Task OverrideColorHubDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
    {
        await OverrideDatabaseConnectionAsync(colibriDbConnection, @"PosDatabase");
    }

    [Obsolete("Use overload with cancellation token")]
    public async Task OverrideBrandAndDesignDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
    {
        await OverrideDatabaseConnectionAsync(colibriDbConnection, @"BrandAndDesignDatabase");
    }

    [Obsolete("Use overload with cancellation token")]
    public async Task OverrideEvaluationDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
    {
        await OverrideDatabaseConnectionAsync(colibriDbConnection, @"EvaluationDatabase");
    }
    #endregion Obsolete

    /// <summary>
    /// All six updates start before any is awaited. WhenAll waits for every one and faults if any
    /// fails, so a failure can leave some JWT keys updated and others not.
    /// </summary>
    public async Task OverrideJwtOptionsAsync(JwtOptionsDto jwtOptionsDto, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        var client = GetClient();
        var tasks = new Task[]{ 
            client.Update(platformId, @"JwtSecretBase64", jwtOptionsDto.JwtKey.KeyBase64), 
            client.Update(platformId, @"JwtSignatureAlgorithm", jwtOptionsDto.JwtSignatureAlgorithm), 
            client.Update(platformId, @"JwtDigestAlgorithm", jwtOptionsDto.JwtDigestAlgorithm), 
            client.Update(platformId, @"JwtIssuer", jwtOptionsDto.JwtIssuer), 
            client.Update(platformId, @"JwtAudience", jwtOptionsDto.JwtAudience), 
            client.Update(platformId, @"JwtTimeoutSeconds", jwtOptionsDto.JwtTimeoutSeconds!.ToString()), 
        };

        await Task.WhenAll(tasks);
    }

    /// <summary>
    /// Does nothing when the configuration holds no connection string, so any value already on the
    /// server stays unchanged.
    /// </summary>
    public async Task OverrideColorHubApplicationInsightKeyFromConfigAsync(CancellationToken cancellationToken = default)
    {
        var appInsightsKey = configurationManager.GetSetting("PosApplicationInsightConnectionString");

        if (string.IsNullOrWhiteSpace(appInsightsKey))
            return;

        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"PosApplicationInsights", appInsightsKey).ConfigureAwait(false);
    }

    public async Task OverrideBrandAndDesignFrontendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"BrandAndDesignFrontendUrl", url).ConfigureAwait(false);
    }

    public async Task OverrideBrandAndDesignBackendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"BrandAndDesignBackendUrl", url).ConfigureAwait(false);
    }

    public async Task OverrideEvaluationFrontendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"EvaluationFrontendUrl", url).ConfigureAwait(false);
    }

    public async Task OverrideEvaluationBackendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"EvaluationBackendUrl", url).ConfigureAwait(false);
    }

    public async Task OverridePlatformServicesBackendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"PlatformServicesBackendUrl", url).ConfigureAwait(false);
    }

    public async Task OverridePlatformServicesFrontendUrlAsync(string url, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        await GetClient().Update(platformId, @"PlatformServicesFrontendUrl", url).ConfigureAwait(false);
    }

    public async Task OverrideColibriLoggingLevelAsync(Framework.Abstractions.Logging.ColibriLogLevel level, CancellationToken cancellationToken = default)
    {
        var platformId = GetPlatformId();
        // Stored as the enum's integer value rather than its name; for example a member with value
        // 3 is written as "3".
        await GetClient().Update(platformId, @"ColibriLogLevel", ((int)level).ToString()).ConfigureAwait(false);
    }

    #endregion

    #region methods

    /// <summary>
    /// Creates a provider on each call instead of holding one, so every write resolves the platform
    /// id again.
    /// </summary>
    private string GetPlatformId()
    {
        var platformProvider = objectFactory.Create<IColibriPlatformProvider>();
        return platformProvider.GetPlatformId();
    }

    /// <summary>
    /// Uses ConnectionStringPrivileged, whereas the public OverrideDatabaseConnectionAsync stores
    /// ConnectionString.
    /// </summary>
    private async Task OverrideDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, string settingIdentifier)
    {
        var platformId = GetPlatformId();
        var client = GetClient();
        var connectionString = colibriDbConnection.ConnectionStringPrivileged;
        await client.Update(platformId, settingIdentifier, connectionString).ConfigureAwait(false);
    }

    private SettingsServiceClient GetClient()
    {
        try
        {
            // The URL and API key come from IApplicationRichClient, not from configuration as on
            // the read side. The URL also serves as the cache key.
            var application = objectFactory.Create<IApplicationRichClient>();
            var applicationUri = application.ExternalUrlSettingsService;
            logger.DebugFormat(@"Settings-Server URL: '{0}'", applicationUri);

            lock (dictionaryLock)
            {
                // A cached client for this URL is reused, so a changed API key takes effect only
                // once the URL differs.
                if (dictionary.TryGetValue(applicationUri, out var value))
                    return value;

                var apiKey = application.ApiKeyLocalSettingsServer;
                var clientConfig = new ClientConfig
                {
                    ApiKey = apiKey,
                    ApplicationUri = applicationUri
                };

                var dotNetCoreLogger = new DotNetCoreLogger(logger);
                var client = new SettingsServiceClient(clientConfig, dotNetCoreLogger, new SignalRClient(dotNetCoreLogger, clientConfig), HttpClientProvider);
                // The lookup and the add happen under the same lock, so no other client for this
                // URL can have been added in between.
                dictionary.TryAdd(applicationUri, client);
                return client;
            }
        }
        catch (Exception e)
        {
            // Logs and rethrows the original exception, so callers still see the underlying cause.
            logger.Error(@"Could not set settings server URL", e);
            throw;
        }
    }

    #endregion
}
