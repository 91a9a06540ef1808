/*
 * Writes an object's public properties as name/value pairs into an open Newtonsoft JsonWriter,
 * choosing a branch by runtime value. String sequences become arrays of string values, and other
 * reference-type sequences become arrays of elements serialized by System.Text.Json. Other
 * class-typed values become one System.Text.Json blob, and everything else becomes a plain value.
 * Only property names and values are written, so the caller must write the start and end of the
 * object around this call.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.ColorHub.Utils
{
    public static class JsonWriterExtension
    {
        public static async Task WriteObjectPropertiesAsync(this JsonWriter writer, object obj, CancellationToken ct)
        {
            // Indexers are skipped because GetValue would need index arguments. A property whose
            // value is null is left out entirely rather than written as null.
            var properties = obj.GetType().GetProperties();
            foreach (var prop in properties)
            {
                if (prop.GetIndexParameters().Length == 0)
                {
                    var value = prop.GetValue(obj);
                    if (value != null)
                    {
                        var propName = prop.Name;
                        // Tested before the object-sequence branch because a string[] also matches
                        // IEnumerable<object> through covariance. A string itself is
                        // IEnumerable<char>, so it reaches the last branch.
                        if (value is IEnumerable<string> stringList)
                        {
                            await WriteStringListAsync(writer, propName, stringList, ct);
                        }
                        else if (value is IEnumerable<object> objectList)
                        {
                            await WriteObjectListAsync(writer, propName, objectList, ct);
                        }
                        else if (prop.PropertyType.IsClass && !(value is string))
                        {
                            await WriteComplexObjectAsync(writer, propName, value, ct);
                        }
                        else
                        {
                            await WriteSimplePropertyAsync(writer, propName, value, ct);
                        }
                    }
                }
            }
        }
        
        private static async Task WriteStringListAsync(JsonWriter writer, string propertyName, IEnumerable<string> stringList, CancellationToken ct)
        {
            await writer.WritePropertyNameAsync(propertyName, ct);
            await writer.WriteStartArrayAsync(ct);
            foreach (var item in stringList)
            {
                await writer.WriteValueAsync(item, ct);
            }
            await writer.WriteEndArrayAsync(ct);
        }
        
        private static async Task WriteObjectListAsync(JsonWriter writer, string propertyName, IEnumerable<object> objectList, CancellationToken ct)
        {
            await writer.WritePropertyNameAsync(propertyName, ct);
            await writer.WriteStartArrayAsync(ct);
            foreach (var item in objectList)
            {
                // WriteRawValueAsync inserts the text unchanged, so elements follow
                // System.Text.Json naming and converters, not the JsonWriter's settings.
                var jsonString = System.Text.Json.JsonSerializer.Serialize(item);
                await writer.WriteRawValueAsync(jsonString, ct);
            }
            await writer.WriteEndArrayAsync(ct);
        }
        
        private static async Task WriteComplexObjectAsync(JsonWriter writer, string propertyName, object value, CancellationToken ct)
        {
            await writer.WritePropertyNameAsync(propertyName, ct);
            var jsonString = System.Text.Json.JsonSerializer.Serialize(value);
            await writer.WriteRawValueAsync(jsonString, ct);
        }
        
        private static async Task WriteSimplePropertyAsync(JsonWriter writer, string propertyName, object value, CancellationToken ct)
        {
            await writer.WritePropertyNameAsync(propertyName, ct);
            await writer.WriteValueAsync(value, ct);
        }
    }
}
