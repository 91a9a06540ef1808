/*
 * Reads and writes property type definitions with Entity Framework Core, and each public method
 * opens its own context from the provider and disposes it when it returns. Reads go through
 * GetTranslatedPropertiesAsync, which loads the matching property types with their enumerations
 * and then gets translations, enumeration translations, enumeration user groups and type user
 * groups for the same query before handing everything to PropertyTypeMapper. Add and update save
 * their changes and then reload the result with GetPropertyTypeByIdAsync, so callers get the
 * stored form rather than their own input. Update upserts groups, enumerations and translations by
 * detaching any existing row and reusing its key. Delete removes enumerations together with the
 * type, saves, and then maps the removed rows.
 */
using Microsoft.EntityFrameworkCore;

using Selratia.CustomProperties.Adapters.Facades;
using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Domain.Enums;
using Selratia.CustomProperties.Infrastructure.Mappers;
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Selratia.CustomProperties.Infrastructure.Persistence.Models.Enums;
using Selratia.CustomProperties.Infrastructure.Persistence.Queries;
using System;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Repositories;
public class PropertyTypeRepository : IPropertyTypeFacade
{
    private readonly IDbContextProvider dbContextProvider;
    /// <summary>
    /// Only DeletePropertyTypeAsync uses this, to read the type translations of a removed type.
    /// </summary>
    private readonly TranslationRepository translationRepository;

    public PropertyTypeRepository(IDbContextProvider dbContextProvider, TranslationRepository translationRepository)
    {
        this.dbContextProvider = dbContextProvider;
        this.translationRepository = translationRepository;
    }

    public async Task<IReadOnlyCollection<PropertyTypeEntity>> GetAllAsync()
    {
        await using var context = await this.dbContextProvider.CreateAsync();
        // The whole PropertyTypes set is passed unfiltered, and the helper orders the result by
        // PropertyTypeId.
        return await GetTranslatedPropertiesAsync(context, context.PropertyTypes);
    }

    public async Task<IReadOnlyCollection<PropertyTypeEntity>> GetByEntityTypesAsync(IEnumerable<PropertyEntityTypeEntityEnum> entityTypes)
    {
        // A null argument is treated like an empty one, and both return before any context is
        // opened.
        var types = entityTypes?.ToList() ?? [];
        if (types.Count == 0)
            return [];

        // Entity types whose name comes back null or empty are dropped, and this sequence is only
        // evaluated when the query built from it runs.
        var constants = types.Select(e => PropertyEntityTypeImplementation.ToStringName(e))
                             .Where(s => !string.IsNullOrEmpty(s));

        await using var context = await this.dbContextProvider.CreateAsync();
        var query = PropertyTypeQueries.GetReadOnlyPropertyTypesByEntityTypeConstants(context, constants);
        // A null query from the query helper gives an empty result rather than an error.
        if (query == null)
            return [];

        return await GetTranslatedPropertiesAsync(context, query);
    }

    public async Task<PropertyTypeEntity?> GetPropertyTypeByIdAsync(string propertyTypeId)
    {
        await using var context = await this.dbContextProvider.CreateAsync();
        // The filter stays an unmaterialized query, so the helper can reuse it for its side
        // lookups, and FirstOrDefault yields null when no type has this id.
        var entities = await GetTranslatedPropertiesAsync(context, context.PropertyTypes.Where(p => p.PropertyTypeId == propertyTypeId));
        return entities.FirstOrDefault();
    }

