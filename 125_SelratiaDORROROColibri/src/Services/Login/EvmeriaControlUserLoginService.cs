/*
 * Logs into the online database with the Colibri user name and encrypted password from
 * configuration, then verifies the required license permissions. The login first moves the login
 * state controller to the logout state, sets the credentials on the current user's database
 * connection, and logs in again. It finishes by calling CheckPermissions. CheckPermissions reads
 * the principal from the current user state and compares it against the same permission list that
 * GetRequiredPermissions returns.
 */
using Selratia.DORRORO.Colibri.Domain.Exceptions;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Selratia.Services.WebApi;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.DORRORO.Colibri.Services.Login;

public class EvmeriaControlUserLoginService : IEvmeriaControlUserLoginService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ILoginStateController loginStateController;
    private readonly IEvmeriaControlConfig evmeriaControlConfig;
    private readonly IObjectFactory objectFactory;

    public EvmeriaControlUserLoginService(IColibriLoggerSingleton logger, ILoginStateController loginStateController,
                IEvmeriaControlConfig evmeriaControlConfig, IObjectFactory objectFactory)
    {
        this.logger = logger;
        this.loginStateController = loginStateController;
        this.evmeriaControlConfig = evmeriaControlConfig;
        this.objectFactory = objectFactory;
    }

    public Permission[] GetRequiredPermissions()
    {
        return EvmeriaControlRequireSelratiaLicenseHandler.Permissions;
    }

    public async Task EvmeriaControlLoginAsync(CancellationToken cancellationToken = default)
    {
        evmeriaControlConfig.GetFromConfig(out var serviceLifeTimeMinutes, out var colibriApiServer,
            out var username, out var encryptedPassword, out var proxyAddress,
            out var proxyUsername, out var proxyPassword, out var requestTimeoutSeconds,
            out var aiMultiplier, out var additionalFactor);

        logger.DebugFormat("Try to login with user '{0}'.", username);

        // The order is logout, then credentials on the connection, then login, so the new login
        // follows the change of credentials.
        await loginStateController.ToLogoutStateAsync(cancellationToken).ConfigureAwait(false);

        // The connection is taken from a user state created by the object factory at this point,
        // after the logout has completed.
        var connection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();

        connection.SetColibriUserCredentials(username, encryptedPassword);

        await loginStateController.LoginToOnlineDbAsync(cancellationToken).ConfigureAwait(false);

        // The check runs only after the login has succeeded. Any missing permission throws here,
        // so the success message is logged only when every permission is present.
        CheckPermissions();
        
        logger.DebugFormat("Successful login of user '{0}'", username);
    }

    public void CheckPermissions()
    {
        var principal = objectFactory.Create<IUserState>().Principal;

        // Every missing permission is collected before anything is thrown, so the exception lists
        // all of them rather than only the first. When nothing is missing, the method returns
        // without effect.
        var permissionsQueue = new Queue<Permission>();

        foreach (var permission in EvmeriaControlRequireSelratiaLicenseHandler.Permissions)
        {
            if (!principal.HasColibriPermission(permission))
            {
                permissionsQueue.Enqueue(permission);
            }
        }

        if (permissionsQueue.Count>0)
        {
            throw new MissingPermissionException(permissionsQueue);
        }
    }
}
