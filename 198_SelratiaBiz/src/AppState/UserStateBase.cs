/*
 * Exposes per-user state (claims principal, tokens, settings objects and settings-server data),
 * keeping nearly every value in a shared UserStateKeeper rather than in itself. Most properties
 * only forward to keeper members, so every instance built with the same keeper sees the same
 * values. Principal goes through the claims principal provider, and setting it moves the keeper's
 * LastCacheTime back so the settings caches are cleared on the next lookup.
 * SettingsServerSettings, ConcernJwt and CustomNaming all go through
 * GetExternalReferencesDependingOnConnection. That method expires the caches under the keeper's
 * semaphore and loads the DTO either from local settings or from the web API, depending on the
 * current connection.
 */
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples;
using Selratia.Framework.CustomNaming;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Biz.AppState;

public class UserStateBase : IUserState
{
    public UserStateBase(
        IColibriLoggerSingleton logger,
        ILocalServiceSettingsReadService localServiceSettingsReadService,
        IWebApiDbAccessSettingsReadService webApiDbAccessSettingsReadService,
        IObjectFactory objectFactory,
        IConfigurationManager configurationManager,
        IAadb2cConfiguration aadb2CConfiguration,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        IUserDbConnection userDbConnection,
        UserStateKeeper userStateKeeper
    )
    {
        this.logger = logger;
        this.localServiceSettingsReadService = localServiceSettingsReadService;
        this.webApiDbAccessSettingsReadService = webApiDbAccessSettingsReadService;
        this.aadb2CConfiguration = aadb2CConfiguration;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        this.objectFactory = objectFactory;
        this.userDbConnection = userDbConnection;
        UserStateKeeper = userStateKeeper;

        // Read once at construction. With the default of 60, cached settings DTOs are discarded on
        // the first lookup made more than 60 seconds after LastCacheTime.
        cacheTimeOut = TimeSpan.FromSeconds(configurationManager.GetSettingAsInt("SettingsServerDataCacheTimeOutInSeconds", defaultValue: 60));
    }

    private readonly IColibriLoggerSingleton logger;
    private readonly ILocalServiceSettingsReadService localServiceSettingsReadService;
    private readonly IWebApiDbAccessSettingsReadService webApiDbAccessSettingsReadService;
    private readonly IAadb2cConfiguration? aadb2CConfiguration;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    protected readonly IObjectFactory objectFactory;
    protected readonly IUserDbConnection userDbConnection;
    protected readonly UserStateKeeper UserStateKeeper;
    private readonly TimeSpan cacheTimeOut;

    // Web user context, retrieved via login process - IN THE BROWSER!

    public virtual ClaimsPrincipal Principal
    {
        get => selratiaClaimsPrincipalProvider.ClaimsPrincipal;
        set
        {
            selratiaClaimsPrincipalProvider.ClaimsPrincipal = value;
            // MinValue makes the next GetExternalReferencesDependingOnConnection call exceed
            // cacheTimeOut and clear both DTO caches, so settings are reloaded after a principal
            // change.
            UserStateKeeper.LastCacheTime = DateTime.MinValue;
        }
    }

    // Web user context, persisted to browser local storage or session
    [DoNotSerializeToUi]
    public string UserClipboard { get => UserStateKeeper.UserClipboard; set => UserStateKeeper.UserClipboard = value; }

    public virtual string WebApiDbAccessJwt { get => UserStateKeeper.WebApiDbAccessJwt; set => UserStateKeeper.WebApiDbAccessJwt = value; }

    public virtual string WebApiDbAccessRefreshToken
    {
        get => UserStateKeeper.WebApiDbAccessRefreshToken;
        set => UserStateKeeper.WebApiDbAccessRefreshToken = value;
    }

    public virtual string ConcernJwt
    {
        get
        {
            try
            {
                // The lookup may load settings under the semaphore. A null DTO or a null JWT both
                // become an empty string, which is logged as an error but still returned.
                var concernJwt = SettingsServerSettings?.PlatformConcernJwt ?? "";

                if (string.IsNullOrEmpty(concernJwt))
                {
                    logger.Error("No platform concern JWT found.");
                }

                return concernJwt;
            }
            catch (Exception ex)
            {
                // GetExternalReferencesDependingOnConnection rethrows load failures; here they are
                // logged and turned into an empty string instead of reaching the caller.
                logger.Error("Could not get concern JWT.", ex);
                return "";
            }
        }
    }

    public void UpdatePrincipalFromToken(string accessToken)
    {
        if (string.IsNullOrEmpty(accessToken))
        {
            // A null or empty token yields an empty principal, and the setter also invalidates the
            // settings cache.
            Principal = new();

            return;
        }

        // UI process for login transition.
        var claims = objectFactory.Create<Selratia.Auth.Abstractions.InternalApiV1.Interfaces.IJwtTokenReader>().ReadJwtTokenWithoutValidation(accessToken);

        // The token is read without validation. A null result from the reader is logged and thrown
        // instead of clearing the principal.
        if (claims == null)
        {
            logger.Error("Could not read token.");
            throw new Exception("Token is corrupt");
        }

        // Assigning through the setter also resets LastCacheTime, so settings are reloaded for the
        // new principal.
        Principal = claims;
    }

