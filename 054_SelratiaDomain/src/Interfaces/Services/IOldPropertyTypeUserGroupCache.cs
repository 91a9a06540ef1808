using Selratia.Domain.Tuples.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Caches user groups for each property type, keyed by the custom type id string.
/// </summary>
public interface IOldPropertyTypeUserGroupCache
{
    /// <summary>
    /// Gets the <see cref="PropertyTypeUserGroups"/> for the given propertyType type Id.
    /// </summary>
    /// <param name="propertyTypeId">A CustomTypeId as a string containing the PropertyType Oid.</param>
    /// <param name="ct">An optional cancellation token.</param>
    /// <returns>The <see cref="PropertyTypeUserGroups"/> for a given PropertyType.</returns>
    Task<PropertyTypeUserGroups> GetPropertyTypeGroupsAsync(string propertyTypeId, CancellationToken ct);
    
    /// <summary>
    /// Refreshes the internal cache to the latest version. Ie. fetched the latest DbEntities from the backend.
    /// </summary>
    /// <remarks>By default the data is cached for some hours (24 in the default implementation) and will not be refreshed int that period.</remarks>
    /// <returns>An awaitable task.</returns>
    Task RefreshAsync(CancellationToken ct);
}
