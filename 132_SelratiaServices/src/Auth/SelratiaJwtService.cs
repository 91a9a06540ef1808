/*
 * Finds the JWT signing options for each platform and passes token creation to an
 * IJwtTokenFactory. Hosts of the four listed app types merge settings-server values over
 * config-file values and cache the result per platform in the shared SelratiaJwtServiceKeeper,
 * clearing the whole cache once the configured timeout has passed. Other hosts read config values
 * on every call. When no secret is configured, the key is random and made once per process, so it
 * differs between processes and after a restart.
 */
using System.Collections.Concurrent;
using System.Security.Claims;
using System.Security.Cryptography;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Services.Auth;

public class SelratiaJwtService(
    ILocalServiceSettingsReadService settingsReadService,
    IConfigurationManager configurationManager,
    IColibriLoggerSingleton logger,
    IObjectFactory objectFactory,
    IAppType appType,
    SelratiaJwtServiceKeeper selratiaJwtServiceKeeper)
    : IColibriJwtService, IColibriRichClientJwtService
{
    /// <summary>
    /// Created once when the type is first initialized, and used as the secret whenever
    /// JwtSecretBase64 is not set.
    /// </summary>
    private static readonly string RandomKeyForThisInstance = CreateRandomKey();

    /// <summary>
    /// Read once per instance, with a default of 60 seconds.
    /// </summary>
    private readonly TimeSpan cacheTimeOut =
        TimeSpan.FromSeconds(configurationManager.GetSettingAsInt("SettingsServerDataCacheTimeOutInSeconds", 60));

    /// <summary>
    /// The timer starts at construction and belongs to each instance, but the cache it clears is
    /// shared through the keeper.
    /// </summary>
    private DateTime lastCacheTime = DateTime.UtcNow;

    public Task<string> CreateTokenAsync(ClaimsPrincipal claimsPrincipal, string platform, bool forceLoad,
        CancellationToken ct = default)
    {
        // A new factory is resolved from the object factory on every call.
        return objectFactory.Create<IJwtTokenFactory>().CreateTokenAsync(claimsPrincipal, platform, false, ct);
    }

    public JwtOptionsDto GetJwtOptions(string platform, bool forceLoad, CancellationToken ct = default)
    {
        // An app that is none of these four types skips both the settings server and the cache.
        if (!appType.IsColibri && !appType.IsWebCase && !appType.IsWebApiServer && !appType.IsPlatformService)
        {
            return GetJwtSettingsFromConfigFileOrDefault(platform, forceLoad, ct);
        }

        // The timeout drops cached options for every platform, not only the one requested.
        if (DateTime.UtcNow - lastCacheTime > cacheTimeOut)
        {
            logger.Debug("Clearing JwtOptionsDto cache after cache timeout.");
            selratiaJwtServiceKeeper.JwtOptionsCache.Clear();
            lastCacheTime = DateTime.UtcNow;
        }

        // Task.Run runs the async load on a thread-pool thread while the caller waits for it.
        // Under concurrency, GetOrAdd may run the factory more than once for a platform, but it
        // stores only one result.
        return selratiaJwtServiceKeeper.JwtOptionsCache.GetOrAdd(platform,
            _ => Task.Run(() => GetJwtOptionsInternalAsync(platform, forceLoad, ct)).GetAwaiter().GetResult());
    }

    private async Task<JwtOptionsDto> GetJwtOptionsInternalAsync(string platformId, bool forceLoad,
        CancellationToken ct = default)
    {
        JwtOptionsDto? settingsServerJwtOptions = null;
        // If the settings server throws, the error is logged and handled like a null result, so
        // only config values are used.
        try
        {
            settingsServerJwtOptions = await settingsReadService.GetJwtOptionsOrNullAsync(ct).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            logger.Error(
                "Could not find JWT settings on the settings server and will therefore read them from the config file.",
                e);
        }

        var jwtOptionsFromConfigFile = GetJwtSettingsFromConfigFileOrDefault(platformId, forceLoad, ct);

        // The key ID always comes from the config path, where it equals the platform ID, so the
        // settings server cannot change it.
        var jwtKeyId = jwtOptionsFromConfigFile.JwtKey.KeyId;
        if (string.IsNullOrEmpty(jwtKeyId))
        {
            throw new Exception("Key-ID must not be null");
        }

        // Each field falls back on its own. For example, the server may supply only the key while
        // the issuer and audience still come from config.
        var jwtKeyBase64 = settingsServerJwtOptions?.JwtKey?.KeyBase64 ?? jwtOptionsFromConfigFile.JwtKey.KeyBase64;

        return new JwtOptionsDto
        {
            JwtKey = new JwtKeyDto(jwtKeyId, jwtKeyBase64),
            JwtSignatureAlgorithm =
                settingsServerJwtOptions?.JwtSignatureAlgorithm ?? jwtOptionsFromConfigFile.JwtSignatureAlgorithm,
            JwtDigestAlgorithm =
                settingsServerJwtOptions?.JwtDigestAlgorithm ?? jwtOptionsFromConfigFile.JwtDigestAlgorithm,
            JwtIssuer = settingsServerJwtOptions?.JwtIssuer ?? jwtOptionsFromConfigFile.JwtIssuer,
            JwtAudience = settingsServerJwtOptions?.JwtAudience ?? jwtOptionsFromConfigFile.JwtAudience,
            JwtTimeoutSeconds = settingsServerJwtOptions?.JwtTimeoutSeconds ?? jwtOptionsFromConfigFile.JwtTimeoutSeconds
        };
    }

    //Note:
    // We need some default values for Development or for the Case that the Settings-Service can not be reached.
    // Also platformId can be read without settings-service.
    public JwtOptionsDto GetJwtSettingsFromConfigFileOrDefault(string platformId, bool forceLoad,
        CancellationToken ct = default)
    {
        // The platform ID serves as the key ID, and the issuer and audience default to it.
        var jwtKeyId = platformId;
        if (string.IsNullOrEmpty(jwtKeyId))
        {
            throw new Exception("Key-ID must not be null or empty");
        }

        // Each setting that is missing falls back to a built-in default.
        var jwtKeyBase64 = configurationManager.GetSetting("JwtSecretBase64") ?? RandomKeyForThisInstance;
        var jwtSignatureAlgorithm = configurationManager.GetSetting("JwtSignatureAlgorithm") ?? DefaultJwtSignatureAlgorithm;
        var jwtDigestAlgorithm = configurationManager.GetSetting("JwtDigestAlgorithm") ?? DefaultJwtDigestAlgorithm;
        var jwtIssuer = configurationManager.GetSetting("JwtIssuer") ?? platformId;
        var jwtAudience = configurationManager.GetSetting("JwtAudience") ?? platformId;
        var jwtTimeoutSeconds = configurationManager.GetSettingAsInt("JwtTimeoutSeconds", DefaultJwtTimeoutSeconds);

        return new JwtOptionsDto
        {
            JwtKey = new JwtKeyDto(jwtKeyId, jwtKeyBase64),
            JwtSignatureAlgorithm = jwtSignatureAlgorithm,
            JwtDigestAlgorithm = jwtDigestAlgorithm,
            JwtIssuer = jwtIssuer,
            JwtAudience = jwtAudience,
            JwtTimeoutSeconds = jwtTimeoutSeconds,
        };
    }

    private static string CreateRandomKey()
    {
        // 32 random bytes encode to a 43-character Base64Url string without padding.
        return Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Encode(GetInitialRandomKeyBytes);
    }

    /// <summary>
    /// Creates and disposes a new generator on each call. A length of zero gives an empty array,
    /// and a negative length throws.
    /// </summary>
    public static byte[] RandomBytes(int length)
    {
        var result = new byte[length];
        using (var random = RandomNumberGenerator.Create())
        {
            random.GetBytes(result);
        }

        return result;
    }

    /// <summary>
    /// Because this is a property, each read makes fresh bytes. It is read only through the static
    /// key initializer.
    /// </summary>
    private static byte[] GetInitialRandomKeyBytes => RandomBytes(256 / 8);
    private const string DefaultJwtSignatureAlgorithm = "http://www.w3.org/2001/04/xmldsig-more#hmac-sha256";
    private const string DefaultJwtDigestAlgorithm = "http://www.w3.org/2001/04/xmlenc#sha256";
    public const int DefaultJwtTimeoutSeconds = 14400; // 4 Stunden
    public const int DefaultRefreshTokenTimeoutSeconds = 24 * 60 * 60; // 1 day
}

/// <summary>
/// Holds the per-platform options cache that GetJwtOptions fills and clears. Service instances
/// given the same keeper share its entries.
/// </summary>
public class SelratiaJwtServiceKeeper
{
    /// <summary>
    /// Kept in a separate holder so that cached options outlive individual SelratiaJwtService
    /// instances.
    /// </summary>
    internal readonly ConcurrentDictionary<string, JwtOptionsDto> JwtOptionsCache = [];
}
