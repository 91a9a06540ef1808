using System.Text.Json;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

/// <summary>
/// String columns that hold a value object (preview RGB, spectra, can ids).
/// </summary>
public static class JsonColumnExtensions
{
    // Nothing in the code fixes these columns' text format, so it is the value's System.Text.Json text.
    private static readonly JsonSerializerOptions Options = new();

    /// <summary>
    /// Stores the value as JSON text and compares by that text, so a changed array element or a
    /// property that hands out copies is neither missed nor saved again unchanged.
    /// </summary>
    public static PropertyBuilder<T> HasJsonConversion<T>(this PropertyBuilder<T> property)
    {
        return property.HasConversion(
            v => JsonSerializer.Serialize(v, Options),
            v => JsonSerializer.Deserialize<T>(v, Options)!,
            new ValueComparer<T>(
                (a, b) => JsonSerializer.Serialize(a, Options) == JsonSerializer.Serialize(b, Options),
                v => JsonSerializer.Serialize(v, Options).GetHashCode(),
                v => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(v, Options), Options)!));
    }
}
