using System.Text.Json;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Selvera.Evaluation.Infrastructure.DbContext.Converters;

public class GenericJsonValueConverter<T>: ValueConverter<T, string>
{
    /// <summary>
    /// Compact JSON keeps the stored columns small.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new()
    {
        WriteIndented = false
    };
    
    /// <summary>
    /// Serializing to/from database as plain JSON for easier debugging/query,
    /// but you can switch to other format if needed.
    /// </summary>
    public GenericJsonValueConverter() : base(
        v => JsonSerializer.Serialize(v, Options), 
        v => JsonSerializer.Deserialize<T>(v, Options)!)
    {}
}

/// <summary>
/// The same JSON conversion for nullable columns: a null column reads back as default.
/// </summary>
public class GenericJsonNullValueConverter<T>: ValueConverter<T, string?>
{
    private static readonly JsonSerializerOptions Options = new()
    {
        WriteIndented = false
    };
 
    public GenericJsonNullValueConverter() : base(
        v => JsonSerializer.Serialize(v, Options),
        v => v == null ? default! : JsonSerializer.Deserialize<T>(v, Options)!)
    {}
}