    /// <summary>
    /// The cache lives in the keeper, so it is shared with every user state that uses the same
    /// keeper.
    /// </summary>
    public IColorQualityUserCache ColorQualityUserCache => UserStateKeeper.ColorQualityUserCache;

    public virtual GroupSettings GroupSettings
    {
        get => UserStateKeeper.GroupSettings;
        set => UserStateKeeper.GroupSettings = value;
    }

    public LibraryStateSettings LibraryStateSettings
    {
        get => UserStateKeeper.LibraryStateSettings;
        set => UserStateKeeper.LibraryStateSettings = value;
    }

    public virtual UiSettings UiSettings
    {
        get => UserStateKeeper.UiSettings;
        set => UserStateKeeper.UiSettings = value;
    }

    public WidgetSettings WidgetSettings
    {
        get => UserStateKeeper.WidgetSettings;
        set => UserStateKeeper.WidgetSettings = value;
    }

    public ThicknessDefinitionEditorSettings ThicknessDefinitionEditorSettings
    {
        get => UserStateKeeper.ThicknessDefinitionEditorSettings;
        set => UserStateKeeper.ThicknessDefinitionEditorSettings = value;
    }

    public AbsorbencyDefinitionEditorSettings AbsorbencyDefinitionEditorSettings
    {
        get => UserStateKeeper.AbsorbencyDefinitionEditorSettings;
        set => UserStateKeeper.AbsorbencyDefinitionEditorSettings = value;
    }

    public AniloxRollerEditorSettings AniloxRollerEditorSettings
    {
        get => UserStateKeeper.AniloxRollerEditorSettings;
        set => UserStateKeeper.AniloxRollerEditorSettings = value;
    }

    public SearchSettings SearchSettings
    {
        get => UserStateKeeper.SearchSettings;
        set => UserStateKeeper.SearchSettings = value;
    }

    public ColorQualitySettings ColorQualitySettings
    {
        get => UserStateKeeper.ColorQualitySettings;
        set => UserStateKeeper.ColorQualitySettings = value;
    }

    public ProductionAssessmentUserSettings ProductionAssessmentUserSettings
    {
        get => UserStateKeeper.ProductionAssessmentUserSettings;
        set => UserStateKeeper.ProductionAssessmentUserSettings = value;
    }

    public SpectrometerSettings SpectrometerSettings
    {
        get => UserStateKeeper.SpectrometerSettings;
        set => UserStateKeeper.SpectrometerSettings = value;
    }

    public virtual UserImportExportSettings UserImportExportSettings
    {
        get => UserStateKeeper.UserImportExportSettings;
        set => UserStateKeeper.UserImportExportSettings = value;
    }

    // From SettingsServer - that is why no ResetSettingsServerData in ResetSettingsServerDataExt
    public virtual CustomNamingMap CustomNaming
    {
        get
        {
            try
            {
                // Once a map is stored, settings are not read again. The cache expiry in
                // GetExternalReferencesDependingOnConnection does not clear this value; only the
                // protected setter replaces it.
                if (UserStateKeeper.CustomNaming is not null)
                {
                    return UserStateKeeper.CustomNaming;
                }

                var raw = SettingsServerSettings?.CustomNamingDictionaryJson ?? "";

                // An empty setting caches an empty map, so later reads return it without trying to
                // load again.
                if (string.IsNullOrEmpty(raw))
                {
                    logger.Info("Could not load custom naming - empty settings value.");
                    UserStateKeeper.CustomNaming = new();

                    return UserStateKeeper.CustomNaming;
                }

                // The JSON is read as an outer dictionary of string-to-string dictionaries with
                // default serializer settings, then turned into a map by the naming service.
                var dictionary = objectFactory.Create<Selratia.Domain.Abstractions.Interfaces.ISerializationService>()
                    .Deserialize<Dictionary<string, Dictionary<string, string>>>(
                        raw,
                        new SerializerSettings()
                    );

                var naming = objectFactory.Create<Selratia.Domain.Interfaces.Biz.ICustomNamingMapService>().Create(dictionary);

                UserStateKeeper.CustomNaming = naming;

                return UserStateKeeper.CustomNaming;
            }
            catch (Exception ex)
            {
                // An empty map is cached on any failure, so the failing setting is not retried on
                // later reads.
                logger.Error("Could not load custom naming.", ex);
                UserStateKeeper.CustomNaming = new();

                return UserStateKeeper.CustomNaming;
            }
        }
        protected set => UserStateKeeper.CustomNaming = value;
    }

    public string SqlUserIdPrivileged
    {
        get => UserStateKeeper.SqlUserIdPrivileged;
        set => UserStateKeeper.SqlUserIdPrivileged = value;
    }

    public string SqlPasswordPrivileged
    {
        get => UserStateKeeper.SqlPasswordPrivileged;
        set => UserStateKeeper.SqlPasswordPrivileged = value;
    }

