using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Auth.EfCore;

/// <summary>
/// Registers this library's services by handing the binding class to the Selratia binding layer.
/// </summary>
public static class AuthServiceCollectionExtensions
{
    /// <summary>
    /// Returns the same collection so calls can be chained.
    /// </summary>
    public static IServiceCollection AddSelratiaAuthEfCore(this IServiceCollection serviceCollection)
    {
        serviceCollection.UseSelratiaBindings()
            .Bind<AuthEfCoreBindings>();

        return serviceCollection;
    }
}
