/*
 * Reads platform-scoped settings from the settings server and turns them into DTOs for the
 * database connection, service URLs, JWT options, spectro server and web measurement settings.
 * Every value comes through TryGetValueAsync, which resolves the platform id (configuration first,
 * then the platform provider), gets a client from ISettingsServiceClientService and asks it for
 * one key. Any failure or empty value at that step becomes null. The public methods log and
 * rethrow whatever the private builders throw. As a result, a missing key only leaves a null
 * field, while a missing platform id during JWT option creation aborts the whole call.
 */
using System.Security.Claims;

using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Services.Logger;
using Selratia.SettingsServer.Client;
using Selratia.SettingsServer.Client.SignalR;

using AuthApi = Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Backend = Selratia.SettingsServer.Client;

using IColibriDbConnectionFactory = Selratia.Domain.Interfaces.Persistence.IColibriDbConnectionFactory;

namespace Selratia.Services.SettingsServer;

/// <summary>
/// This service encapsuls the specific access to the local settings server. The local settings server is usually represented by the POS-DB connection.
/// </summary>
/// <seealso cref="Backend.ISettingsServiceClient" />
/// <seealso cref="ILocalSettingsReadService" />
public class LocalServiceSettingsReadService : ILocalServiceSettingsReadService, ILocalConnectionStringSettingsReadService
{
    private readonly IConfigurationManager configurationManager;
    private readonly IColibriLoggerSingleton logger;
    private readonly ISettingsServiceClientService settingsServiceClientService;
    /// <summary>
    /// Fallback source for the platform id when the configuration has no usable PlatformId value.
    /// </summary>
    private readonly AuthApi.IColibriPlatformProvider colibriPlatformProvider;
    /// <summary>
    /// Supplies the current user, whose claims are signed into the concern JWT.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    /// <summary>
    /// Resolves a new IJwtTokenFactory for each concern JWT that is created.
    /// </summary>
    private readonly IObjectFactory objectFactory;
    private readonly IColibriDbConnectionFactory colibriDbConnectionFactory;

    public LocalServiceSettingsReadService(
        IConfigurationManager configurationManager,
        IColibriLoggerSingleton logger,
        ISettingsServiceClientService settingsServiceClientService,
        AuthApi.IColibriPlatformProvider colibriPlatformProvider,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IObjectFactory objectFactory,
        IColibriDbConnectionFactory colibriDbConnectionFactory)
    {
        this.configurationManager = configurationManager;
        this.logger = logger;
        this.settingsServiceClientService = settingsServiceClientService;
        this.colibriPlatformProvider = colibriPlatformProvider;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.objectFactory = objectFactory;
        this.colibriDbConnectionFactory = colibriDbConnectionFactory;
        
    }
        
    /// <summary>
    /// Returns null instead of throwing when the ColibriDatabase key is unreadable or blank,
    /// because TryGetValueAsync has already turned errors into null. Otherwise the factory wraps
    /// the string, with null as its second argument.
    /// </summary>
    public async Task<IReadonlyColibriDbConnection?> GetDbConnectionOrNullAsync(CancellationToken dt = default)
    {
        var connectionString = await TryGetValueAsync("ColibriDatabase").ConfigureAwait(false);

        if (string.IsNullOrWhiteSpace(connectionString))
            return null;
        return colibriDbConnectionFactory.CreateFromConnectionString(connectionString, null);
    }

    /// <summary>
    /// Rebuilds the DTO on every call from single key reads. Exceptions from the builder, mainly a
    /// missing platform id while the JWT options are created, have already been logged there and
    /// are logged again here before rethrowing.
    /// </summary>
    public async Task<SettingsServerSettingsDto?> GetSettingOrNullAsync(bool forceReload, CancellationToken cancellationToken = default)
    {
        try
        {
            return await CreateSettingsServerSettingsDtoAsync();
        }
        catch (Exception e)
        {
            logger.ErrorFormat("Could not retrieve SettingsServerSettingsDto. Error: '{0}'", e);
            throw;
        }
    }

