using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Cache for custom properties accessed via Trails API.
/// </summary>
public interface IOldCustomPropertyTypeCache
{
    /// <summary>
    /// Retrieves property types from cache or source.
    /// </summary>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>Dictionary of custom type IDs and their corresponding PropertyType objects.</returns>
    Task<IReadOnlyDictionary<string, PropertyType>> GetPropertyTypesAsync(CancellationToken ct);

    /// <summary>
    /// Retrieves property types from cache or source organized by table name.
    /// </summary>
    /// <remarks>
    /// Groups property types into a dictionary of dictionaries by table name and then by custom type ID.
    /// </remarks>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>
    /// Dictionary where:
    /// <list type="bullet">
    /// <item><description>Outer key is the table name</description></item>
    /// <item><description>Inner dictionary contains property types keyed by custom type ID</description></item>
    /// </list>
    /// </returns>
    Task<IReadOnlyDictionary<string, Dictionary<string, PropertyType>>> GetPropertyTypesByTableNameAsync(CancellationToken ct);
    
    /// <summary>
    /// Adds a custom property type to a collection of custom properties.
    /// </summary>
    /// <remarks>
    /// Visit GetPropertyTypesAsync, to get full list of custom property types.
    /// </remarks>
    /// <param name="properties">property types to check.</param>
    Task AddCustomPropertiesTypeToPropertiesAsync(IEnumerable<Property> properties, CancellationToken ct);

    /// <summary>
    /// Adds a custom property type to a custom property.
    /// </summary>
    /// <remarks>
    /// Visit GetPropertyTypesAsync, to get full list of custom property types.
    /// </remarks>
    /// <param name="property">property types to check.</param>
    Task AddCustomPropertiesTypeToPropertyAsync(Property property, CancellationToken ct);
}
