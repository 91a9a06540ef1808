/*
 * Shared base of all commands: it derives display name, identifier and required permissions from
 * the ColibriCommandType each subclass supplies, and decides IsEnabled by checking those
 * permissions against the current user.
 */
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Domain.Commands;

public abstract class AbstractBaseCommand : NotifyingObject, ICommand
{
    protected readonly IColibriLoggerSingleton Logger;
    protected readonly IObjectFactory ObjectFactory;

    protected AbstractBaseCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
    {
        Logger = logger;
        ObjectFactory = objectFactory;
    }

    public abstract ColibriCommandType ColibriCommandType { get; }

    public virtual bool IsEnabled => IsInPermissions(Permissions);

    public virtual string DisplayName => ColibriCommandType.DisplayName;

    public virtual string Identifier => ColibriCommandType.HumanReadableName;

    protected Permission[] Permissions
    {
        get => ColibriCommandType.Permissions;
    }

    /// <summary>
    /// Resolves a fresh IUserState from the object factory on every call, so the answer follows the
    /// principal current at call time rather than at construction.
    /// </summary>
    protected bool IsInPermissions(IList<Permission> permissions) =>
        ObjectFactory.Create<IUserState>().Principal.HasColibriPermissions(permissions.ToArray());

    protected void ErrorLogging(Exception e) =>
        Logger.ErrorFormat("Could not execute task '{0}', reason: {1}", GetType(), e);
}
