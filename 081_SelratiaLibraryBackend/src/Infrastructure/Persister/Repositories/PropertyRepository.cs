/*
 * Reads the custom property definitions for a named table through a query helper on a new search
 * context. The result is returned as an already completed task.
 */
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Implements the <see cref="IPropertyRepository"/>
/// </summary>
public class PropertyRepository : IPropertyRepository
{
    private readonly IDbSearchContextProvider dbSearchContextProvider;

    public PropertyRepository(IDbSearchContextProvider dbSearchContextProvider)
    {
        this.dbSearchContextProvider = dbSearchContextProvider;
    }

    public Task< List<CustomPropertyDefinition>> PropertyTypesForTableAsync(string tableName) 
    {
        // ToList runs the query synchronously here, so awaiting the returned task does no further
        // database work.
        var result = PropertyQueries.CustomPropertyDefinitions(dbSearchContextProvider.CreateDbSearchContext(), tableName).ToList();

        return Task.FromResult(result);
    }
}
