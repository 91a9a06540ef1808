using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Read access to the old property types, with a check for staleness.
/// </summary>
public interface IOldPropertyTypeCache
{
    /// <summary>
    /// Retrieves all property types from cache or source.
    /// </summary>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>Read-only collection of property types.</returns>
    Task<IReadOnlyCollection<PropertyType>> GetAllAsync(CancellationToken ct);

    /// <summary>
    /// Retrieves a specific property type from cache or source.
    /// </summary>
    /// <param name="propertyTypeId">The custom type id to retrieve.</param>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>Custom property type or null if not found.</returns>
    Task<PropertyType?> GetCustomPropertyTypeAsync(string propertyTypeId, CancellationToken ct);
    
    /// <summary>
    /// Checks if the cache needs to be refreshed.
    /// </summary>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>True if cache is outdated and should be refreshed.</returns>
    Task<bool> IsRefreshRequiredAsync(CancellationToken ct);
}
