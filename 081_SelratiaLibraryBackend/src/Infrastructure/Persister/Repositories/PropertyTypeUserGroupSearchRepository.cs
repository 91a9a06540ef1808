/*
 * Maps property type ids to the user group oids linked to them. The array overload calls the
 * single-id overload once for each usable id, and each call creates its own search context. The
 * result is a dictionary keyed by id.
 */
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Implements the <see cref="IPropertyTypeUserGroupSearchRepository"/> interface
/// </summary>
public class PropertyTypeUserGroupSearchRepository : IPropertyTypeUserGroupSearchRepository
{
    private readonly IDbSearchContextProvider dbSearchContextProvider;

    public PropertyTypeUserGroupSearchRepository(IDbSearchContextProvider dbSearchContextProvider)
    {
        this.dbSearchContextProvider = dbSearchContextProvider;
    }

    public List<Guid> PropertyTypeUserGroups(string propertyTypeId)
    {
        var list = PropertyTypeUserGroupQueries.UserGroups(dbSearchContextProvider.CreateDbSearchContext(), propertyTypeId).ToList();

        return list; 
    }

    public Dictionary<string, Guid[]> PropertyTypeUserGroups(string[] propertyTypeIds)
    {
        var dictionary = new Dictionary<string, Guid[]>();

        // A null array is treated as empty and gives an empty dictionary.
        foreach (var propertyTypeId in propertyTypeIds ?? [])
        {
            // Null, empty and whitespace-only ids get no dictionary entry at all, rather than an
            // empty group array.
            if (string.IsNullOrWhiteSpace(propertyTypeId))
            {
                continue;
            }

            var userGroups = PropertyTypeUserGroups(propertyTypeId);

            // Add throws on a repeated id, so input ["a", "a"] fails when it reaches the second
            // "a".
            dictionary.Add(propertyTypeId, userGroups.ToArray());
        }

        return dictionary;
    }
}
