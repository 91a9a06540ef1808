/*
 * Reads the user-group rows attached to property enumerations, untracked, either as flat
 * collections or as dictionaries keyed by enumeration oid. The internal extension methods turn
 * enumerations, oids or property types into a filter and delegate to the private list queries. The
 * dictionary variants group the loaded rows in memory, so an enumeration without user groups gets
 * no key at all.
 */
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Queries;

public static class PropertyEnumerationUserGroupQueries
{
    /// <summary>
    /// Matches rows whose enumeration oid is in the collection, which Contains turns into a single
    /// IN filter.
    /// </summary>
    private static Task<List<PropertyEnumerationUserGroup>> GetByPropertyEnumerationOidsAsync(
        CustomPropertiesDbContext context,
        IReadOnlyCollection<Guid> propertyEnumerationOids
    )
    {
        var v = context.PropertyEnumerationUserGroups
            .AsNoTracking()
            .Where(t => propertyEnumerationOids.Contains(t.PropertyEnumerationOid))
            .ToListAsync();

        return v;
    }

    /// <summary>
    /// Same query as above, but with an equality test against one oid.
    /// </summary>
    private static Task<List<PropertyEnumerationUserGroup>> GetUserGroupByPropertyEnumerationOid(
        CustomPropertiesDbContext context,
        Guid propertyEnumerationOid
    )
    {
        var v = context.PropertyEnumerationUserGroups
            .AsNoTracking()
            .Where(t => t.PropertyEnumerationOid == propertyEnumerationOid)
            .ToListAsync();

        return v;
    }

    /// <summary>
    /// Projects each enumeration to its oid and materialises the list before the collection-based
    /// query runs.
    /// </summary>
    internal static Task<IReadOnlyCollection<PropertyEnumerationUserGroup>> GetUserGroupByPropertyEnumerationsAsync(
        this CustomPropertiesDbContext context, IReadOnlyCollection<PropertyEnumeration> propertyEnumerations
    )
        => context.GetUserGroupByPropertyEnumerationOidsAsync(propertyEnumerations.Select(i => i.PropertyEnumerationOid).ToList());

    /// <summary>
    /// The await is what lets a Task of List be returned as a Task of IReadOnlyCollection, since
    /// Task is not covariant.
    /// </summary>
    private static async Task<IReadOnlyCollection<PropertyEnumerationUserGroup>> GetUserGroupByPropertyEnumerationOidsAsync(
        this CustomPropertiesDbContext context,
        IReadOnlyCollection<Guid> propertyEnumerationOids
    )
    {
        var result = await GetByPropertyEnumerationOidsAsync(
            context, propertyEnumerationOids
        );

        return result;
    }

    internal static async Task<IReadOnlyCollection<PropertyEnumerationUserGroup>>
        GetUserGroupByPropertyEnumerationOidAsync(
            this CustomPropertiesDbContext context,
            Guid propertyEnumerationOid
        )
    {
        var result = await GetUserGroupByPropertyEnumerationOid(context, propertyEnumerationOid);
        return result;
    }

    /// <summary>
    /// Callers should use TryGetValue: two enumerations with groups A1, A2 and B1 yield keys A and
    /// B only.
    /// </summary>
    internal static async Task<IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>>>
        GetDictionaryByPropertyEnumerationsAsync(
            this CustomPropertiesDbContext context,
            IEnumerable<PropertyEnumeration> propertyEnumerations
        )
    {
        var rs = new Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>>();

        // GroupBy yields each oid once, so Add cannot hit a duplicate key.
        foreach (var p in (await GetUserGroupByPropertyEnumerationOidsAsync(
                     context, propertyEnumerations.Select(i => i.PropertyEnumerationOid).ToList()
                 )).GroupBy(t => t.PropertyEnumerationOid))
        {
            rs.Add(p.Key, p.ToList());
        }

        return rs;
    }

    internal static async Task<IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>>>
        GetDictionaryByPropertyTypesAsync(
            this CustomPropertiesDbContext context, IQueryable<PropertyType> propertyTypes
        )
    {
        // propertyTypes stays an IQueryable, so the type filter and the enumeration join are
        // composed into one SQL statement instead of being loaded separately.
        var groups = await context.PropertyEnumerationUserGroups
            .AsNoTracking()
            .Where(g => context.PropertyEnumerations
                .Any(e => e.PropertyEnumerationOid == g.PropertyEnumerationOid &&
                          propertyTypes.Any(p => p.PropertyTypeId == e.PropertyTypeId)))
            .ToListAsync();

        // Grouping runs in memory on the already loaded rows.
        return groups
            .GroupBy(g => g.PropertyEnumerationOid)
            .ToDictionary(
                group => group.Key,
                group => (IReadOnlyCollection<PropertyEnumerationUserGroup>)group.ToList()
            );
    }
}