    private static async Task<IReadOnlyCollection<PropertyTypeEntity>> GetTranslatedPropertiesAsync(CustomPropertiesDbContext context, IQueryable<PropertyType> propertyTypeQuery)
    {
        // Rows are read without tracking and with their enumerations, and ordering by id keeps the
        // returned list in a stable order.
        var propertyTypes = await propertyTypeQuery.AsNoTracking()
                                                   .Include(p => p.PropertyEnumerations)
                                                   .OrderBy(p => p.PropertyTypeId)
                                                   .ToListAsync();
        // Returning here skips the four side queries when nothing matched.
        if (propertyTypes.Count == 0)
            return [];

        // The same query is passed to every helper so the side data covers exactly these property
        // types, and translations are keyed by TranslationKey but looked up by PropertyTypeId, so
        // a type's translations are those whose key equals its id.
        var translations = (await TranslationQueries.GetByPropertyTypesAsync(context, propertyTypeQuery)).ToLookup(i => i.TranslationKey);
        var enumTranslations = await PropertyEnumerationTranslationQueries.GetTranslationsDictionaryAsync(context, propertyTypeQuery);
        var enumGroups = await PropertyEnumerationUserGroupQueries.GetDictionaryByPropertyTypesAsync(context, propertyTypeQuery);
        var groups = await PropertyTypeUserGroupQueries.GetGroupsByPropertyTypesAsync(context, propertyTypeQuery);

        var entities = new List<PropertyTypeEntity>();
        foreach (var propertyType in propertyTypes)
        {
            // The lookup indexer returns an empty sequence for a missing key, so a type without
            // translations maps with an empty array.
            var propertyTranslations = translations[propertyType.PropertyTypeId].ToArray();
            // Type groups are keyed by the internal PropertyTypeOid, not by the string id used for
            // translations.
            var propertyGroups = groups[propertyType.PropertyTypeOid].ToArray();

            entities.Add(PropertyTypeMapper.MapToEntity(propertyType, propertyTranslations, propertyGroups, enumTranslations, enumGroups));
        }

        return entities;
    }

    public async Task<PropertyTypeEntity> AddPropertyTypeAsync(PropertyTypeEntity newPropertyType)
    {
        await using var context = await this.dbContextProvider.CreateAsync();
        var propertyType = new PropertyType(newPropertyType);
        context.PropertyTypes.Add(propertyType);

        var translations = newPropertyType.Translations.Select(t => new Translation(newPropertyType, t)).ToList();
        context.Translations.AddRange(translations);

        var groups = newPropertyType.Groups.Select(g => new PropertyTypeUserGroup(propertyType.PropertyTypeOid, g)).ToList();
        context.PropertyTypeUserGroups.AddRange(groups);

        // The type, its translations and its groups are written by this single SaveChangesAsync
        // call.
        await context.SaveChangesAsync();

        // Reloading in a fresh context returns the stored, translated entity, and the method
        // throws if that read finds nothing.
        var result = await GetPropertyTypeByIdAsync(newPropertyType.PropertyTypeId);
        return result ?? throw new Exception($"Could not load created property '{newPropertyType.PropertyTypeId}'");
    }

