using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.Abstractions.Factory;

/// <summary>
/// Class for accessing locally bound services through the 'ColibriDependencyInjection' class.
/// </summary>
public static class ServiceLocator {
    /// <summary>
    /// Gives null, not an exception, when no container is set up; callers have to check for that.
    /// </summary>
    public static IObjectFactory ObjectFactory => ColibriDependencyInjection.TryGetServiceLocator(out var serviceLocator) ? serviceLocator : null;
}
