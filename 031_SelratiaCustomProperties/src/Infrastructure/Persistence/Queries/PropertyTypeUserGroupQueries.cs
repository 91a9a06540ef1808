using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Queries;

/// <summary>
/// Compiled queries and query extension methods for property type user group access.
/// </summary>
public static class PropertyTypeUserGroupQueries
{
    /// <summary>
    /// Compiled async query to load all user groups for a specific property type.
    /// </summary>
    public static readonly Func<CustomPropertiesDbContext, Guid, IAsyncEnumerable<PropertyTypeUserGroup>>
        GetGroupsByPropertyTypeOid = EF.CompileAsyncQuery(
            (CustomPropertiesDbContext context, Guid propertyTypeOid) =>
                context.PropertyTypeUserGroups
                    .AsNoTracking()
                    .Where(g => g.PropertyTypeOid == propertyTypeOid));

    /// <summary>
    /// Loads all user groups for a specific property type.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="propertyTypeOid">The property type OID.</param>
    /// <returns>A list of property type user groups.</returns>
    public static async Task<IReadOnlyCollection<PropertyTypeUserGroup>> GetGroupsByPropertyTypeOidAsync(
        this CustomPropertiesDbContext context, Guid propertyTypeOid)
    {
        // The compiled query is enumerated here so the caller gets a materialized list; iterating
        // it twice would otherwise run the query twice against the database.
        var query = GetGroupsByPropertyTypeOid(context, propertyTypeOid);
        var entities = new List<PropertyTypeUserGroup>();
        // Results stream in one row at a time and are untracked, so editing them changes nothing
        // on save unless they are attached again. A property type with no groups yields an empty
        // list, not null.
        await foreach (var entity in query)
        {
            entities.Add(entity);
        }
        return entities;
    }

    /// <summary>
    /// Loads all user groups for all specified property types and returns them grouped by PropertyTypeOid.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="propertyTypes">Filter subquery of property types.</param>
    /// <returns>A lookup of property type OID to list of user groups.</returns>
    public static async Task<ILookup<Guid, PropertyTypeUserGroup>> GetGroupsByPropertyTypesAsync(
        this CustomPropertiesDbContext context, IQueryable<PropertyType> propertyTypes)
    {
        // The property type filter stays an IQueryable, so it runs as a subquery in a single
        // database round trip instead of sending a list of identifiers.
        var groups = await context.PropertyTypeUserGroups
            .AsNoTracking()
            .Where(g => propertyTypes.Any(p => p.PropertyTypeOid == g.PropertyTypeOid))
            .ToListAsync();

        // ToLookup returns an empty sequence for an identifier with no groups, so callers can
        // index any property type without checking for a key first.
        return groups.ToLookup(g => g.PropertyTypeOid);
    }
}
