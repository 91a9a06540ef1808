/*
 * Registers this module's services in the container: first the context provider, the shared auth
 * bindings and the user repository, then both facades, the database login and the user group
 * repository. Every registration here uses a scoped lifetime, so one instance serves each
 * container scope.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.EfCore.Adapters;
using Selratia.Auth.EfCore.Adapters.Facades;
using Selratia.Auth.EfCore.Infrastructure.Persister.ContextProviders;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Auth.EfCore.Infrastructure.IocBindings;

public class AuthEfCoreBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        DbContextProviderBindings.Register(container);
        AuthBindings.StaticRegister(container);
        RepositoryBindings.Register(container);
        
        container.Register<IAuthentication, AuthenticationFacade>(LifeStyle.Scoped);
        container.Register<IAuthorization, AuthorizationFacade>(LifeStyle.Scoped);

        container.Register<IColibriDbLogin, SelratiaDbLogin>(LifeStyle.Scoped);
        container.Register<Selratia.Auth.Adapters.Facades.ISelratiaUserGroupRepository, Infrastructure.Repositories.SelratiaUserGroupRepository>(LifeStyle.Scoped);
    }
}
