/*
 * Loads and saves custom properties for entities. Loading collects the record Oids of a batch and
 * queries the property repository while fetching all property types from the cache. It then pairs
 * each stored property with its type and hands the results to LoadCustomProperties together with
 * the entities. Saving reads each entity's CustomProperties dictionary and stamps every value with
 * the owner's Oid. It keeps only changed values of known types, updates rows already stored for
 * the same record and type, and inserts the rest. Both paths log and swallow exceptions, so
 * callers get back the input list or a row count of 0 instead of an error.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Database;

public partial class CustomPropertyService : ICustomPropertyService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IPropertyRepository propertyRepository;
    /// <summary>
    /// Supplies the full set of property types; loading and saving both fetch it whole and index it
    /// by PropertyTypeId, dropping properties whose type is not listed.
    /// </summary>
    private readonly IPropertyTypeCache propertyTypeCache;

    public CustomPropertyService
        (
        IColibriLoggerSingleton logger,
        IPropertyRepository propertyRepository,
        IPropertyTypeCache propertyTypeCache
        )
    {
        this.logger = logger;
        this.propertyRepository = propertyRepository;
        this.propertyTypeCache = propertyTypeCache;
    }

    /// <summary>
    /// Single-entity form of LoadCustomPropertiesAsync: wraps the entity in a one-item list, runs
    /// the batch path and returns its first element, or default for a null entity or an empty
    /// result.
    /// </summary>
    public async Task<TEntity?> LoadCustomPropertyAsync<TEntity>
        (
            TEntity? entity,
            bool excludePrivateCustomProperties,
            CancellationToken cancellationToken = default
        ) where TEntity : ModelBase, IHasReadableOid<Guid>
    {
        if (entity == null)
            return default;

        var wrapper = new List<TEntity> { entity };
        wrapper = (await LoadCustomPropertiesAsync(wrapper, excludePrivateCustomProperties, cancellationToken)
                .ConfigureAwait(false))
            .ToList();

        if (wrapper.Count == 0)
            return default;

        return wrapper[0];
    }

    /// <summary>
    /// Returns the same entity instances in a new list in every case; any loading happens through
    /// LoadCustomProperties acting on the entities passed in.
    /// </summary>
    public async Task<List<TEntity>> LoadCustomPropertiesAsync<TEntity>
        (
            IReadOnlyCollection<TEntity> entities,
            bool excludePrivateCustomProperties,
            CancellationToken cancellationToken = default
        ) where TEntity : IHasReadableOid<Guid>
    {
        // Types not matched by HasCustomProperties skip the repository and the cache entirely.
        if (!HasCustomProperties(typeof(TEntity)))
        {
            return entities.ToList();
        }

        var set = new PropertyFilterSet();
        set.AddRecordOids(entities.Select(r => r.Oid));

        // An empty batch returns here without any repository or cache call.
        if (set.RecordOids.Count == 0)
            return entities.ToList();

        // Adds a private-flag condition of false to the filter only when private properties are to
        // be excluded.
        if (excludePrivateCustomProperties)
            set.AddPrivate(false);

        try
        {
            set.ForNavigation = true;
            // The repository query is started before the cache is awaited so both run at the same
            // time; the query task is awaited afterwards.
            var propertiesTask = propertyRepository.GetByFilterAsync(set, cancellationToken);
            var propertyTypes = await propertyTypeCache.GetAllAsync(cancellationToken);
            var properties = await propertiesTask.ConfigureAwait(false);

            // ToDictionary throws on a repeated PropertyTypeId; that lands in the general catch
            // below, so the entities come back without properties loaded.
            var typeDictionary = propertyTypes.ToDictionary(t => t.PropertyTypeId, t => t);

            var props = new ConcurrentBag<DomainCustomProperty>();
            // Pairing runs in parallel into a ConcurrentBag, so props does not keep the order of
            // properties. A property whose type is missing from the cache is logged and dropped,
            // while the others are still paired.
            Parallel.ForEach(properties,
                property =>
                {
                    if (!typeDictionary.TryGetValue(property.PropertyTypeId, out var type))
                    {
                        logger.WarnFormat("Could not find property type ID '{0}'.", property.PropertyTypeId);
                        return;
                    }

                    var customProp = new DomainCustomProperty(property, type);
                    props.Add(customProp);
                });

            // All paired properties are handed over in one call, after the parallel loop has
            // finished.
            LoadCustomProperties(entities.IgnoringCast<IHasCustomPropertiesAsString>(), props);
        }
        catch (OperationCanceledException operationCancelled)
        {
            logger.Debug(@"LoadCustomPropertiesAsync: Task cancelled", operationCancelled);
        }
        catch (Exception exception)
        {
            logger.Error(@"Exception while trying to load custom properties of entity", exception);
        }
        // Reached after success, cancellation or failure alike.
        return entities.ToList();
    }

    /// <summary>
    /// The fixed checks use type.IsAssignableFrom(X), so they match when type is X itself or any
    /// base class or interface of X. The folder-type loop checks the other way round, matching when
    /// type is a folder's ContentType or derives from it. Folder types with CustomPropertiesType
    /// NONE or no ContentType are ignored.
    /// </summary>
    public bool HasCustomProperties(Type type)
    {
        if (type.IsAssignableFrom(typeof(Domain.DbEntities.FolderAggregate.Folder))) return true;

        if (type.IsAssignableFrom(typeof(Domain.DbEntities.JobAggregate.Result))) return true;

        if (type.IsAssignableFrom(typeof(Domain.DbEntities.SampleAggregate.Sample))) return true;

        if (type.IsAssignableFrom(typeof(Domain.DbModelFragments.SpectralPrediction.LibraryRecipeDto))) return true;

        if (type.IsAssignableFrom(typeof(Domain.DbModelFragments.Standards.LibraryStandardDto))) return true;

        if (type.IsAssignableFrom(typeof(Domain.DbModelFragments.Folder.LibraryColorQualityDto))) return true;

        if (type.IsAssignableFrom(typeof(Domain.DbModelFragments.QualityControl.LibraryQcJobDto))) return true;

        foreach (var folderType in FolderType.AllFolderTypes.Where(ft => ft.CustomPropertiesType != CustomPropertiesType.NONE && ft.ContentType != null))
        if (folderType.ContentType?.IsAssignableFrom(type) ?? false)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the sum of rows reported by the update and insert saves. It returns 0 for an empty
    /// batch, when no entity has a CustomProperties dictionary with keys, or on any exception,
    /// including one thrown after the update save has run.
    /// </summary>
    public async Task<int> SaveCustomPropertiesDictionaryAsync<TEntity>
        (
            IReadOnlyCollection<TEntity> entities,
            CancellationToken cancellationToken = default
        ) where TEntity : ModelBase, IHasReadableOid<Guid>
    {
        try
        {
            if (entities.Count == 0)
            {
                return 0;
            }

            // Besides collecting the dictionary keys, this stamps every value with its owner's
            // Oid, which the matching against stored rows below relies on.
            var propertyTypeIds = ExtractPropertiesAndIds(entities, out var allPropertiesFound);
            if (propertyTypeIds.Count == 0)
            {
                logger.DebugFormat("There are '{0}' entities but not property type IDs could be found.",
                    entities.Count);
                return 0;
            }

            logger.DebugFormat("Found '{0}' properties and '{1}' types.", allPropertiesFound.Length,
                propertyTypeIds.Count);

            var propertyTypes = await propertyTypeCache.GetAllAsync(cancellationToken);

            var typeDictionary = GetPropertyTypeIdDictionary(propertyTypes);

            var propertiesThatCanBeSaved = GetPropertiesThatCanBeSaved(allPropertiesFound, typeDictionary);

            // Stored rows are looked up for every found property, not only the savable ones.
            var existingProperties = await GetExistingPropertiesAsync(allPropertiesFound, cancellationToken);

            var toBeUpdated = new Dictionary<string, Property>();
            var toBeInserted = new Dictionary<string, Property>();

            foreach (var property in propertiesThatCanBeSaved)
            {
                // Matches on record Oid and type ID with a linear scan per property. On a match
                // the new value is copied onto the stored row, so the update writes that row with
                // its other fields as fetched.
                var existingProperty =
                    existingProperties.FirstOrDefault(i => i.RecordOid == property.RecordOid &&
                                                           i.PropertyTypeId == property.PropertyTypeId);
                if (existingProperty is null)
                {
                    // Key joins RecordOid and PropertyTypeId; TryAdd keeps the first property for
                    // a repeated pair and ignores later ones in the batch.
                    toBeInserted.TryAdd(Key<TEntity>(property), property);
                }
                else
                {
                    existingProperty.PropertyValue = property.PropertyValue;
                    toBeUpdated.TryAdd(Key<TEntity>(property), existingProperty);
                }
            }
            logger.DebugFormat(@"Found '{0}' custom properties that can be updated.", toBeUpdated.Count);

            // Updates are saved before inserts, each as its own array, and the two reported row
            // counts are added.
            var rowsUpdate = await propertyRepository.SaveAsync(toBeUpdated.Values.ToArray(), cancellationToken)
                .ConfigureAwait(false);

            logger.DebugFormat(@"Found '{0}' custom properties that can be inserted.", toBeInserted.Count);

            var rowsInsert = await propertyRepository.SaveAsync(toBeInserted.Values.ToArray(), cancellationToken)
                .ConfigureAwait(false);

            var rows = rowsUpdate + rowsInsert;

            logger.DebugFormat(
                @"Saving of {0} custom properties of {1} entities affected {2} row(s).",
                propertiesThatCanBeSaved.Length,
                entities.Count,
                rows);

            return rows;
        }
        catch(OperationCanceledException)
        {
            logger.Debug(@"A task was cancelled.");
        }
        catch (Exception exception)
        {
            logger.Error(@"Exception while trying to save custom properties of entity. ", exception);
        }

        return 0;
    }

    private async Task<Property[]> GetExistingPropertiesAsync(DomainCustomProperty[] allPropertiesFound, CancellationToken ct = default)
    {
    // Try to fetch existing properties to update instead of insert
        var filterSet = new PropertyFilterSet();
        // Filters by record Oid only, so every stored property of those records comes back
        // regardless of type; the caller matches type IDs itself.
        filterSet.AddRecordOids(allPropertiesFound.Select(i => i.RecordOid));
        var existingProperties = await propertyRepository.GetByFilterAsync(filterSet, ct);

        return existingProperties.ToArray();
    }

    private static Property[] GetPropertiesThatCanBeSaved(DomainCustomProperty[] allPropertiesFound, Dictionary<string, CustomPropertyTypeReadOnlyModel> typeDictionary)
    {
        var propertiesThatCanBeSaved = new List<Property>();
        foreach (var propertyValue in allPropertiesFound)
        {
            var propertyTypeId = propertyValue.PropertyTypeId;
            // A value is skipped when its type ID is null, its type is not in the cache, or its
            // TrackingState is Unchanged; every other tracking state is saved.
            if (propertyTypeId == null || !typeDictionary.ContainsKey(propertyTypeId) ||
                propertyValue.TrackingState == TrackingState.Unchanged)
                continue;

            var property =
                Property.FromDomainCustomProperty(propertyValue);

            propertiesThatCanBeSaved.Add(property);
        }

        return propertiesThatCanBeSaved.ToArray();
    }

    private HashSet<string> ExtractPropertiesAndIds<TEntity>(IReadOnlyCollection<TEntity> entities, out DomainCustomProperty[] allPropertiesFound)
        where TEntity : ModelBase, IEntity<Guid>
    {
        var propertyTypeIds = new HashSet<string>();
        var propertiesFound = new List<DomainCustomProperty>();
        foreach (var entity in entities)
        {
            // Entities that do not implement IHasCustomProperties, or whose dictionary is null,
            // contribute nothing and are only logged.
            var item = (entity as IHasCustomProperties);
            if(item?.CustomProperties == null)
            {
                logger.DebugFormat(@"No CustomProperties dictionary available.");
                continue;
            }

            // Type IDs come from the dictionary keys and are deduplicated by the set, while later
            // filtering uses each value's own PropertyTypeId.
            propertyTypeIds.UnionWith(item.CustomProperties.Keys);

            foreach (var value in item.CustomProperties.Values)
            {
                // Values are changed in place: each takes the entity's Oid as its record,
                // overwriting what it held.
                value.RecordOid = entity.Oid;

                // For Result entities, every value's sequence is also reset to
                // CustomPropertyConstants.DEFAULT_SEQUENCE.
                if (entity is Domain.DbEntities.JobAggregate.Result)
                {
                    value.RecordSequence = CustomPropertyConstants.DEFAULT_SEQUENCE;
                }

                propertiesFound.Add(value);
            }
        }

        allPropertiesFound = propertiesFound.ToArray();
        return propertyTypeIds;
    }

    private static Dictionary<string, CustomPropertyTypeReadOnlyModel> GetPropertyTypeIdDictionary(
        IEnumerable<CustomPropertyTypeReadOnlyModel> propertyTypes)
    {
        var typeDictionary = new Dictionary<string, CustomPropertyTypeReadOnlyModel>();
        foreach (var type in propertyTypes)
        {
            // TryAdd keeps the first type for a repeated PropertyTypeId instead of throwing,
            // unlike the ToDictionary call in the loading path.
            typeDictionary.TryAdd(type.PropertyTypeId, type);
        }

        return typeDictionary;
    }

    /// <summary>
    /// Concatenates the Oid's string form and the type ID with no separator, e.g. a Guid's text
    /// directly followed by the ID, to name one record-and-type pair.
    /// </summary>
    internal static string Key<TEntity>(Property p) where TEntity : ModelBase, IHasReadableOid<Guid> => p.RecordOid + p.PropertyTypeId;
}
