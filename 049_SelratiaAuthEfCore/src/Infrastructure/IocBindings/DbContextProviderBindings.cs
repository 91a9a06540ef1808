/*
 * Registers the database context provider with a scoped lifetime, one instance per container
 * scope.
 */
using Selratia.Auth.EfCore.Infrastructure.Persister.ContextProviders;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Auth.EfCore.Infrastructure.IocBindings;

internal static class DbContextProviderBindings
{
    internal static void Register(IContainer container)
    {
        container.Register<IDbContextProvider, DbContextProvider>(LifeStyle.Scoped);
    }
}
