/*
 * Resolves objects for the framework through an IServiceProvider, either one supplied directly or
 * one built lazily from an IServiceCollection on first access and then cached.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Framework.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Framework.MicrosoftDependencyInjection;

public class MicrosoftDependencyInjectionObjectFactory : ObjectFactoryCore
{
    private readonly IServiceCollection serviceCollection;
    private IServiceProvider? serviceProvider;

    public MicrosoftDependencyInjectionObjectFactory(IServiceCollection serviceCollection)
    {
        this.serviceCollection = serviceCollection;
    }
    
    public MicrosoftDependencyInjectionObjectFactory(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
    }

    internal IServiceProvider ServiceProvider
    {
        [return: NotNull]
        get
        {
            // Built once; descriptors added to the collection afterwards are not seen by this
            // provider.
            serviceProvider ??= serviceCollection.BuildServiceProvider();
            return serviceProvider;
        }
    }

    public override T Create<T>()
    {
        return ServiceProvider.GetService<T>()!;
    }

    public override T? Create<T>(Type targetType) where T : class
    {
        return ServiceProvider.GetService(targetType) as T;
    }

    public override object Create(Type targetType)
    {
        return ServiceProvider.GetService(targetType)!;
    }

    public override Type? GetBinding(Type serviceType)
    {
        // Only the provider constructor leaves the collection null; then the binding is found by
        // resolving an instance and reading its type.
        if (serviceCollection is null)
        {
            return ServiceProvider.GetService(serviceType)?.GetType();
        }

        // Takes the first descriptor for the type; ImplementationType is null for factory or
        // instance registrations, so those return null.
        return serviceCollection.Where(x => x.ServiceType == serviceType).Select(x => x.ImplementationType).FirstOrDefault();
    }
}
