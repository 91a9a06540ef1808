/*
 * Keeps one shared JsonSerializerOptions instance, which the static constructor sets up with
 * Configure and each GetOptions call returns unchanged. Startup also applies Configure to MVC's
 * own options, so both serialize alike.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Selvera.Evaluation.API.Internal.JsonSerialization;

/// <summary>
/// Centralized JSON serializer options configuration.
/// </summary>
public static class JsonSerializerOptionsConfigurator
{
    private static readonly JsonSerializerOptions Options = new();

    static JsonSerializerOptionsConfigurator()
    {
        Configure(Options);
    }

    public static void Configure(JsonSerializerOptions options)
    {
        // Enums are written as camel-case strings, yet numeric enum values are still accepted when
        // reading.
        options.Converters.Add(new JsonStringEnumConverter(
            namingPolicy: JsonNamingPolicy.CamelCase, allowIntegerValues: true));

        options.NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals;
        options.PropertyNameCaseInsensitive = true;
        options.WriteIndented = false;

        options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
    }

    public static JsonSerializerOptions GetOptions()
    {
        return Options;
    }
}
