/*
 * Wraps a MicrosoftDependencyInjectionContainer built over a given IServiceCollection and forwards
 * binding classes and object-factory access to it, so callers register through the container
 * without holding it directly.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;

public class SelratiaServiceCollection : ISelratiaServiceCollection
{
    public MicrosoftDependencyInjectionContainer Container { get; }

    /// <summary>
    /// Argument checks, such as rejecting a Session mapping, happen in the container constructor.
    /// </summary>
    public SelratiaServiceCollection(IServiceCollection services, IColibriLogger logger, LifeStyle correspondingSessionLifeStyle, bool useAsServiceLocator)
    {
        Container = new MicrosoftDependencyInjectionContainer(services, logger, correspondingSessionLifeStyle, useAsServiceLocator);
    }
    
    public void Bind<TBindings>() where TBindings : ColibriDiBindings, new()
    {
        Container.Bind<TBindings>();
    }

    public void Bind(ColibriDiBindings bindings)
    {
        Container.Bind(bindings);
    }

    public IObjectFactory ObjectFactory => Container.ObjectFactory;
}
