/*
 * Exposes the custom property type lookups held by two injected caches and uses the lookup keyed
 * by type ID to turn an entity's raw properties into typed domain properties. The three conversion
 * methods share one pattern: fetch the type dictionary, pair each raw property value with its
 * type, and replace the entity's DomainCustomProperties with the result. Raw properties with an
 * empty type ID or an unknown type are logged at info level and left out, so the domain list can
 * be shorter than the raw list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;

namespace Selratia.Services.CustomProperty;

public class CustomPropertyTypeCache : ICustomPropertyTypeCache
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IPropertyTypeByIdCache propertyTypeByIdCache;
    private readonly IPropertyTypeByTableCache propertyTypeByTableCache;

    public CustomPropertyTypeCache(IColibriLoggerSingleton logger, IPropertyTypeByIdCache propertyTypeByIdCache,
        IPropertyTypeByTableCache propertyTypeByTableCache)
    {
        this.logger = logger;
        this.propertyTypeByIdCache = propertyTypeByIdCache;
        this.propertyTypeByTableCache = propertyTypeByTableCache;
    }


    /// <summary>
    /// Pure pass-through; caching and refresh are up to the injected table cache.
    /// </summary>
    public Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>>
        GetPropertyTypesByTableNameAsync(CancellationToken ct = default)
    {
        return propertyTypeByTableCache.GetPropertyTypesByTableNameAsync(ct);
    }

    public Task<IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel>> GetPropertyTypesAsync(
        CancellationToken ct = default)
    {
        return propertyTypeByIdCache.GetPropertyTypesAsync(ct);
    }

    /// <summary>
    /// Example: raw properties with type IDs 'A', '' and 'Z', where only 'A' is in the dictionary,
    /// yield one domain property for 'A' and two info log lines. Properties must not be null, since
    /// it is enumerated directly.
    /// </summary>
    public async Task PropertiesToDomainPropertiesAsync(JobMeasurement jobMeasurement,
        CancellationToken ct = default)
    {
        var propertyTypes = await GetPropertyTypesAsync(ct).ConfigureAwait(false);
        List<ColorQualityJobMeasurementDomainCustomProperty> domainProperties = [];
        foreach (Property property in jobMeasurement.Properties)
        {
            string propertyTypeId = property.PropertyTypeId;
            if (string.IsNullOrEmpty(propertyTypeId))
            {
                logger.InfoFormat("Empty property type ID '{0}'.", propertyTypeId ?? "");
                continue;
            }

            // GetValueOrDefault returns null for an unknown ID, which the next check turns into a
            // skip instead of a KeyNotFoundException.
            CustomPropertyTypeReadOnlyModel propertyType = propertyTypes.GetValueOrDefault(propertyTypeId);
            if (propertyType == null)
            {
                logger.InfoFormat("Could not find type for '{0}'.", propertyTypeId);
                continue;
            }

            domainProperties.Add(new ColorQualityJobMeasurementDomainCustomProperty(property.RecordOid, property.Oid, new CustomPropertyReadWriteModel(propertyType, property.PropertyValue)));
        }

        // The list is assigned whole, replacing any earlier domain properties rather than merging
        // with them; an entity with no usable properties gets an empty list.
        jobMeasurement.DomainCustomProperties = domainProperties;
    }

    /// <summary>
    /// Same conversion as the job measurement overload, producing ColorQualityDomainCustomProperty
    /// entries that keep each raw property's RecordOid and Oid.
    /// </summary>
    public async Task PropertiesToDomainPropertiesAsync(ColorQuality colorQuality, CancellationToken ct = default)
    {
        var propertyTypes = await GetPropertyTypesAsync(ct).ConfigureAwait(false);
        List<ColorQualityDomainCustomProperty> domainProperties = [];
        foreach (Property property in colorQuality.Properties)
        {
            string propertyTypeId = property.PropertyTypeId;
            if (string.IsNullOrEmpty(propertyTypeId))
            {
                logger.InfoFormat("Empty property type ID '{0}'.", propertyTypeId ?? "");
                continue;
            }

            CustomPropertyTypeReadOnlyModel propertyType = propertyTypes.GetValueOrDefault(propertyTypeId);
            if (propertyType == null)
            {
                logger.InfoFormat("Could not find type for '{0}'.", propertyTypeId);
                continue;
            }

            domainProperties.Add(new ColorQualityDomainCustomProperty(property.RecordOid, property.Oid, new CustomPropertyReadWriteModel(propertyType, property.PropertyValue)));
        }

        colorQuality.DomainCustomProperties = domainProperties;
    }

    /// <summary>
    /// Same conversion again for the library DTO, which shares the ColorQualityDomainCustomProperty
    /// entry type.
    /// </summary>
    public async Task PropertiesToDomainPropertiesAsync(LibraryColorQualityDto colorQuality,
        CancellationToken ct = default)
    {
        var propertyTypes = await GetPropertyTypesAsync(ct).ConfigureAwait(false);
        List<ColorQualityDomainCustomProperty> domainProperties = [];
        foreach (Property property in colorQuality.Properties)
        {
            string propertyTypeId = property.PropertyTypeId;
            if (string.IsNullOrEmpty(propertyTypeId))
            {
                logger.InfoFormat("Empty property type ID '{0}'.", propertyTypeId ?? "");
                continue;
            }

            CustomPropertyTypeReadOnlyModel propertyType = propertyTypes.GetValueOrDefault(propertyTypeId);
            if (propertyType == null)
            {
                logger.InfoFormat("Could not find type for '{0}'.", propertyTypeId);
                continue;
            }

            domainProperties.Add(new ColorQualityDomainCustomProperty(property.RecordOid, property.Oid, new CustomPropertyReadWriteModel(propertyType, property.PropertyValue)));
        }

        colorQuality.DomainCustomProperties = domainProperties;
    }
}
