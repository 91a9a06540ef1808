/*
 * Stores and loads the enumeration values of a custom property type through Entity Framework Core.
 * It converts between the persisted PropertyEnumeration rows, their translation and user-group
 * rows, and PropertyEnumerationEntity domain objects. Every public method opens its own context
 * from the injected provider and disposes it when the method returns. Reads fetch the enumeration
 * rows first, then their translations and user groups keyed by PropertyEnumerationOid, and hand
 * all three to PropertyEnumerationMapper. Updates and deletes write through one context; updates
 * then re-read the related rows through fresh contexts before mapping.
 */
using Selratia.CustomProperties.Adapters.Facades;
using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Infrastructure.Mappers;
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Selratia.CustomProperties.Infrastructure.Persistence.Queries;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Repositories;

public class PropertyEnumerationRepository : IPropertyEnumerationFacade
{
    /// <summary>
    /// The only state the repository holds; each call asks it for a new CustomPropertiesDbContext.
    /// </summary>
    private IDbContextProvider _dbContextProvider;

    public PropertyEnumerationRepository(IDbContextProvider dbContextProvider) => this._dbContextProvider = dbContextProvider;

    public async Task<PropertyEnumerationEntity?> GetPropertyEnumerationAsync(string propertyTypeId, string propertyValue)
    {
        await using CustomPropertiesDbContext context = await _dbContextProvider.CreateAsync();
        // The lookup is by the pair of type id and value, not by Oid.
        PropertyEnumeration? foundPropertyEnumeration = await PropertyEnumerationQueries.GetReadOnlyPropertyEnumerationByIdAndValue(context, propertyTypeId, propertyValue);

        // When no row matches, the result is null and the two related-row queries are skipped.
        if (foundPropertyEnumeration == null) { return null; }

        // Translations and user groups are read by the Oid of the found row, through the same
        // context.
        IReadOnlyCollection<PropertyEnumerationTranslation>? translations = await PropertyEnumerationTranslationQueries.GetTranslationByPropertyEnumerationOidAsync(context, foundPropertyEnumeration.PropertyEnumerationOid);
        IReadOnlyCollection<PropertyEnumerationUserGroup>? userGroups = await PropertyEnumerationUserGroupQueries.GetUserGroupByPropertyEnumerationOidAsync(context, foundPropertyEnumeration.PropertyEnumerationOid);

        return PropertyEnumerationMapper.MapToEntity(foundPropertyEnumeration, translations, userGroups);
    }

    public async Task<IReadOnlyCollection<PropertyEnumerationEntity>> GetAllByPropertyTypeIdAsync(string propertyTypeId)
    {
        await using CustomPropertiesDbContext context = await _dbContextProvider.CreateAsync();
        IAsyncEnumerable<PropertyEnumeration> propertyEnumerations = PropertyEnumerationQueries.GetReadOnlyPropertyEnumerationsById(context, propertyTypeId);

        // The async stream is drained into a list because the dictionary queries and the mapper
        // take the whole set at once.
        List<PropertyEnumeration> propertyEnumerationsList = [];
        await foreach(PropertyEnumeration? propertyEnumeration in propertyEnumerations)
        {
            propertyEnumerationsList.Add(propertyEnumeration);
        }

        // A separate context is created here, and all three contexts declared with await using
        // stay open until the method returns.
        await using CustomPropertiesDbContext translationContext = await _dbContextProvider.CreateAsync();
        Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>>? translations = await PropertyEnumerationTranslationQueries.GetTranslationsDictionaryAsync(translationContext, propertyEnumerationsList);

        await using CustomPropertiesDbContext userGroupsContext = await _dbContextProvider.CreateAsync();
        IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>>? userGroups = await PropertyEnumerationUserGroupQueries.GetDictionaryByPropertyEnumerationsAsync(userGroupsContext, propertyEnumerationsList);

        return PropertyEnumerationMapper.MapToEntity(propertyEnumerationsList, translations, userGroups).ToList();
    }

