/*
 * Loads the library standards of one folder from an external standard API and turns each result
 * into a LibraryStandardDto, with its lifecycle status and sample type translated into domain
 * enums. It then pairs every raw property with its type from the property type cache, building the
 * pairs in parallel. The pairs and the DTOs go to the custom property service, and the same DTO
 * list is returned. Map and Map2 do the enum translation and throw on any value they do not list,
 * which aborts the whole call.
 */
using Selratia.Domain.DbModelFragments.Standards;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Persistence.Common;
using System.Collections.Concurrent;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

/// <summary>
/// Keeps no state of its own apart from the injected service and cache, so one instance can serve
/// many folders.
/// </summary>
public class LibraryStandardEf6Repository(
    ICustomPropertyService customPropertyService,
    IPropertyTypeCache propertyTypeCache)
    : IEf6Repository, ILibraryStandardRepository
{
    public async Task<IReadOnlyCollection<LibraryStandardDto>> GetStandardsByFolderAsync(Guid folderOid,
        CancellationToken ct = default)
    {
        // Resolved through DiContainer.CreateScoped on every call rather than taken in the
        // constructor, so each call works with its own API instance.
        var externalStandardApi =
            DiContainer.CreateScoped<IExternalStandardApi>();

        var resultAll =
            await externalStandardApi.GetByFolderAsync(folderOid, ct);

        // ToList runs the projection at once, so an unknown enum value throws here before any
        // property work starts. Properties holds the Select without materializing it, so every
        // enumeration of it runs the projection again and yields new Property objects. A null
        // status becomes the enum's zero value through GetValueOrDefault.
        var samples = resultAll.Select(s => new LibraryStandardDto
        {
            Oid = s.Oid,
            Name = s.Name,
            L = s.L,
            a = s.A,
            b = s.B,
            C = s.C,
            h = s.H,
            Contrast = s.Contrast,
            MyId = s.Id,
            Memo = s.Memo,
            ColorPreview = s.ColorPreview,
            CreationDate = s.CreationDate,
            ModificationDate = s.ModificationDate,
            SampleLifeCycleStatusEnum = Map(s).GetValueOrDefault(),
            SampleTypeEnum = Map2(s),
            FolderOid = s.FolderOid,
            Properties = s.Properties.Select(p => new Property
            {
                RecordOid = s.Oid,
                PropertyTypeId = p.PropertyTypeId,
                PropertyValue = p.PropertyValue,
            })
        }).ToList();

        // Unlike the API call above, this await uses ConfigureAwait(false), so the remaining code
        // may run on a thread-pool thread.
        var allPropertyTypes = await propertyTypeCache.GetAllAsync(ct).ConfigureAwait(false);
        var allProperties = samples.SelectMany(i => i.Properties).ToList();
        // ToDictionary throws if the cache returns two types with the same PropertyTypeId.
        var typeDictionary = allPropertyTypes.ToDictionary(t => t.PropertyTypeId, t => t);

        // A ConcurrentBag is used because many Parallel.ForEach workers add to it at once; the
        // order of its items is not fixed.
        var domainCustomProperties = new ConcurrentBag<DomainCustomProperty>();
        Parallel.ForEach(allProperties, property =>
        {
            // A property whose type id is not in the cache is skipped without error, so it never
            // reaches the custom property service.
            if (!typeDictionary.TryGetValue(property.PropertyTypeId, out var customPropertyType))
                return;

            var customProperty = new DomainCustomProperty(property, customPropertyType);
            domainCustomProperties.Add(customProperty);
        });

        // Receives the DTOs together with the built custom properties; the method returns the same
        // DTO instances afterwards.
        customPropertyService.LoadCustomProperties(samples, domainCustomProperties);
        return samples;
    }

    /// <summary>
    /// Maps each listed external sample type to the SAMPLE_TYPE member of the same name; any other
    /// value throws ArgumentOutOfRangeException.
    /// </summary>
    private static SAMPLE_TYPE Map2(StandardLibraryResultDto s)
    {
        return s.SampleTypeEnum switch
        {
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.COLOR =>
                SAMPLE_TYPE.COLOR,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.COMPLEXCOLOR =>
                SAMPLE_TYPE.COMPLEXCOLOR,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.GLOSS =>
                SAMPLE_TYPE.GLOSS,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.HAZE =>
                SAMPLE_TYPE.HAZE,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.DOI =>
                SAMPLE_TYPE.DOI,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.COLORRANGE =>
                SAMPLE_TYPE.COLORRANGE,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.IMAGE =>
                SAMPLE_TYPE.IMAGE,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.FILE =>
                SAMPLE_TYPE.FILE,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.GLONEAR =>
                SAMPLE_TYPE.GLONEAR,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.GLODISTINCT =>
                SAMPLE_TYPE.GLODISTINCT,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.PATTERN =>
                SAMPLE_TYPE.PATTERN,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.SLS =>
                SAMPLE_TYPE.SLS,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.DOIMEASURED =>
                SAMPLE_TYPE.DOIMEASURED,
            Selratia.Library.Backend.Abstractions.Enums.SampleTypeEnum.STANDARDPATTERN =>
                SAMPLE_TYPE.STANDARDPATTERN,
            _ => throw new ArgumentOutOfRangeException("SampleTypeEnum")
        };
    }

    /// <summary>
    /// Returns a nullable result so that a null external status passes through as null, while the
    /// six listed statuses map by name and any other value throws.
    /// </summary>
    private static SampleLifeCycleStatusEnum? Map(StandardLibraryResultDto s)
    {
        return s.StatusEnum switch
        {
            Selratia.Library.Backend.Abstractions.Enums.LifeCycleStatusEnum.IN_CREATION =>
                SampleLifeCycleStatusEnum.IN_CREATION,
            Selratia.Library.Backend.Abstractions.Enums.LifeCycleStatusEnum.IN_PROGRESS =>
                SampleLifeCycleStatusEnum.IN_PROGRESS,
            Selratia.Library.Backend.Abstractions.Enums.LifeCycleStatusEnum.CREATED =>
                SampleLifeCycleStatusEnum.CREATED,
            Selratia.Library.Backend.Abstractions.Enums.LifeCycleStatusEnum.Archived =>
                SampleLifeCycleStatusEnum.Archived,
            Selratia.Library.Backend.Abstractions.Enums.LifeCycleStatusEnum.MODIFIED =>
                SampleLifeCycleStatusEnum.MODIFIED,
            Selratia.Library.Backend.Abstractions.Enums.LifeCycleStatusEnum.DELETED =>
                SampleLifeCycleStatusEnum.DELETED,
            null =>
                null,
            _ => throw new ArgumentOutOfRangeException("SampleTypeEnum")
        };
    }
}
