/*
 * Reads an enum from JSON as either a member name matched without regard to case or an integer,
 * and always writes it back as its integer value.
 */
using System.Text.Json.Serialization;

namespace Selvera.Evaluation.Application.Serialization;

public sealed class NumericEnumConverter<TEnum> : JsonConverter<TEnum> where TEnum : struct, Enum
{
    public override TEnum Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case System.Text.Json.JsonTokenType.String:
                var s = reader.GetString();
                // TryParse also accepts numeric strings and comma-separated names, so "2" parses
                // too.
                if (Enum.TryParse<TEnum>(s, ignoreCase: true, out var result)) return result;
                throw new System.Text.Json.JsonException($"Unable to convert \"{s}\" to {typeof(TEnum).Name}.");
            case System.Text.Json.JsonTokenType.Number:
                var intVal = reader.GetInt32();
                // GetInt32 throws for non-integers such as 1.5, and ToObject does no range check,
                // so an integer with no named member still comes back as that value.
                return (TEnum)Enum.ToObject(typeof(TEnum), intVal);
            default:
                throw new System.Text.Json.JsonException($"Unexpected token {reader.TokenType} when parsing {typeof(TEnum).Name}.");
        }
    }

    /// <summary>
    /// Convert.ToInt32 throws OverflowException when the underlying value lies outside the int
    /// range.
    /// </summary>
    public override void Write(System.Text.Json.Utf8JsonWriter writer, TEnum value, System.Text.Json.JsonSerializerOptions options)
        => writer.WriteNumberValue(Convert.ToInt32(value));
}