    /// <summary>
    /// Upsert keyed on PropertyValue alone. For example, with stored values "A" and "B" and
    /// incoming "B" and "C", B is attached as modified and C is inserted. A is left as it is,
    /// because this method never removes rows.
    /// </summary>
    public async Task<IReadOnlyCollection<PropertyEnumerationEntity>> UpdatePropertyEnumerationsAsync(string propertyTypeId, IEnumerable<PropertyEnumerationEntity> propertyEnumerations)
    {
        await using CustomPropertiesDbContext context = await _dbContextProvider.CreateAsync();

        IAsyncEnumerable<PropertyEnumeration> oldPropertyEnumerations = PropertyEnumerationQueries.GetReadOnlyPropertyEnumerationsById(context, propertyTypeId);
        Queue<PropertyEnumeration> oldPropertyEnumerationsQueue = new();
        await foreach(PropertyEnumeration? oldPropertyEnumeration in oldPropertyEnumerations)
        {
            oldPropertyEnumerationsQueue.Enqueue(oldPropertyEnumeration);
        }
        // Set of stored values, used for the membership test that chooses between the update and
        // insert branches.
        HashSet<string> oldPropertyValues = new(oldPropertyEnumerationsQueue.Select(i => i.PropertyValue));

        Queue<EntityEntry<PropertyEnumeration>> updateEntities = new();
        Queue<EntityEntry<PropertyEnumeration>> addEntities = new();

        foreach (PropertyEnumerationEntity propertyEnumerationEntity in propertyEnumerations)
        {
            if (oldPropertyValues.Contains(propertyEnumerationEntity.PropertyValue))
            {
                // A new, detached object is built from the domain entity rather than loading the
                // tracked row; its type id is overwritten with the method argument.
                PropertyEnumeration propertyEnumeration = new(propertyEnumerationEntity);
                propertyEnumeration.PropertyTypeId = propertyTypeId;

                EntityEntry<PropertyEnumeration>? entry = context.Update(propertyEnumeration);
                // Modified state makes SaveChangesAsync write every property of the attached
                // object.
                entry.State = EntityState.Modified;
                updateEntities.Enqueue(entry);

                // In both branches the translations and groups from the entity are added as new
                // rows, keyed by the Oid that the tracked entity holds at this point.
                List<PropertyEnumerationTranslation> translations = propertyEnumerationEntity.Translations.Select(t => new PropertyEnumerationTranslation(entry.Entity.PropertyEnumerationOid, t)).ToList();
                context.PropertyEnumerationTranslations.AddRange(translations);

                List<PropertyEnumerationUserGroup> userGroups = propertyEnumerationEntity.Groups.Select(t => new PropertyEnumerationUserGroup(entry.Entity.PropertyEnumerationOid, t)).ToList();
                context.PropertyEnumerationUserGroups.AddRange(userGroups);
            }
            else
            {
                PropertyEnumeration propertyEnumeration = new(propertyEnumerationEntity);
                propertyEnumeration.PropertyTypeId = propertyTypeId;

                // Rows whose value is not already stored are added, so they are inserted on save.
                EntityEntry<PropertyEnumeration>? entry = context.Add(propertyEnumeration);
                addEntities.Enqueue(entry);
                List<PropertyEnumerationTranslation> translations = propertyEnumerationEntity.Translations.Select(t => new PropertyEnumerationTranslation(entry.Entity.PropertyEnumerationOid, t)).ToList();
                context.PropertyEnumerationTranslations.AddRange(translations);

                List<PropertyEnumerationUserGroup> userGroups = propertyEnumerationEntity.Groups.Select(t => new PropertyEnumerationUserGroup(entry.Entity.PropertyEnumerationOid, t)).ToList();
                context.PropertyEnumerationUserGroups.AddRange(userGroups);
            }
        }

        // One save writes all updates, inserts and related rows together.
        await context.SaveChangesAsync();

        // The result lists updated items first, then added items, each in input order. For
        // example, input C then B, with only B stored, yields B then C.
        List<PropertyEnumeration> propertyEnumerationsList = updateEntities.Select(i => i.Entity).ToList();
        propertyEnumerationsList.AddRange(addEntities.Select(i => i.Entity));

        // Related rows are re-read from new contexts after the save, so the result shows what the
        // database now holds for these Oids.
        await using CustomPropertiesDbContext translationContext = await _dbContextProvider.CreateAsync();
        Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>>? translationsDictionary = await PropertyEnumerationTranslationQueries.GetTranslationsDictionaryAsync(translationContext, propertyEnumerationsList);

        await using CustomPropertiesDbContext userGroupsContext = await _dbContextProvider.CreateAsync();
        IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>>? userGroupsDictionary = await PropertyEnumerationUserGroupQueries.GetDictionaryByPropertyEnumerationsAsync(userGroupsContext, propertyEnumerationsList);

        return PropertyEnumerationMapper.MapToEntity(propertyEnumerationsList, translationsDictionary, userGroupsDictionary).ToArray();
    }

    public async Task<PropertyEnumerationEntity?> DeletePropertyEnumerationAsync(string propertyTypeId, string propertyValue)
    {
        await using CustomPropertiesDbContext context = await _dbContextProvider.CreateAsync();

        // The row found here is passed to Remove, which marks it as deleted in this context.
        PropertyEnumeration? propertyEnumeration = await PropertyEnumerationQueries.GetReadOnlyPropertyEnumerationByIdAndValue(context, propertyTypeId, propertyValue);
        // With no match, nothing is removed or saved, and null is returned.
        if (propertyEnumeration == null) { return null; }

        EntityEntry<PropertyEnumeration>? propertyEnumerationEntity = context.PropertyEnumerations.Remove(propertyEnumeration);

        await context.SaveChangesAsync();

        // The returned entity is mapped with empty translation and group lists, so it carries none
        // of them.
        return PropertyEnumerationMapper.MapToEntity(propertyEnumerationEntity.Entity, new List<PropertyEnumerationTranslation>(), new List<PropertyEnumerationUserGroup>());
    }

    public async Task<IEnumerable<PropertyEnumerationEntity>> DeleteAllPropertyEnumerationsAsync(string propertyTypeId)
    {
        await using CustomPropertiesDbContext context = await _dbContextProvider.CreateAsync();

        IAsyncEnumerable<PropertyEnumeration> propertyEnumerations = PropertyEnumerationQueries.GetReadOnlyPropertyEnumerationsById(context, propertyTypeId);

        // All rows of the type are collected first; when there are none, RemoveRange gets an empty
        // list and the save writes nothing.
        List<PropertyEnumeration> propertyEnumerationsToDelete = [];

        await foreach(PropertyEnumeration? propertyEnumeration in propertyEnumerations)
        {
            propertyEnumerationsToDelete.Add(propertyEnumeration);
        }

        context.PropertyEnumerations.RemoveRange(propertyEnumerationsToDelete);
        await context.SaveChangesAsync();

        // The empty dictionaries mean that every returned entity is mapped without translation or
        // group data.
        return PropertyEnumerationMapper.MapToEntity(propertyEnumerationsToDelete, new Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>>(), new Dictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>>());
    }
}
