/*
 * Extension methods start a Selratia binding setup on an IServiceCollection and chain
 * registrations onto it. UseSelratiaBindings creates the wrapping collection, and Add and
 * AddLoggers then act on it and return the same instance so calls can be chained.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Defaults to a ConsoleLogger for bootstrap warnings, maps Session to Scoped and installs the
    /// factory as the service locator.
    /// </summary>
    public static ISelratiaServiceCollection UseSelratiaBindings(this IServiceCollection services, LifeStyle correspondingSessionLifeStyle = LifeStyle.Scoped, bool useAsServiceLocator = true)
    {
        return UseSelratiaBindings(services, new ConsoleLogger(), correspondingSessionLifeStyle, useAsServiceLocator);
    }
    
    public static ISelratiaServiceCollection UseSelratiaBindings(this IServiceCollection services, IColibriLogger logger, LifeStyle correspondingSessionLifeStyle, bool useAsServiceLocator)
    {
        return new SelratiaServiceCollection(services, logger, correspondingSessionLifeStyle, useAsServiceLocator);
    }

    public static ISelratiaServiceCollection Add<TBindings>(this ISelratiaServiceCollection selratiaServiceCollection) where TBindings : ColibriDiBindings, new()
    {
        selratiaServiceCollection.Bind<TBindings>();
        return selratiaServiceCollection;
    }
    
    public static ISelratiaServiceCollection Add(this ISelratiaServiceCollection selratiaServiceCollection, ColibriDiBindings bindings)
    {
        selratiaServiceCollection.Bind(bindings);
        return selratiaServiceCollection;
    }
    
    /// <summary>
    /// The creator receives a Type and returns the logger for it; it is handed to the object
    /// factory, which the container also registers as IObjectFactory.
    /// </summary>
    public static ISelratiaServiceCollection AddLoggers(this ISelratiaServiceCollection selratiaServiceCollection, Func<Type, IColibriLogger> loggerCreator)
    {
        selratiaServiceCollection.ObjectFactory.SetLoggerFactory(loggerCreator);
        return selratiaServiceCollection;
    }
}
