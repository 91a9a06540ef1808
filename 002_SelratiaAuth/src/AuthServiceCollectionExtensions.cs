/*
 * Registers the auth module by enabling the framework's binding layer on the service collection
 * and binding AuthBindings. It returns the same collection so calls can be chained.
 */
using Selratia.Auth.Adapters.Configurations;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Auth;

public static class AuthServiceCollectionExtensions
{
    public static IServiceCollection AddColibriAuth(this IServiceCollection serviceCollection)
    {
        var bindings = serviceCollection.UseSelratiaBindings(LifeStyle.Singleton, true);

        bindings.Bind<Infrastructure.IocBindings.AuthBindings>();

        return serviceCollection;
    }
}
