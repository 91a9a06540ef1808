/*
 * Returns old property types grouped by table name, each group a dictionary with string keys.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

public interface IOldPropertyTypeByTableCache
{
    Task<IReadOnlyDictionary<string, Dictionary<string, PropertyType>>> GetPropertyTypesByTableNameAsync(CancellationToken cancellationToken);
}
