/*
 * Wraps a collection property getter as an open-instance delegate, so a cached instance can read
 * that property from any entity of type T without reflection.
 */
using System.Collections;
using System.Reflection;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Tracking;


public class EnumerableDelegate<T> : IEnumerableDelegate where T : ITrackable
{
    private readonly Func<T, IEnumerable> enumerable;

    public EnumerableDelegate(PropertyInfo propertyInfo)
    {
        enumerable = (Func<T, IEnumerable>)Delegate.CreateDelegate(typeof(Func<T, IEnumerable>), propertyInfo.GetGetMethod()!);
    }
    
    public IEnumerable GetEnumerable(object o)
    {
        // The cast throws if o is not a T.
        return enumerable.Invoke((T)o);
    }
}