    // ON UI: this is streamed from SettingsServer
    // ON SETTINGSSERVER: this is streamed from LocalSettings
    public SettingsServerSettingsDto? SettingsServerSettings => GetExternalReferencesDependingOnConnection();

    /// <summary>
    /// This is the default loader for direct connections. It is called only when the cache has no
    /// entry for the current connection string, and Task.Run keeps the blocking wait off the
    /// caller's synchronization context.
    /// </summary>
    protected virtual SettingsServerSettingsDto? GetLocalSettings()
    {
        return Task.Run(async () => await localServiceSettingsReadService.GetSettingOrNullAsync(true, CancellationToken.None)).GetAwaiter().GetResult();
    }

    private SettingsServerSettingsDto? GetWebApiDbAccessExternalReferences()
    {
        // This is the loader for web-access connections, used only on a cache miss for the current
        // base URI.
        return Task.Run(async () => await webApiDbAccessSettingsReadService.GetSettingOrNullAsync(true)).GetAwaiter().GetResult();
    }

    protected SettingsServerSettingsDto? GetExternalReferencesDependingOnConnection()
    {
        // The wait sits outside the try, so the finally releases the semaphore only after it was
        // acquired, on every path including the rethrow.
        UserStateKeeper.semaphoreSlimExtended.Wait();

        try
        {
            // Example: with a 60-second timeout and LastCacheTime 61 seconds ago, both
            // dictionaries are emptied and the window restarts from now.
            if (DateTime.UtcNow - UserStateKeeper.LastCacheTime > cacheTimeOut)
            {
                logger.Debug("Clearing settings server DTO cache after cache timeout.");
                UserStateKeeper.DirectAccessReferences.Clear();
                UserStateKeeper.WebAccessReferences.Clear();
                UserStateKeeper.LastCacheTime = DateTime.UtcNow;
            }

            if (IsWebAccessConnection == false)
            {
                var connection = GetConnectionString();

                // Direct connections are cached by connection string. A null loader result is
                // stored as well and returned until the next expiry.
                return UserStateKeeper.DirectAccessReferences.GetOrAdd(connection, _ => GetLocalSettings());
            }

            var baseUri = GetBaseUri();

            // Web connections are cached by base URI, so different servers keep separate DTOs
            // within one keeper.
            return UserStateKeeper.WebAccessReferences.GetOrAdd(baseUri, _ => GetWebApiDbAccessExternalReferences());
        }
        catch (Exception ex)
        {
            logger.Error("Could not get external references.", ex);

            throw;
        }
        finally
        {
            UserStateKeeper.semaphoreSlimExtended.Release();
        }
    }

    public bool IsLoggedIn()
    {
        // A login state controller is created from the factory on every call; nothing is cached
        // here.
        return objectFactory.Create<ILoginStateController>().IsInState(AppStates.LoggedIn);
    }

    /// <summary>
    /// Read from the live connection on each call, this decides which of the two caches the
    /// settings lookup uses.
    /// </summary>
    protected bool IsWebAccessConnection => GetCurrentUserDbConnection().ReadonlyColibriDbConnection.IsWebAccessConnection;

    // Application navigation context
    public string ExternalUrlLastPath { get => UserStateKeeper.ExternalUrlLastPath; set => UserStateKeeper.ExternalUrlLastPath = value; }

    public string GetUserId()
    {
        return Principal.UserId();
    }

    public string GetDisplayName()
    {
        // The display-name claim is consulted only when a B2C configuration exists and is enabled.
        // Otherwise, or when that name is empty, the user id is returned.
        var name = aadb2CConfiguration?.IsEnabled == true ? Principal?.GetDisplayName() : null;

        if (string.IsNullOrEmpty(name) == false)
        {
            return name;
        }

        return GetUserId();
    }

    public IUserDbConnection GetCurrentUserDbConnection()
    {
        return userDbConnection;
    }

    public IList<Guid> GetUserGroups()
    {
        // ToList builds a new list from the claims, so the caller gets an indexable collection
        // detached from the enumeration.
        return Principal.UserGroupsFromClaims().ToList();
    }

    public TimeZoneInfo GetUserTimeZone()
    {
        return Principal.UserTimezone();
    }

    public Guid GetUserOid()
    {
        return Principal.UserOid();
    }

    public bool IsInColibriGroup(Guid groupId)
    {
        return Principal.IsInColibriGroup(groupId);
    }

    public IList<Guid> GetPermissions()
    {
        return Principal.PermissionsFromClaims().ToList();
    }

    public bool HasColibriPermissionForFolderType(FolderType folderType)
    {
        // Only the folder type's read-write permission is checked, not a separate read permission.
        return Principal.HasColibriPermission(folderType.FolderReadWritePermission);
    }

    private string GetConnectionString()
    {
        // A missing connection or connection string yields an empty string, which then serves as
        // the cache key.
        return GetCurrentUserDbConnection().ReadonlyColibriDbConnection?.ConnectionString ?? "";
    }

    private string GetBaseUri()
    {
        // A missing connection or base URI yields an empty string, so all such cases share one web
        // cache entry.
        return GetCurrentUserDbConnection().ReadonlyColibriDbConnection?.BaseUri?.ToString() ?? "";
    }
}
