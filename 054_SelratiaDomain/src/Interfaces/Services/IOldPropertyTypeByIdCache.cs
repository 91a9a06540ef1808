/*
 * Returns old property types as a read-only dictionary keyed by string id.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

public interface IOldPropertyTypeByIdCache
{
    Task<IReadOnlyDictionary<string, PropertyType>> GetPropertyTypesAsync(CancellationToken ct);
}
