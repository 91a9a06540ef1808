/*
 * Binds the user repository interface to SelratiaUserRepository with a scoped lifetime, one per
 * container scope.
 */
using Selratia.Auth.EfCore.Adapters.Repositories;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Auth.EfCore.Infrastructure.IocBindings;

internal static class RepositoryBindings
{
    internal static void Register(IContainer container)
    {
        container.Register<IColibriUserRepository, Repositories.SelratiaUserRepository>(LifeStyle.Scoped);
    }
}
