using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using ObriLin.Core.AccessCache;
using ObriLin.Core.Notification;
using ObriLin.Core.Reflection;

namespace ObriLin.Core.Serialization;

/// <summary>
/// Walks an object graph by hand, writing all readable public properties except where a SyncReduced
/// attribute for the exact runtime type limits them to its listed names.
/// </summary>
public class RamphastosSyncReducedJsonConverter : JsonConverter
{
    private readonly Predicate<object> predicateClientSerialization;
    private readonly SyncReducedAttribute[] syncReducedAttributes;
        
    /// <summary>
    /// We never manually read a JSON wit this converter. We only use it to serialize objects.
    /// </summary>
    public override bool CanRead => false;
    
    /// <summary>
    /// We only serialize objects for a connected client. Otherwise this converter is completely useless.
    /// </summary>
    public override bool CanWrite => predicateClientSerialization(null);

    public RamphastosSyncReducedJsonConverter(SyncReducedAttribute[] syncReducedAttributes, Predicate<object> predicateClientSerialization)
    {
        this.syncReducedAttributes = syncReducedAttributes;
        this.predicateClientSerialization = predicateClientSerialization;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value is IList collection)
        {
            // Root level is a collection. Serialize as ["foo", "bar", ...]
            SerializeAsArray(writer, collection, serializer);
            return;
        }
        
        // SerializeNode both starts and ends the JSON object with {}
        SerializeNode(writer, value, serializer);
    }

    private void SerializeNode(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value == null)
        {
            serializer.Serialize(writer, null);
            return;
        }
        
        // If the property is a list, serialize it as a JSON array [ ... ]
        if (value is IList collection)
        {
            SerializeAsArray(writer, collection, serializer);
            return;
        }
        
        // When it is a plain RamphastosViewModel, we need to serialize it with Ramphastos preferred method
        if (value.GetType().IsSubclassOf(typeof(RamphastosViewModel)))
        {
            serializer.Serialize(writer, value);
            return;
        }
        
        // For all other node types, we can just iterate their public properties and serialize them successively
        writer.WriteStartObject();
        var publicProperties = RamphastosPublicPropertyCache.GetPublicProperties(value.GetType());
        foreach (var prop in publicProperties)
        {
            // Skip non-readable and non-reflectable properties
            if (!prop.CanRead || prop.PropertyType == typeof(Type))
                continue;

            SerializeProperty(writer, value, serializer, prop);
        }
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serialize a single property
    /// </summary>
    /// <param name="writer">JSON output writer</param>
    /// <param name="value">Value of the property</param>
    /// <param name="serializer">JSON serializer</param>
    /// <param name="prop">Property reflection info</param>
    private void SerializeProperty(JsonWriter writer, object value, JsonSerializer serializer, PropertyInfo prop)
    {
        // Without a reduced attribute for this type, all properties are serialized. Otherwise only the whitelisted ones.
        var reducedAttribute = syncReducedAttributes
            .FirstOrDefault(attr => attr.ObjectType == value.GetType());
        // Names are compared case-sensitively with the property name.
        if (reducedAttribute == null || reducedAttribute.ReducedObjectTypeNames.Any(objName => objName.Equals(prop.Name)))
        {
            // Otherwise, we know this node must be serialized.
            // If the property is a child RamphastosViewModel, we use Ramphastos to serialize it.
            if (prop.PropertyType.IsSubclassOf(typeof(RamphastosViewModel)))
            {
                writer.WritePropertyName(prop.Name);
                serializer.Serialize(writer, RamphastosAccessCache.GetValue(value, prop.Name));
            }
            else if (prop.PropertyType == typeof(string))
            {
                // This node is a string
                writer.WritePropertyName(prop.Name);
                writer.WriteValue(RamphastosAccessCache.GetValue(value, prop.Name));
            }
            else if (IsSimpleValueType(prop.PropertyType))
            {
                // This node is a base type
                writer.WritePropertyName(prop.Name);
                writer.WriteValue(RamphastosAccessCache.GetValue(value, prop.Name));
            }
            else
            {
                // This node is a complex type which we need to walk down
                writer.WritePropertyName(prop.Name);
                // Complex values recurse without cycle detection, so a reference cycle outside
                // view models recurses until the stack overflows.
                SerializeNode(writer, RamphastosAccessCache.GetValue(value, prop.Name), serializer);
            }   
        }
    }

    private void SerializeAsArray(JsonWriter writer, IList list, JsonSerializer serializer)
    {
        writer.WriteStartArray();
        if (list.Count > 0)
        {
            foreach (var memberValue in list)
            {
                // A nested list throws here, which aborts the whole write partway through the JSON
                // output.
                if (memberValue is IList)
                {
                    // We do not support collections of collections with the SyncOnly attribute.
                    throw new NotImplementedException("collection of collection is not yet supporter when using the SyncOnly attribute");
                }
                
                SerializeNode(writer, memberValue, serializer);
            }
        }
        writer.WriteEndArray();
    }

    private static bool IsSimpleValueType(Type type)
    {
        var t = Nullable.GetUnderlyingType(type) ?? type;
        return t.IsPrimitive || t.IsEnum || t == typeof(decimal) || t == typeof(DateTime)
               || t == typeof(DateTimeOffset) || t == typeof(Guid) || t == typeof(TimeSpan);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Claims every type, so the serializer may route any value here; selection must happen where
    /// the converter is registered.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        // We want to control serialization ourselfs. Just skip all warnings and error since we do not support reading
        return typeof(object).IsAssignableFrom(objectType);
    }
}