    /// <summary>
    /// Unlike the spectro and web measurement getters, this one can fail on a missing platform id,
    /// because CreateJwtOptionsDtoAsync throws instead of returning null.
    /// </summary>
    public async Task<JwtOptionsDto?> GetJwtOptionsOrNullAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            return await CreateJwtOptionsDtoAsync();
        }
        catch (Exception e)
        {
            logger.ErrorFormat("Could not retrieve JwtOptionsDto. Error: '{0}'", e);
            throw;
        }
    }

    /// <summary>
    /// Missing or unreadable keys become null properties rather than an error, since every read
    /// goes through TryGetValueAsync.
    /// </summary>
    public async Task<SpectroServerSettingsDto> GetSpectroServerSettingsAsync(CancellationToken ct = default)
    {
        try
        {
            return await CreateSpectroServerSettingsDtoAsync();
        }
        catch (Exception e)
        {
            logger.ErrorFormat("Could not retrieve SpectroServerSettingsDto. Error: '{0}'", e);
            throw;
        }
    }

    /// <summary>
    /// Carries a single value, so an unreadable key yields a DTO whose protocol handler name is
    /// null.
    /// </summary>
    public async Task<WebMeasurementSettingsDto> GetWebMeasurementSettingsAsync(CancellationToken ct = default)
    {
        try
        {
            return await CreateWebMeasurementSettingsDtoAsync();
        }
        catch (Exception e)
        {
            logger.ErrorFormat("Could not retrieve WebMeasurementSettingsDto. Error: '{0}'", e);
            throw;
        }
    }

    /// <summary>
    /// Configuration wins. A null, empty or whitespace PlatformId setting falls back to the
    /// platform provider, whose result is returned as is and may itself be null. It is evaluated on
    /// every access and not stored.
    /// </summary>
    private string? PlatformId
    {
        get
        {
            var value = configurationManager.GetSetting("PlatformId");
            if (string.IsNullOrWhiteSpace(value))
                value = colibriPlatformProvider.GetPlatformId();
            return value;
        }
    }

    /// <summary>
    /// Used only to add a log hint in GetValueAsync when a key is not found.
    /// </summary>
    private string? SettingServerUrl => configurationManager.GetSetting("SettingsServer_ApplicationUri");

    private async Task<SettingsServerSettingsDto> CreateSettingsServerSettingsDtoAsync()
    {
        try
        {
            // Each await resolves the platform id and the client again and reads one key, strictly
            // one after another. A slow settings server therefore delays the DTO by the sum of all
            // reads.
            var externalUrlPosFrontend = await TryGetValueAsync("PosFrontendUrl");
            var externalUrlPosBackend = await TryGetValueAsync("PosBackendUrl");
            var externalUrlBrandAndDesignFrontend = await TryGetValueAsync("BrandAndDesignFrontendUrl");
            var externalUrlBrandAndDesignBackend = await TryGetValueAsync("BrandAndDesignBackendUrl");
            var customNamingDictionaryJson = await TryGetValueAsync("CustomNamingDictionary");
            // An empty string when no user is logged in. It throws if no platform id is known, and
            // that exception lands in the catch below.
            var concernJwt = await CreateConcernJwtAsync();
            var platformId = PlatformId;
            var externalUrlPlatformServicesBackend = await TryGetValueAsync("PlatformServicesBackendUrl");
            var externalUrlPlatformServicesFrontend = await TryGetValueAsync("PlatformServicesFrontendUrl");
            var externalUrlWebMatchingBackend = await TryGetValueAsync("WebMatchingBackendUrl");
            var externalUrlWebMatchingFrontend = await TryGetValueAsync("WebMatchingFrontendUrl");
            var externalUrlColorantSetManagerBackend = await TryGetValueAsync("IngredientSetManagerBackendUrl");
            var externalUrlColorantSetManagerFrontend = await TryGetValueAsync("IngredientSetManagerFrontendUrl");
            var externalUrlEvaluationFrontend = await TryGetValueAsync("EvaluationFrontendUrl");
            var externalUrlEvaluationBackend = await TryGetValueAsync("EvaluationBackendUrl");
            var externalUrlSeService = await TryGetValueAsync("SeServiceUrl");

            // The Application Insights connection string is not read from the settings server and
            // is always passed as empty.
            var applicationInsightsConnectionString = String.Empty;

            // Arguments bind by position. The WebMatching and IngredientSetManager pairs are
            // passed frontend first although they were read backend first, so keep this order
            // matched to the constructor's parameters.
            var settingsServerDto = new SettingsServerSettingsDto(platformId, 
                applicationInsightsConnectionString, 
                externalUrlPosFrontend, 
                externalUrlPosBackend, 
                externalUrlBrandAndDesignFrontend, 
                externalUrlBrandAndDesignBackend, 
                customNamingDictionaryJson, 
                concernJwt, 
                externalUrlPlatformServicesBackend, 
                externalUrlPlatformServicesFrontend, 
                externalUrlWebMatchingFrontend,
                externalUrlWebMatchingBackend,
                externalUrlEvaluationFrontend,
                externalUrlEvaluationBackend,
                externalUrlSeService,
                externalUrlColorantSetManagerFrontend,
                externalUrlColorantSetManagerBackend);

            return settingsServerDto;
        }
        catch (Exception e)
        {
            logger.Error(@"Could not read settings server DTO.", e);
            throw;
        }
    }

    /// <summary>
    /// Returns an empty string when there is no principal, no identity or an empty identity list.
    /// The JWT options are built before that check, so a missing platform id throws even for
    /// callers without a user.
    /// </summary>
    private async Task<string> CreateConcernJwtAsync()
    {
        var jwtOptions = await CreateJwtOptionsDtoAsync();
        var claimsPrincipal = colibriClaimsPrincipalProvider.ClaimsPrincipal;
        if (claimsPrincipal?.Identity == null || claimsPrincipal.Identities?.Count() == 0)
        {
            logger.Debug("User not logged in - cannot create concern JWT");
            return "";
        }

        var jwtTokenFactory = objectFactory.Create<IJwtTokenFactory>();
        // Signs the principal's claims using the options read above, including the platform id as
        // key id.
        return jwtTokenFactory.CreateToken(claimsPrincipal, jwtOptions);
    }

    private async Task<JwtOptionsDto> CreateJwtOptionsDtoAsync()
{    
        var jwtSecretBase64 = await TryGetValueAsync("JwtSecretBase64");
        var jwtSignatureAlgorithm = await TryGetValueAsync("JwtSignatureAlgorithm");
        var jwtDigestAlgorithm = await TryGetValueAsync("JwtDigestAlgorithm");
        var jwtIssuer = await TryGetValueAsync("JwtIssuer");
        var jwtAudience = await TryGetValueAsync("JwtAudience");
        // A missing key becomes "" and fails TryParse, giving a null timeout. For example "3600"
        // yields 3600, while "" or "abc" both yield null.
        int? jwtTimeoutSeconds = int.TryParse(await TryGetValueAsync("JwtTimeoutSeconds") ?? "", out var jwtTimeoutSecondsValue)
            ? jwtTimeoutSecondsValue
            : null;

        // The platform id doubles as the key id of the signing key, so it is the one value here
        // whose absence is fatal.
        var keyId = PlatformId;
        if (String.IsNullOrWhiteSpace(keyId))
            throw new Exception("keyId must not be null or empty");

        var dto = new JwtOptionsDto
        {
            JwtKey = new JwtKeyDto(keyId, jwtSecretBase64),
            JwtSignatureAlgorithm = jwtSignatureAlgorithm,
            JwtDigestAlgorithm = jwtDigestAlgorithm,
            JwtIssuer = jwtIssuer,
            JwtAudience = jwtAudience,
            JwtTimeoutSeconds = jwtTimeoutSeconds
        };
        return dto;
    }

    

    private async Task<SpectroServerSettingsDto> CreateSpectroServerSettingsDtoAsync()
    {
        // Seven independent reads; any of them may be null without affecting the others.
        var spectroPlatform = await TryGetValueAsync("SpectroPlatform");
        var spectroPlatformSecret = await TryGetValueAsync("SpectroPlatformSecret");
        var spectroServerUrl = await TryGetValueAsync("SpectroServerUrl");
        var iotHubUri = await TryGetValueAsync("IotHubUri");
        var downloadPathAuthority = await TryGetValueAsync("EMeasDownloadPathAuthority");
        var downloadAbsolutePath = await TryGetValueAsync("EMeasDownloadAbsolutePath");
        var downloadFileName = await TryGetValueAsync("EMeasDownloadFileName");

        var dto = new SpectroServerSettingsDto
        {
            SpectroPlatform = spectroPlatform,
            SpectroPlatformSecret = spectroPlatformSecret,
            SpectroServerUrl = spectroServerUrl,
            IotHubUri = iotHubUri,
            EMeasDownloadPathAuthority = downloadPathAuthority,
            EMeasDownloadAbsolutePath = downloadAbsolutePath,
            EMeasDownloadFileName = downloadFileName,
        };

        return dto;
    }

    private async Task<WebMeasurementSettingsDto> CreateWebMeasurementSettingsDtoAsync()
    {
        var webmeasurementProtocolHandler = await TryGetValueAsync("WebMeasurementProtocolHandlerName");

        var dto = new WebMeasurementSettingsDto()
        {
            ProtocolHandlerApplicationName = webmeasurementProtocolHandler
        };

        return dto;
    }

    /// <summary>
    /// Turns every exception from the lookup into a logged error and a null result, so one failing
    /// key never stops a DTO from being built.
    /// </summary>
    private async Task<string?> TryGetValueAsync(string key)
    {
        try
        {
            return await GetValueAsync(key);
        }
        catch (Exception e)
        {
            logger.ErrorFormat("Error while trying to get value for key '{0}'. {1}", key, e);
            return null; // make robust
        }
    }

    /// <summary>
    /// Get's the value for the given key from the local settings server client.
    /// </summary>
    private async Task<string?> GetValueAsync(string key)
    {
        // Checked with IsNullOrEmpty, so a whitespace-only id returned by the provider still
        // passes through to the lookup.
        var platformId = PlatformId;
        if (string.IsNullOrEmpty(platformId))
        {
            logger.Warn(@"No platform defined - cannot access platform settings.");
            return null;
        }

        // The client service returns null, for example when no settings server URL is configured,
        // and that case is treated as "no value" rather than as an error.
        var settingsServiceClient = await settingsServiceClientService.GetClientAsync().ConfigureAwait(false);
        if (settingsServiceClient == null)
        {
            logger.DebugFormat(@"No settings service client available.");
            return null;
        }

        var customSetting = await settingsServiceClient.TryGetSetting(platformId, key).ConfigureAwait(false);
        // A missing setting and an empty value are treated alike: both end as null below, never as
        // an empty string.
        var value = customSetting?.Value ?? "";

        if (!string.IsNullOrEmpty(value))
            return value;

        // The missing-URL message is only an extra hint in the log; the not-found message and the
        // null result follow either way.
        if (string.IsNullOrEmpty(SettingServerUrl))
            logger.InfoFormat(@"No setting server URL defined.");
        
        logger.InfoFormat(@"Key '{0}' was not found in the settings.", key);
        return null;
    }
}
