/*
 * Registers the two database context providers, the search provider and the extended read-only
 * provider, against their interfaces with the Scoped lifestyle.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.ContextProviders;

namespace Selratia.Library.Backend.Infrastructure.IocBindings;

internal static class ContextProviderBindings
{
    internal static void Register(IContainer container)
    {
        container.Register<IDbSearchContextProvider, DbSearchContextProvider>(LifeStyle.Scoped);
        container.Register<IExtendedReadOnlyContextProvider, ExtendedReadOnlyContextProvider>(LifeStyle.Scoped);
    }
}
