/*
 * Adapts the framework's instance factory interface to the application's service locator, so
 * objects the framework creates resolve from the same object factory.
 */
using Selratia.Domain.Abstractions.Factory;
using ObriLin.Core.Factory;

namespace Selratia.Ui.Factory;

internal class RamphastosFactory : IRamphastosInstanceFactory
{
    public T Create<T>() where T : class
    {
        return ServiceLocator.ObjectFactory.Create<T>();
    }

    public object Create(Type type)
    {
        return ServiceLocator.ObjectFactory.Create(type);
    }
}
