/*
 * Finds the directly reachable trackable children of an entity using getter delegates that are
 * built once per runtime type and then cached. Single-valued trackable properties and generic
 * collections of trackables are both followed, and properties carrying the meta-info or transient
 * attributes are skipped.
 */
using System.Collections;
using System.Reflection;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Tracking;

public class EntityRecursionCache
{
    /// <summary>
    /// The key is the entity's runtime type, and the value pairs single-item getters with
    /// collection getters. Entries are never removed, so there is one entry per distinct type seen.
    /// </summary>
    private static readonly Dictionary<Type, Tuple<IList<ITrackableDelegate>, IList<IEnumerableDelegate>>> Trackables = new();
    public static IList<ITrackable> GetTrackables(ITrackable trackable)
    {
        Tuple<IList<ITrackableDelegate>, IList<IEnumerableDelegate>> functions;
        // The lock covers both the lookup and the insertion, so two threads cannot build the same
        // type and then collide on Add, which throws on a duplicate key.
        lock (Trackables) 
        { 
            if (!Trackables.ContainsKey(trackable.GetType()))
            {
                var type = trackable.GetType();
                
                var trackableFunctions = new List<ITrackableDelegate>();
                var enumerableFunctions = new List<IEnumerableDelegate>();
                foreach (var property in type.GetProperties())
                {
                    if (property.GetIndexParameters().Length == 0 &&  !IgnoreProperty(property))
                    {
                        // Only the first generic argument is checked, so a string (no generic
                        // arguments) or a Dictionary<string, X> (first argument string) is never
                        // followed.
                        if (typeof(ICollection).IsAssignableFrom(property.PropertyType) ||
                            (typeof(IEnumerable).IsAssignableFrom(property.PropertyType) && !typeof(ITrackable).IsAssignableFrom(property.PropertyType)))
                        {
                            var firstType = property.PropertyType.GetGenericArguments().FirstOrDefault();
                            if (firstType != null && typeof(ITrackable).IsAssignableFrom(firstType)) 
                            {
                                // The delegate is made generic over the concrete runtime type, so
                                // the getter binds to that type directly instead of going through
                                // PropertyInfo.GetValue on each call.
                                var @delegate = Activator.CreateInstance(typeof(EnumerableDelegate<>).MakeGenericType(type), property) as IEnumerableDelegate;
                                enumerableFunctions.Add(@delegate);
                            }
                        }
                        else if (typeof(ITrackable).IsAssignableFrom(property.PropertyType))
                        {
                            var trackableFunc = Activator.CreateInstance(typeof(TrackableDelegate<>).MakeGenericType(type), property) as ITrackableDelegate;
                            trackableFunctions.Add(trackableFunc);
                        }
                    } 
                }
                
                Trackables.Add(type, new Tuple<IList<ITrackableDelegate>, IList<IEnumerableDelegate>>(trackableFunctions, enumerableFunctions));
            }

            functions = Trackables[trackable.GetType()];
        }
        
        var result = new List<ITrackable>();
        // The delegates run outside the lock, and null navigation values are added as null entries
        // in the result.
        foreach (var trackableDelegate in functions.Item1)
        {
            result.Add(trackableDelegate.GetTrackable(trackable));
        }
        
        foreach (var enumerableDelegate in functions.Item2)
        {
            // The collection getter is invoked twice, once for the null check and once to
            // enumerate; elements that are not ITrackable are dropped.
            if (enumerableDelegate.GetEnumerable(trackable) != null)
            {
                foreach (var o in enumerableDelegate.GetEnumerable(trackable))
                {
                    if (o is ITrackable t)
                    {
                        result.Add(t);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true when any attribute on the property is MetaInfoTracking, MetaInfoReference or
    /// Transient.
    /// </summary>
    private static bool IgnoreProperty(PropertyInfo propertyInfo)
    {
        bool result = false;
        var attributes = propertyInfo.GetCustomAttributes();
        foreach (var attribute in attributes)
        {
            if (attribute is MetaInfoTrackingAttribute or MetaInfoReferenceAttribute or TransientAttribute)
            {
                result = true;
                break;
            }
        }

        return result;
    }
}
