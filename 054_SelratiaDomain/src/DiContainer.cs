/*
 * Creates an instance of a requested type through a static, replaceable creator function, or
 * through the service locator's ObjectFactory while no function is set.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain;

public static class DiContainer
{
    private static Func<Type, object> creatorLambda;

    public static T CreateScoped<T>()
    {
        if (creatorLambda == null)
            return (T)ObjectFactory.Create(typeof(T));
        return (T)creatorLambda(typeof(T));
    }

    /// <summary>
    /// Passing null restores the ObjectFactory fallback in CreateScoped.
    /// </summary>
    public static void SetScopedCreatorLambda(Func<Type, object> newCreatorLambda)
    {
        creatorLambda = newCreatorLambda;
    }
}
