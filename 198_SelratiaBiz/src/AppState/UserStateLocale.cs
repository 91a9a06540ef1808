/*
 * Extends the base user state with settings built locally from the application's external URLs and
 * with a concern JWT worked out per read. GetLocalSettings replaces the base loader that the
 * settings cache calls for direct connections. It fills the DTO from the connection's platform
 * and, for a rich client, from its configured URLs. WebApiDbAccessJwt is exposed only on
 * web-access connections. ConcernJwt prefers an override from SetConcernJwt, then the cached
 * settings for web connections, and otherwise creates a token for the current principal and
 * platform.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Biz.AppState;

public class UserStateLocale : UserStateBase
{
    public UserStateLocale(
        IColibriLoggerSingleton logger,
        ILocalServiceSettingsReadService localServiceSettingsReadService,
        IWebApiDbAccessSettingsReadService webApiDbAccessSettingsReadService,
        IObjectFactory objectFactory,
        IConfigurationManager configurationManager,
        IAadb2cConfiguration aadb2CConfiguration,
        IColibriJwtService selratiaJwtService,
        IApplication application,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        IUserDbConnection userDbConnection,
        IColibriPlatformProvider selratiaPlatformProvider,
        UserStateKeeper userStateKeeper
    ) : base(logger, localServiceSettingsReadService, webApiDbAccessSettingsReadService, objectFactory, configurationManager, aadb2CConfiguration, selratiaClaimsPrincipalProvider, userDbConnection, userStateKeeper)
    {
        this.selratiaJwtService = selratiaJwtService;
        this.application = application;
        this.selratiaPlatformProvider = selratiaPlatformProvider;
    }

    private readonly IColibriJwtService selratiaJwtService;
    private readonly IApplication application;
    private readonly IColibriPlatformProvider selratiaPlatformProvider;

    /// <summary>
    /// When called from GetExternalReferencesDependingOnConnection, this runs while the keeper's
    /// semaphore is held, and its result is cached per connection string.
    /// </summary>
    protected override SettingsServerSettingsDto? GetLocalSettings()
    {
        var platform = GetPlatformConnection();

        // Each URL stays null unless the application is a rich client, so any other application
        // gets a DTO carrying only the platform and the concern JWT.
        var nlr = application is IApplicationRichClient richClient ? richClient.ExternalUrlNewLibrary : null;
        var chf = application is IApplicationRichClient richClient1 ? richClient1.ExternalUrlColorHubFrontend : null;
        var chb = application is IApplicationRichClient richClient2 ? richClient2.ExternalUrlColorHubBackend : null;
        var bdf = application is IApplicationRichClient richClient3 ? richClient3.ExternalUrlBrandAndDesignFrontend : null;
        var bdb = application is IApplicationRichClient richClient4 ? richClient4.ExternalUrlBrandAndDesignBackend : null;
        var psb = application is IApplicationRichClient richClient5 ? richClient5.ExternalUrlPlatformServicesBackend : null;
        var psf = application is IApplicationRichClient richClient6 ? richClient6.ExternalUrlPlatformServicesFrontend : null;
        var wmf = application is IApplicationRichClient richClient7 ? richClient7.ExternalUrlWebMatchingFrontend : null;
        var wmb = application is IApplicationRichClient richClient8 ? richClient8.ExternalUrlWebMatchingBackend : null;
        var ef = application is IApplicationRichClient richClient9 ? richClient9.ExternalUrlEvaluationFrontend : null;
        var eb = application is IApplicationRichClient richClient10 ? richClient10.ExternalUrlEvaluationBackend : null;
        var sb = application is IApplicationRichClient richClient11 ? richClient11.ExternalUrlScientificEngineBackend : null;
        var cmf = application is IApplicationRichClient richClient12 ? richClient12.ExternalUrlColorantSetManagerFrontend : null;
        var cmb = application is IApplicationRichClient richClient13 ? richClient13.ExternalUrlColorantSetManagerBackend : null;

        // Arguments follow the DTO constructor order, with an empty string seventh and the
        // ConcernJwt getter eighth. For a direct connection, that getter does not go back to the
        // settings cache but may create a token through the JWT service.
        return new
        (
            platform,
            nlr,
            chf,
            chb,
            bdf,
            bdb,
            "",
            ConcernJwt,
            psb,
            psf,
            wmf,
            wmb,
            ef,
            eb,
            sb,
            cmf,
            cmb
        );
    }

    private string GetPlatformConnection()
    {
        // A missing connection or platform yields an empty string.
        return GetCurrentUserDbConnection()?.ReadonlyColibriDbConnection?.GetPlatform() ?? "";
    }

    public override string WebApiDbAccessJwt
    {
        get
        {
            // Direct or missing connections always report an empty token, even when one is stored;
            // the setter still stores the value.
            if (userDbConnection.ReadonlyColibriDbConnection?.IsWebAccessConnection != true)
            {
                return "";
            }

            return UserStateKeeper.WebApiDbAccessJwt ?? "";
        }
        set => UserStateKeeper.WebApiDbAccessJwt = value;
    }

    public override string? ConcernJwt
    {
        get
        {
            if (UserStateKeeper.ConcernJwtOverride is not null)
            {
                return UserStateKeeper.ConcernJwtOverride;
            }

            var dbConnection = GetCurrentUserDbConnection();

            if (dbConnection.ReadonlyColibriDbConnection is null)
            {
                // Without a connection the result is null, unlike the empty string returned on the
                // other fallback paths.
                return null;
            }

            if (dbConnection.ReadonlyColibriDbConnection.IsWebAccessConnection)
            {
                // Web connections take the token from the cached settings DTO, which may load it
                // from the web API under the keeper's semaphore.
                return GetExternalReferencesDependingOnConnection().PlatformConcernJwt;
            }

            var platformId = selratiaPlatformProvider.GetPlatformId();

            if (string.IsNullOrEmpty(platformId))
            {
                // Without a platform id no token can be created, so an empty string is returned.
                return "";
            }

            // On the server, the concern JWT is only used, if authorizing on SettingsServer or AzureDb - thus can be omitted
            if (objectFactory.Create<IAppType>().IsWebApiServer)
            {
                return "";
            }

            // The value that is stored in the user: need to incorporate full auth process, as a token is only valid, if all information are matching
            var concernJwt = Task.Run(async () => await selratiaJwtService.CreateTokenAsync(Principal, platformId, false)).GetAwaiter().GetResult();

            // The token is not stored, so each read on this path calls the JWT service again.
            return concernJwt;
        }
    }

    /// <summary>
    /// Sets an override that ConcernJwt returns ahead of every other source; passing null removes
    /// the override.
    /// </summary>
    public void SetConcernJwt(string v)
    {
        UserStateKeeper.ConcernJwtOverride = v;
    }
}
