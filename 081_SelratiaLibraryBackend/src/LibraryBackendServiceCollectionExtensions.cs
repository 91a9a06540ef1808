/*
 * Exposes one extension method that plugs the library backend into Microsoft dependency injection
 * through the Selratia binding bridge. It adds the backend bindings and three auth binding sets
 * with a scoped lifestyle.
 */
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Library.Backend;

public static class LibraryBackendServiceCollectionExtensions
{
    public static IServiceCollection AddLibraryBackend(this IServiceCollection services)
    {
        services
            .UseSelratiaBindings(LifeStyle.Scoped, true)
            .Add<LibraryBackendBindings>()
            .Add<AuthBindings>()
            .Add<AuthEfCoreBindings>()
            .Add(new AuthAspNetCoreBindings());
        
        // Returns the same collection so that startup code can chain further registrations.
        return services;
    }
}
