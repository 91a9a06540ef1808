/*
 * Loads the translations of property enumerations from the database without change tracking and
 * groups them by enumeration oid. Callers pick an enumeration set in one of three ways: a single
 * oid, a collection of enumeration entities, or a property-type query. The dictionary overloads
 * turn those rows into a map from oid to that enumeration's translations. Enumerations that have
 * no translation rows get no dictionary entry, so readers must handle missing keys.
 */
using Selratia.CustomProperties.Infrastructure.Persistence.Models;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Queries;

using Context;
using Microsoft.EntityFrameworkCore;

public static class PropertyEnumerationTranslationQueries
{
    /// <summary>
    /// Contains on the in-memory collection becomes a membership filter in the query, so an empty
    /// collection matches no rows and duplicate oids still return each row once; AsNoTracking means
    /// later edits to these objects are not saved through this context.
    /// </summary>
    private static Task<List<PropertyEnumerationTranslation>> GetTranslationByPropertyEnumerationOids(
        CustomPropertiesDbContext context,
        IReadOnlyCollection<Guid> propertyEnumerationOids)
    {
        return context.PropertyEnumerationTranslations.AsQueryable()
            .Where(t => propertyEnumerationOids.Contains(t.PropertyEnumerationOid))
            .AsNoTracking()
            .ToListAsync();
    }

    private static Task<List<PropertyEnumerationTranslation>> GetTranslationByPropertyEnumerationOid(
        CustomPropertiesDbContext context,
        Guid propertyEnumerationOid)
    {
        return context.PropertyEnumerationTranslations.AsQueryable()
            .Where(t => t.PropertyEnumerationOid == propertyEnumerationOid)
            .AsNoTracking()
            .ToListAsync();
    }

    /// <summary>
    /// Wraps the list as a read-only collection and returns every translation row of that one
    /// enumeration, possibly none.
    /// </summary>
    internal static async Task<IReadOnlyCollection<PropertyEnumerationTranslation>> GetTranslationByPropertyEnumerationOidAsync(
        this CustomPropertiesDbContext context,
        Guid propertyEnumerationOid)
        => await GetTranslationByPropertyEnumerationOid(context, propertyEnumerationOid);

    private static async Task<IReadOnlyCollection<PropertyEnumerationTranslation>> GetTranslationByPropertyEnumerationOidsAsync(
        this CustomPropertiesDbContext context,
        IReadOnlyCollection<Guid> propertyEnumerationOids)
        => await GetTranslationByPropertyEnumerationOids(context, propertyEnumerationOids);

    internal static Task<Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>>> GetTranslationsDictionaryAsync(
        this CustomPropertiesDbContext context,
        ICollection<PropertyEnumeration> propertyEnumerations)
    {
        // The oids are copied into a list first, so the query filters on a fixed collection rather
        // than on a lazy projection of the caller's entities.
        return GetTranslationsDictionaryAsync(
            context,
            propertyEnumerations.Select(pe => pe.PropertyEnumerationOid).ToList());
    }

    private static async Task<Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>>> GetTranslationsDictionaryAsync(
        this CustomPropertiesDbContext context,
        IReadOnlyCollection<Guid> propertyEnumerationOids)
    {
        var translations = await GetTranslationByPropertyEnumerationOidsAsync(context, propertyEnumerationOids);

        var dictionary = new Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>>();

        // Group keys are unique, so Add never meets a duplicate key; for oids A with two rows and
        // B with none, the result is {A: 2 translations} and B is absent.
        foreach (var group in translations.GroupBy(t => t.PropertyEnumerationOid))
        {
            dictionary.Add(group.Key, group.ToList());
        }

        return dictionary;
    }

    internal static async Task<Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>>> GetTranslationsDictionaryAsync(
        this CustomPropertiesDbContext context,
        IQueryable<PropertyType> propertyTypes)
    {
        // propertyTypes stays an IQueryable and is nested inside this filter, so the link from
        // translation to enumeration to property type is checked inside the query instead of
        // loading the property types first.
        var translations = await context.PropertyEnumerationTranslations.AsNoTracking()
            .Where(t => context.PropertyEnumerations.Any(e =>
                e.PropertyEnumerationOid == t.PropertyEnumerationOid &&
                propertyTypes.Any(p => p.PropertyTypeId == e.PropertyTypeId)))
            .ToListAsync();

        // Gives the same shape as the oid-based overload: one entry per enumeration that has at
        // least one translation.
        return translations.GroupBy(t => t.PropertyEnumerationOid)
            .ToDictionary(group => group.Key, group => (IReadOnlyCollection<PropertyEnumerationTranslation>)group.ToList());
    }
}
