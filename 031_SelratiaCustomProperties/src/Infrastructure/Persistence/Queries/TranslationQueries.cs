using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Queries;

/// <summary>
/// Compiled queries and extension methods for translation access.
/// </summary>
public static class TranslationQueries
{
    /// <summary>
    /// Compiled async query to get all readonly translation (global scope).
    /// </summary>
    public static readonly Func<CustomPropertiesDbContext, IAsyncEnumerable<Translation>>
        GetAllReadOnly = EF.CompileAsyncQuery((CustomPropertiesDbContext context) =>
            context.Translations
                .AsNoTracking());


    /// <summary>
    /// Compiled async query to load translations for multiple property type IDs.
    /// </summary>
    public static readonly Func<CustomPropertiesDbContext, IEnumerable<string>, IAsyncEnumerable<Translation>>
        GetByPropertyTypeIds = EF.CompileAsyncQuery(
            (CustomPropertiesDbContext context, IEnumerable<string> propertyTypeIds) =>
                context.Translations
                    .AsNoTracking()
                    .Where(t => propertyTypeIds.Contains(t.TranslationKey)));

    /// <summary>
    /// Loads translations for all specified property types.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="propertyTypes">Filter subquery of property types.</param>
    /// <returns>Translations the specified property types.</returns>
    internal static Task<List<Translation>> GetByPropertyTypesAsync(
        this CustomPropertiesDbContext context, IQueryable<PropertyType> propertyTypes)
    {
        // Translations are matched on PropertyTypeId against TranslationKey, a string key, not an
        // OID. The filter is composed into a single SQL query, and a filter with no property types
        // yields an empty list.
        return context.Translations
            .AsNoTracking()
            .Where(t => propertyTypes.Any(p => p.PropertyTypeId == t.TranslationKey))
            .ToListAsync();
    }
}
