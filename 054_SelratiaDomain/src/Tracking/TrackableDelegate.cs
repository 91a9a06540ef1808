/*
 * Wraps a getter for a single trackable-valued property as a typed open-instance delegate, so
 * cached instances can read it without reflection.
 */
using System.Reflection;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Tracking;

public class TrackableDelegate<T> : ITrackableDelegate where T : ITrackable
{
    private readonly Func<T, ITrackable> trackable;

    public TrackableDelegate(PropertyInfo propertyInfo)
    {
        trackable = (Func<T, ITrackable>)Delegate.CreateDelegate(typeof(Func<T, ITrackable>), propertyInfo.GetGetMethod()!);
    }

    public ITrackable GetTrackable(object o)
    {
        // The cast throws if o is not a T.
        return trackable.Invoke((T)o);
    }
}
