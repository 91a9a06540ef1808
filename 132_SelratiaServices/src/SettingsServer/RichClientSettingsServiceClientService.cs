/*
 * Creates and caches settings-service clients configured from IConfigurationManager, for callers
 * such as the local read service. GetClientAsync returns null when no settings server URL is
 * configured. Otherwise it reuses the client cached for that URL or builds a new one from the URI,
 * scope, client id, secret, tenant id and API key settings. New clients are wrapped in
 * SettingsServiceClientWrapper so callers see only ISettingsServiceClient. All work runs
 * synchronously and is returned as completed tasks.
 */
using System.Collections.Concurrent;

using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.SettingsServer.Client;
using Selratia.SettingsServer.Client.SignalR;
using Selratia.Services.Logger;

using IColibriLogger = Selratia.Framework.Interfaces.IColibriLogger;

namespace Selratia.Services.SettingsServer;

/// <summary>
/// Returns instances of the settings server client object with a route direct to the web-api.
/// </summary>
/// <seealso cref="Colibri.Domain.Interfaces.Biz.ILocalSettingsReadService" />
/// <seealso cref="Colibri.Domain.Interfaces.Biz.ILocalSettingsWriteService" />
/// <seealso cref="Colibri.Domain.Interfaces.Biz.ILocalConnectionStringSettingsReadService" />
/// <seealso cref="Colibri.Domain.Interfaces.Biz.ILocalConnectionStringSettingsWriteService" />
public class RichClientSettingsServiceClientService : ISettingsServiceClientService
{
    #region fields
    /// <summary>
    /// Shared by every instance and every client created here.
    /// </summary>
    private static readonly HttpClientProvider HttpClientProvider = new();

    private readonly IConfigurationManager configurationManager;
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Keyed by the settings server URL. A cached client keeps the credentials that were read when
    /// it was built.
    /// </summary>
    private readonly ConcurrentDictionary<string, ISettingsServiceClient> dictionary = new();
    #endregion

    #region ctor
    public RichClientSettingsServiceClientService(
        IConfigurationManager configurationManager,
        IColibriLoggerSingleton logger)
    {
        this.configurationManager = configurationManager;
        this.logger = logger;
    }
    #endregion

    #region ISettingsServiceClientService
    public Task<ISettingsServiceClient?> GetClientAsync(CancellationToken ct = default)
    {
        // Masks a secret for logging by emitting one "?" per character, so "abc" becomes "???" and
        // only the length shows. Null, empty or whitespace yields "-".
        string? WriteSecureText(string? secureText)
        {
            if(!string.IsNullOrWhiteSpace(secureText))
                return String.Concat(secureText.Select(_ => "?"));
            return "-";
        }

        var applicationUri = configurationManager.GetSetting("SettingsServer_ApplicationUri");
        // The null result signals "no settings server"; the read service then reports every key as
        // missing.
        if (string.IsNullOrEmpty(applicationUri))
        {
            logger.Debug(@"No settings server URL defined.");
            return Task.FromResult<ISettingsServiceClient?>(null);
        }

        // There is no lock here. Two first calls for the same URL can each build a client; TryAdd
        // keeps only the first in the cache, while each caller receives the client it built.
        if (dictionary.TryGetValue(applicationUri, out var value))
            return Task.FromResult<ISettingsServiceClient?>(value);

        var dotNetCoreLogger = new DotNetCoreLogger(logger);
        var clientConfig = new ClientConfig()
        {
            ApplicationUri = applicationUri,
            ApplicationUriScope = configurationManager.GetSetting("SettingsServer_ApplicationUriScope"),
            ClientId = configurationManager.GetSetting("SettingsServer_ClientId"),
            ClientSecret = configurationManager.GetSetting("SettingsServer_ClientSecret"),
            TenantId = configurationManager.GetSetting("SettingsServer_TenantId"),
            ApiKey = configurationManager.GetSetting("SettingsServer_ApiKey")
        };

        try
        {
            // The guard avoids building the masked strings when debug logging is off.
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat(
                    @"SettingsService Client Configuration | URI: '{0}' | URI-Scope: '{1}' | Client-ID: '{2}' | Client-Secret: '{3}' | Tenant-ID: '{4}' | SettingsServerURI: '{5}'",
                    clientConfig.ApplicationUri, clientConfig.ApplicationUriScope, WriteSecureText(clientConfig.ClientId), WriteSecureText(clientConfig.ClientSecret), clientConfig.TenantId, applicationUri);
            }

            if (string.IsNullOrEmpty(applicationUri))
            {
                logger.Debug(@"There is no SettingsServer-URL defined. This is a possible option, if the required settings are defined in the configuration file.");
            }
            else
            {
                clientConfig.ApplicationUri = applicationUri;
            }

            // The SignalR client and the settings service client share the same config and logger
            // adapter.
            var client = new SettingsServiceClientWrapper(new SettingsServiceClient(clientConfig, dotNetCoreLogger, new SignalRClient(dotNetCoreLogger, clientConfig), HttpClientProvider));

            dictionary.TryAdd(applicationUri, client);
            return Task.FromResult<ISettingsServiceClient?>(client);
        }
        catch (Exception e)
        {
            // Before rethrowing, logs the configuration with the client id and secret masked, so
            // construction failures can be diagnosed from the log.
            logger.Error(@"Could not create a settings service client.", e);
            logger.ErrorFormat(
                @"Could not use client with the following configuration | URI: '{0}' | URI-Scope: '{1}' | Client-ID: '{2}' | Client-Secret: '{3}' | Tenant-ID: '{4}' | SettingsServerURI: '{5}'",
                clientConfig.ApplicationUri, clientConfig.ApplicationUriScope, WriteSecureText(clientConfig.ClientId), WriteSecureText(clientConfig.ClientSecret), clientConfig.TenantId, applicationUri);
            throw;
        }
    }

    /// <summary>
    /// Pure pass-through: each member forwards its arguments unchanged to the wrapped client, so
    /// the concrete SettingsServiceClient can be handed out as ISettingsServiceClient.
    /// </summary>
    private sealed class SettingsServiceClientWrapper : ISettingsServiceClient
    {
        private readonly SettingsServiceClient client;

        public SettingsServiceClientWrapper(SettingsServiceClient client)
        {
            this.client = client;
        }

        public Task<bool> HasAuthorizedConnection()
        {
            return client.HasAuthorizedConnection();
        }

        public Task<List<Selratia.SettingsServer.Abstractions.Entities.CustomSetting>> GetSettings(string platformId, bool forceLoad = false)
        {
            return client.GetSettings(platformId, forceLoad);
        }

        public Task Update(string platformId, string settingIdentifier, string overrideValue)
        {
            return client.Update(platformId, settingIdentifier, overrideValue);
        }

        public Task<Selratia.SettingsServer.Abstractions.Entities.CustomSetting?> TryGetSetting(string platformId, string settingId, bool forceLoad = false)
        {
            return client.TryGetSetting(platformId, settingId, forceLoad);
        }

        public Task<Selratia.SettingsServer.Abstractions.Entities.CustomSetting> GetSetting(string platformId, string settingId, bool forceLoad = false)
        {
            return client.GetSetting(platformId, settingId, forceLoad);
        }

        public Task<List<string>> GetPlatformIds(string settingId)
        {
            return client.GetPlatformIds(settingId);
        }
    }
    #endregion
}
