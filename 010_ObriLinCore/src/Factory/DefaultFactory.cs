/*
 * Creates instances through Activator, so each requested type needs a public parameterless
 * constructor, otherwise Activator throws.
 */
using System;

namespace ObriLin.Core.Factory
{
    class DefaultFactory : IRamphastosInstanceFactory
    {
        public T Create<T>() where T : class
        {
            return Activator.CreateInstance<T>();
        }

        public object Create(Type type)
        {
            return Activator.CreateInstance(type);
        }
    }
}
