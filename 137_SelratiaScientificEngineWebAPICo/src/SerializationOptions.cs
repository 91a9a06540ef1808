/*
 * Shared System.Text.Json options: web defaults (camelCase, case-insensitive names) plus enums
 * written and read as strings.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public static class SerializationOptions
{
    public static JsonSerializerOptions Json { get; } = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() }
    };
}
