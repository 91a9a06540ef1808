/*
 * Builds a user state that passes every dependency straight to the base and changes only how the
 * principal is held.
 */
using System.Security.Claims;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;

namespace Selratia.Biz.AppState;

public class UserStateCalculationServer : UserStateBase
{
    public UserStateCalculationServer(
        IColibriLoggerSingleton logger,
        ILocalServiceSettingsReadService localServiceSettingsReadService,
        IWebApiDbAccessSettingsReadService webApiDbAccessSettingsReadService,
        IObjectFactory objectFactory,
        IConfigurationManager configurationManager,
        IAadb2cConfiguration aadb2CConfiguration,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        IUserDbConnection userDbConnection,
        UserStateKeeper userStateKeeper
    ) : base(logger, localServiceSettingsReadService, webApiDbAccessSettingsReadService, objectFactory, configurationManager, aadb2CConfiguration, selratiaClaimsPrincipalProvider, userDbConnection, userStateKeeper)
    {
    }

    /// <summary>
    /// This auto-property keeps the principal in the instance instead of the claims principal
    /// provider, and is null until assigned. Setting it does not reset LastCacheTime, so a
    /// principal change here leaves the settings DTO caches in place. Base methods such as
    /// GetUserId read the principal through this override.
    /// </summary>
    public override ClaimsPrincipal Principal { get; set; }
}
