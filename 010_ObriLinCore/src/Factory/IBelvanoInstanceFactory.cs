/*
 * Declares creating instances by generic reference type or by runtime Type.
 */
using System;

namespace ObriLin.Core.Factory
{
    public interface IRamphastosInstanceFactory
    {
        T Create<T>() where T : class;
        object Create(Type type);
    }
}
