using System;
using Newtonsoft.Json;

namespace Selratia.Domain;

/// <summary>
/// Json.NET converter for a property typed as an interface (or a collection of interfaces): reads
/// the JSON as the concrete type T and writes the value as it is.
/// </summary>
public class ConcreteConverter<T> : JsonConverter
{
    public override bool CanConvert(Type objectType) => true;

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        return serializer.Deserialize<T>(reader);
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value);
    }
}
