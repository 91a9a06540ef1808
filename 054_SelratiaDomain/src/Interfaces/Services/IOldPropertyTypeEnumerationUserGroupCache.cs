using Selratia.Domain.Tuples.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Caches user groups for each property enumeration; data is kept until it expires or RefreshAsync
/// is called.
/// </summary>
public interface IOldPropertyTypeEnumerationUserGroupCache
{
    /// <summary>
    /// Gets the <see cref="PropertyEnumerationGroups"/> for the given propertyEnumeration Oid.
    /// </summary>
    /// <param name="propertyEnumerationOid">An Guid as a string containing the PropertyType Oid.</param>
    /// <param name="ct">An optional cancellation token.</param>
    /// <returns>The <see cref="PropertyEnumerationGroups"/> for a given PropertyEnumeration.</returns>
    /// <exception cref="ArgumentNullException">When <paramref name="propertyEnumerationOid"/> is an empty guid as string.</exception>
    Task<PropertyEnumerationGroups> GetPropertyEnumerationGroupsAsync(Guid propertyEnumerationOid, CancellationToken ct);

    /// <summary>
    /// Refreshes the internal cache to the latest version. Ie. fetched the latest DbEntities from the backend.
    /// </summary>
    /// <remarks>By default the data is cached for some hours (24 in the default implementation) and will not be refreshed int that period</remarks>
    /// <returns>An awaitable task</returns>
    Task RefreshAsync(CancellationToken ct);
}
