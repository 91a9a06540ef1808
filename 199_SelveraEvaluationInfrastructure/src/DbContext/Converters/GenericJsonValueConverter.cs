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
/// This converter passes no conversion functions to the base class.
/// </summary>
public class GenericJsonNullValueConverter<T>: ValueConverter<T, string?>
{
    private static readonly JsonSerializerOptions Options = new()
    {
        WriteIndented = false
    };
 
}
