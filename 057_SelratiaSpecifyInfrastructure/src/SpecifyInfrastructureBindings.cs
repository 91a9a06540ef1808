/*
 * Registers the Specify persistence services with the framework container, binding the database
 * context provider and the standard repository interfaces to their implementations, both with a
 * scoped lifestyle.
 */
using Selratia.Specify.Infrastructure.Persistence.Contexts;
using Selratia.Specify.Infrastructure.Persistence.Contexts.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Repositories;
using Selratia.Specify.Infrastructure.Persistence.Repositories.Interfaces;

using IContainer = Selratia.Framework.DependencyInjection.IContainer;

namespace Selratia.Specify.Infrastructure;

public static class SpecifyInfrastructureBindings
{
    public static void Register(IContainer container)
    {
        // Scoped lifestyle gives each container scope its own instance rather than one shared
        // application-wide.
        container.Register<IDbContextProvider<SpecifyDbContext>, SpecifyDbContextProvider>(Framework.DependencyInjection.LifeStyle.Scoped);
        container.Register<IStandardRepository, StandardRepository>(Framework.DependencyInjection.LifeStyle.Scoped);
    }
}
