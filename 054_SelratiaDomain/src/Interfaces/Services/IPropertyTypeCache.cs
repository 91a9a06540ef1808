using Selratia.CustomProperties.Abstractions.PublishedLanguage;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Reads new-model property types and checks whether the cache is stale.
/// </summary>
public interface IPropertyTypeCache
{
    /// <summary>
    /// Retrieves all property types from cache or source.
    /// </summary>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>Read-only collection of property types.</returns>
    Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllAsync(CancellationToken ct);

    /// <summary>
    /// Retrieves a specific property type from cache or source.
    /// </summary>
    /// <param name="propertyTypeId">The custom type id to retrieve.</param>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>Custom property type or null if not found.</returns>
    Task<CustomPropertyTypeReadOnlyModel?> GetCustomPropertyTypeAsync(string propertyTypeId, CancellationToken ct);
    
    /// <summary>
    /// Checks if the cache needs to be refreshed.
    /// </summary>
    /// <param name="ct">Token to cancel the operation.</param>
    /// <returns>True if cache is outdated and should be refreshed.</returns>
    Task<bool> IsRefreshRequiredAsync(CancellationToken ct);

    /// <summary>
    /// Drops every cached entry, so the next read loads from the source again.
    /// </summary>
    void ClearAll();
}
