/*
 * Translates Selratia registrations into Microsoft.Extensions.DependencyInjection service
 * descriptors. Each Register overload first removes existing descriptors for the service type, so
 * the latest registration wins. It maps Singleton, Transient and Scoped directly and resolves
 * Session to the lifestyle chosen at construction. Binding classes arrive through Bind, which
 * records each binding type once and lets it call the Register overloads on this container.
 * Resolution goes through a shared MicrosoftDependencyInjectionObjectFactory that builds its
 * provider from the same collection on first use, so registrations must be finished before
 * anything is created through it.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Framework.MicrosoftDependencyInjection;

public class MicrosoftDependencyInjectionContainer : IContainer, ISelratiaServiceCollection
{
    /// <summary>
    /// Used by the overloads that take no lifestyle argument.
    /// </summary>
    private const LifeStyle defaultLifestyle = LifeStyle.Transient;

    private readonly IServiceCollection serviceCollection;
    private readonly MicrosoftDependencyInjectionObjectFactory objectFactory;
    private readonly IColibriLogger diBootstrapLogger;
    /// <summary>
    /// Target lifestyle for Session registrations; never Session itself.
    /// </summary>
    private readonly LifeStyle correspondingSessionLifeStyle;

    /// <summary>
    /// Runtime types of binding classes already applied; also the lock object for Bind.
    /// </summary>
    private readonly HashSet<Type> registeredSelratiaBindings = new();

    public MicrosoftDependencyInjectionContainer(IServiceCollection serviceCollection,
        IColibriLogger diBootstrapLogger, LifeStyle correspondingSessionLifeStyle, bool useAsServiceLocator)
    {
        // Session is rejected because the Session cases re-enter Register with this value, which
        // would then recurse without end.
        if (correspondingSessionLifeStyle == LifeStyle.Session)
            throw new InvalidOperationException();

        this.serviceCollection = serviceCollection;
        this.diBootstrapLogger = diBootstrapLogger;
        this.correspondingSessionLifeStyle = correspondingSessionLifeStyle;

        objectFactory = new MicrosoftDependencyInjectionObjectFactory(serviceCollection);
        if (useAsServiceLocator)
            ColibriDependencyInjection.UseAsServiceLocator(objectFactory);
        // The creator ignores its argument, so every resolution of IObjectFactory returns this one
        // factory, whichever provider resolves it.
        Register<IObjectFactory>(LifeStyle.Singleton, () => objectFactory);
    }

    public void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface
    {
        Register<TInterface, TImplementation>(defaultLifestyle);
    }

    public void Register<TInterface, TImplementation>(LifeStyle lifestyle) where TInterface : class
        where TImplementation : class, TInterface
    {
        RemoveExistingBindings(typeof(TInterface));
        switch (lifestyle)
        {
            case LifeStyle.Singleton:
                serviceCollection.AddSingleton<TInterface, TImplementation>();
                break;
            case LifeStyle.Transient:
                serviceCollection.AddTransient<TInterface, TImplementation>();
                break;
            case LifeStyle.Scoped:
                serviceCollection.AddScoped<TInterface, TImplementation>();
                break;
            case LifeStyle.Session:
                // Resolves once more with the mapped lifestyle; with Scoped as the mapping this
                // ends up in AddScoped.
                Register<TInterface, TImplementation>(correspondingSessionLifeStyle);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(lifestyle), lifestyle, null);
        }
    }

    public void Register<TImplementation>() where TImplementation : class
    {
        Register<TImplementation>(defaultLifestyle);
    }

    public void Register<TImplementation>(LifeStyle lifestyle) where TImplementation : class
    {
        Register<TImplementation, TImplementation>(lifestyle);
    }

    /// <summary>
    /// Hands the creator a factory over the provider doing the resolving: the shared factory when
    /// it is the shared provider, otherwise a new wrapper, so a scoped resolution builds
    /// dependencies from that scope rather than from the root. Reading
    /// objectFactory.ServiceProvider builds the shared provider if it does not exist yet.
    /// </summary>
    private TInterface ServiceProviderFactory<TInterface>(IServiceProvider serviceProvider, Func<IObjectFactory, TInterface> creator)
    {
        return (serviceProvider == objectFactory.ServiceProvider)
            ? creator(objectFactory)
            : creator(new MicrosoftDependencyInjectionObjectFactory(serviceProvider));
    }
    
    public void Register<TInterface>(LifeStyle lifestyle, Func<IObjectFactory, TInterface> creator) where TInterface : class
    {
        RemoveExistingBindings(typeof(TInterface));
        switch (lifestyle)
        {
            case LifeStyle.Singleton:
                serviceCollection.AddSingleton<TInterface>(serviceProvider => ServiceProviderFactory(serviceProvider, creator));
                break;
            case LifeStyle.Transient:
                serviceCollection.AddTransient<TInterface>(serviceProvider => ServiceProviderFactory(serviceProvider, creator));
                break;
            case LifeStyle.Scoped:
                serviceCollection.AddScoped<TInterface>(serviceProvider => ServiceProviderFactory(serviceProvider, creator));
                break;
            case LifeStyle.Session:
                Register<TInterface>(correspondingSessionLifeStyle, creator);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(lifestyle), lifestyle, null);
        }

    }

    /// <summary>
    /// Adapts a parameterless creator to the factory-taking overload by discarding the factory
    /// argument.
    /// </summary>
    public void Register<TImplementation>(LifeStyle lifestyle, Func<TImplementation> creator) where TImplementation : class
    {
        Register<TImplementation>(lifestyle, objectFactory => creator());
    }

    public void Register(Type interfaceType, Type implementationType, LifeStyle lifestyle)
    {
        RemoveExistingBindings(interfaceType);
        switch (lifestyle)
        {
            case LifeStyle.Singleton:
                serviceCollection.AddSingleton(interfaceType, implementationType);
                break;
            case LifeStyle.Transient:
                serviceCollection.AddTransient(interfaceType, implementationType);
                break;
            case LifeStyle.Scoped:
                serviceCollection.AddScoped(interfaceType, implementationType);
                break;
            case LifeStyle.Session:
                Register(interfaceType, implementationType, correspondingSessionLifeStyle);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(lifestyle), lifestyle, null);
        }
    }

    public void Register(Type interfaceType, Type implementationType)
    {
        Register(interfaceType, implementationType, defaultLifestyle);
    }

    public void RegisterConditional(Type interfaceType, Type implementationType, LifeStyle lifeStyle, Predicate<IPredicateContext> predicate)
    {
        Register(interfaceType, implementationType, lifeStyle);
    }

    public void RegisterConditional<TInterface, TImplementation>
        (LifeStyle lifeStyle, Predicate<IPredicateContext> predicate)
        where TInterface : class
        where TImplementation : class, TInterface
    {
        Register<TInterface, TImplementation>(lifeStyle);
    }

    public void RegisterConditional<TInterface, TImplementation>(Predicate<IPredicateContext> predicate)
        where TInterface : class
        where TImplementation : class, TInterface
    {
        Register<TInterface, TImplementation>(defaultLifestyle);
    }

    public bool AllowOverrides { set { } }

    public IObjectFactory ObjectFactory => objectFactory;

    public void Bind<TBindings>() where TBindings : ColibriDiBindings, new()
    {
        var bindings = new TBindings();
        Bind(bindings);
    }
    
    public void Bind(ColibriDiBindings bindingDefinition)
    {
        // Monitor locks are reentrant, so a binding class that calls Bind on this container from
        // its Register does not deadlock on the same thread.
        lock(registeredSelratiaBindings)
        {
            var bindingType = bindingDefinition.GetType();
            if(registeredSelratiaBindings.Contains(bindingType))
            {
                // Duplicates are detected by exact runtime type; a second instance of the same
                // class is skipped after the warning, not applied.
                diBootstrapLogger.WarnFormat("Attempted to register the same bindings class twice: '{0}'", bindingType.Name);
                return;
            }

            // The type is recorded before Register runs, so a binding class that binds itself
            // again hits the duplicate check.
            registeredSelratiaBindings.Add(bindingType);
            bindingDefinition.Register(this);
        }
    }

    private void RemoveExistingBindings(Type serviceType)
    {
        // ToArray snapshots the matches so descriptors can be removed while iterating.
        foreach (var serviceDescriptor in serviceCollection.Where(x => x.ServiceType == serviceType).ToArray())
            serviceCollection.Remove(serviceDescriptor);
    }
}
