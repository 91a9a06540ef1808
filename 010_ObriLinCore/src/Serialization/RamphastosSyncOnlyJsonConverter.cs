using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ObriLin.Core.AccessCache;
using ObriLin.Core.Logging;
using ObriLin.Core.Notification;

namespace ObriLin.Core.Serialization;

/// <summary>
/// Replaces each written object with a dictionary holding only the properties listed by the
/// SyncOnly attribute, so the client receives a reduced view of each object.
/// </summary>
public class RamphastosSyncOnlyJsonConverter : JsonConverter
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosSyncOnlyJsonConverter));

    private readonly SyncOnlyAttribute syncOnlyAttribute;

    private readonly Predicate<object> predicateClientSerialization;

    /// <summary>
    /// Caches the reduced object built for each object while writing JSON, so that every object is only reduced once.
    /// The reduced objects only contain the properties named by the SyncOnly attribute.
    /// </summary>
    private Dictionary<object, IDictionary<string, object>> fullToReducedObjects;
    
    /// <summary>
    /// We never manually read a JSON wit this converter. We only use it to serialize objects.
    /// </summary>
    public override bool CanRead => false;
    
    /// <summary>
    /// We only serialize objects for a connected client. Otherwise this converter is completely useless.
    /// </summary>
    public override bool CanWrite => predicateClientSerialization(null);

    public RamphastosSyncOnlyJsonConverter(SyncOnlyAttribute syncOnlyAttribute, Predicate<object> predicateClientSerialization)
    {
        this.syncOnlyAttribute = syncOnlyAttribute;
        this.predicateClientSerialization = predicateClientSerialization;
        fullToReducedObjects = new();
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value is IList collection)
        {
            // We did receive a collection that needs to be replaced with a collection of reduced objects.
            var data = CreateReducedObjectList(collection);
            serializer.Serialize(writer, data);
        }
        else
        {
            // We did receive a single object that needs to be replaced with a reduced object.
            var data = ConvertToReducedObject(value);
            serializer.Serialize(writer, data);
        }
        
        // The cache is reset after each top-level write, so identical objects are shared only
        // within one serialized value and are never reused across writes.
        fullToReducedObjects = new();
    }

    private List<object> CreateReducedObjectList(IList list)
    {
        var reducedCollection = new List<object>(list.Count);
        foreach (var obj in list)
        {
            reducedCollection.Add(ConvertToReducedObject(obj));
        }

        return reducedCollection;
    }

    private object ConvertToReducedObject(object obj)
    {
        // Nested lists are flattened recursively into lists of reduced objects; only non-list
        // items are cached.
        if (obj is IList internalList)
        {
            return CreateReducedObjectList(internalList);
        }
        
        return GetOrAddReducedObject(obj);
    }

    private object GetOrAddReducedObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        // Keys use the object's own equality, so two distinct objects that compare equal share one
        // reduced dictionary.
        if (fullToReducedObjects.TryGetValue(obj, out var reducedObj))
        {
            // Already converted this object into a reduced one. Just return it.
            return reducedObj;
        }
        
        // First time we encountered this object. Convert it to a reduced object.
        try
        {
            reducedObj = new Dictionary<string, object>();
            foreach (var propertyName in syncOnlyAttribute.PropertyNames)
            {
                if (!reducedObj.ContainsKey(propertyName))
                {
                    reducedObj.Add(propertyName, RamphastosAccessCache.GetValue(obj, propertyName));
                }
                else
                {
                    // A repeated name is logged rather than thrown, so the first value wins and
                    // the remaining properties are still written.
                    var countOccurrence = syncOnlyAttribute.PropertyNames.Where(x => x == propertyName).Count();
                    if (countOccurrence > 1)
                    {
                        Logger.Error($"Problem with SyncOnly. Property {propertyName} appeared {countOccurrence} times!");
                    }
                    else
                    {
                        Logger.Error("Unexpected error. Key already exists even though we don't have a duplicate in PropertyNames. This indicates a bug in ObriLin and especially the SyncOnly attribute.");
                    }
                }
            }
            // Not reached when a property read throws, so a failed object is rebuilt on its next
            // occurrence within the same write.
            fullToReducedObjects.Add(obj, reducedObj);
        }
        catch (Exception e)
        {
            Logger.Error("Fatal error while trying to build reduced object. Most likely sync will not behave as expected.", e);
        }
        
        // After a failure this returns the partially filled dictionary, so the client sees only
        // the properties read before the error.
        return reducedObj;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }

    public override bool CanConvert(Type objectType)
    {
        throw new NotImplementedException();
    }
}