    public async Task<PropertyTypeEntity> UpdatePropertyTypeAsync(PropertyTypeEntity propertyTypeToUpdate)
    {
        await using var context = await this.dbContextProvider.CreateAsync();

        // This model is only used to supply the PropertyTypeId for the lookup below.
        var modelToUpdate = new PropertyType(propertyTypeToUpdate);
        var foundPropertyType = await context.PropertyTypes.FirstOrDefaultAsync(p => p.PropertyTypeId == modelToUpdate.PropertyTypeId);
        if (foundPropertyType == null)
            throw new Exception($"Could not find property type '{propertyTypeToUpdate.PropertyTypeId}'");

        // SetValues copies the values of matching property names from the domain entity onto the
        // tracked row, so only those columns change.
        context.PropertyTypes.Entry(foundPropertyType).CurrentValues.SetValues(propertyTypeToUpdate);

        var groups = propertyTypeToUpdate.Groups.Select(p => new PropertyTypeUserGroup(foundPropertyType.PropertyTypeOid, p)).ToList();
        foreach (var propertyTypeUserGroup in groups)
        {
            var foundUserGroup = await context.PropertyTypeUserGroups.FirstOrDefaultAsync(t => t.UserGroupOid == propertyTypeUserGroup.UserGroupOid);
            if (foundUserGroup == null)
            {
                // An unmatched group is added as a new row under the found type's Oid.
                context.PropertyTypeUserGroups.Entry(propertyTypeUserGroup).State = EntityState.Added;
            }
            else
            {
                // The tracked row is detached and its key copied onto the new instance, so
                // Update writes the incoming values over that existing row instead of inserting a
                // duplicate.
                var entry = context.PropertyTypeUserGroups.Entry(foundUserGroup);
                entry.State = EntityState.Detached;
                propertyTypeUserGroup.Oid = entry.Entity.Oid;

                context.PropertyTypeUserGroups.Update(propertyTypeUserGroup);
            }
        }

        // This first save commits the type's fields and its groups before enumerations and
        // translations are handled.
        await context.SaveChangesAsync();

        // Enumerations are skipped entirely when the list is empty, and existing enumerations
        // missing from the list are left in place.
        if (propertyTypeToUpdate.PropertyEnumerations.Count > 0)
        {
            var enumerations = propertyTypeToUpdate.PropertyEnumerations.Select(p => new PropertyEnumeration(p)).ToList();
            foreach (var propertyEnumeration in enumerations)
            {
                // An enumeration counts as existing when both its PropertyTypeId and its
                // PropertyValue match.
                var foundEnumeration = await context.PropertyEnumerations.FirstOrDefaultAsync(t => t.PropertyTypeId == propertyEnumeration.PropertyTypeId && t.PropertyValue == propertyEnumeration.PropertyValue);
                if (foundEnumeration == null)
                {
                    context.PropertyEnumerations.Entry(propertyEnumeration).State = EntityState.Added;
                }
                else
                {
                    // This is the same detach-and-copy-key step used for groups, so Update
                    // overwrites the existing row.
                    var entry = context.PropertyEnumerations.Entry(foundEnumeration);
                    entry.State = EntityState.Detached;
                    propertyEnumeration.PropertyEnumerationOid = entry.Entity.PropertyEnumerationOid;

                    context.PropertyEnumerations.Update(propertyEnumeration);
                }
            }
        }

        var translations = propertyTypeToUpdate.Translations.Select(t => new Translation(propertyTypeToUpdate, t)).ToList();
        foreach (var translation in translations)
        {
            // A translation counts as existing when its key and language code both match, and a
            // missing pair is inserted.
            var foundTranslation = await context.Translations.FirstOrDefaultAsync(t => t.TranslationKey == translation.TranslationKey && t.LanguageCode == translation.LanguageCode);
            if (foundTranslation == null)
            {
                context.Translations.Add(translation);
            }
            else
            {
                context.Translations.Entry(foundTranslation).State = EntityState.Detached;
                translation.TranslationOid = foundTranslation.TranslationOid;

                context.Translations.Update(translation);
            }
        }

        // This second save writes the enumeration and translation changes made after the first
        // save.
        await context.SaveChangesAsync();

        var result = await GetPropertyTypeByIdAsync(propertyTypeToUpdate.PropertyTypeId);
        return result ?? throw new Exception($"Could not load created property '{propertyTypeToUpdate.PropertyTypeId}'");
    }

    public async Task DeleteAllPropertyTypesAsync()
    {
        await using var context = await this.dbContextProvider.CreateAsync();
        // Passing the DbSet loads every enumeration row so that each one can be marked for
        // deletion, and enumerations are queued before types within the same save.
        context.PropertyEnumerations.RemoveRange(context.PropertyEnumerations);
        context.PropertyTypes.RemoveRange(context.PropertyTypes);

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Returns null when no type has the id, otherwise the removed type mapped with its side data.
    /// </summary>
    public async Task<PropertyTypeEntity?> DeletePropertyTypeAsync(string propertyTypeId)
    {
        await using var context = await this.dbContextProvider.CreateAsync();
        var foundPropertyType = await PropertyTypeQueries.GetReadOnlyPropertyTypesById(context, propertyTypeId);
        if (foundPropertyType == null)
            return null;

        // The enumerations loaded with the type are removed in the same save as the type itself.
        context.PropertyEnumerations.RemoveRange(foundPropertyType.PropertyEnumerations);
        var propertyType = context.PropertyTypes.Remove(foundPropertyType);
        await context.SaveChangesAsync();

        // Type translations are not deleted here, so they can still be read after the save.
        var typeTranslations = await this.translationRepository.GetByPropertyTypeIdsAsync([propertyType.Entity.PropertyTypeId]);
        var enumTranslations = await PropertyEnumerationTranslationQueries.GetTranslationsDictionaryAsync(context, propertyType.Entity.PropertyEnumerations);
        var enumGroups = await PropertyEnumerationUserGroupQueries.GetDictionaryByPropertyEnumerationsAsync(context, propertyType.Entity.PropertyEnumerations);
        var groups = await PropertyTypeUserGroupQueries.GetGroupsByPropertyTypeOidAsync(context, foundPropertyType.PropertyTypeOid);

        // The entity is built from the removed row and the data read afterwards, so callers see
        // what was deleted.
        return PropertyTypeMapper.MapToEntity(propertyType.Entity, typeTranslations, groups, enumTranslations, enumGroups);
    }
}
