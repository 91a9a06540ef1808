/*
 * Declares an async lookup of custom property definitions by table name.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IPropertyRepository
{
    Task<List<CustomPropertyDefinition>> PropertyTypesForTableAsync(string tableName);
}
