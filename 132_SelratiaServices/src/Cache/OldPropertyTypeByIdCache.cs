/*
 * Builds and caches one dictionary of property types keyed by PropertyTypeId, stored under the
 * single byte key 0. GetPropertyTypesAsync asks the base cache for that key. When the dictionary
 * must be rebuilt, GetFreshValueAsync takes every type from IOldPropertyTypeCache, passes the list
 * to the translation service and then indexes it. A rebuild is due when the shared status row
 * differs from the last status this cache saw.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class OldPropertyTypeByIdCache : CacheBaseAsync<byte, IReadOnlyDictionary<string, PropertyType>>, IOldPropertyTypeByIdCache
{
    private          readonly IOldPropertyTypeCache                 propertyTypeCache;
    private          readonly IOldCustomPropertyTranslationService  customPropertyTranslationService;
    private          readonly IStatusRepository                     statusRepository;
    /// <summary>
    /// The whole dictionary lives under this one key, so the byte key carries no data.
    /// </summary>
    private const    byte                                           KeyValue = 0;

    public OldPropertyTypeByIdCache(
        IColibriLoggerSingleton log,
        IOldPropertyTypeCache propertyTypeCache,
        IOldCustomPropertyTranslationService customPropertyTranslationService,
        IOldPropertyTypeByIdCacheKeeper propertyTypeByIdCacheKeeper,
        IStatusRepository statusRepository) : base(log)
    {
        this.propertyTypeCache         = propertyTypeCache;
        this.customPropertyTranslationService = customPropertyTranslationService;
        this.statusRepository          = statusRepository;
        // The as cast passes null if the injected keeper does not derive from this CacheKeeper
        // type.
        Init(propertyTypeByIdCacheKeeper as CacheKeeper<byte, IReadOnlyDictionary<string, PropertyType>>, TimeSpan.FromHours(1));
    }

    protected override Task<bool> IsItemOutdatedAsync(byte key, CancellationToken cancellationToken)
    {
        // Returns false for every key, so the single entry is never stale by itself and reloads
        // follow the status comparison.
        return Task.FromResult(false);
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken cancellationToken)
    {
        using var readonlyRepositoryContext = new Domain.ExecutionContexts.ReadonlyRepositoryContext();

        var statusFound =
            await statusRepository.GetSingleAsync(StatusKey.PropertyTypeCacheStatusGuid, cancellationToken)
                         .ConfigureAwait(false);

        // A missing row or value becomes "", and lowercasing makes "ABC" and "abc" count as the
        // same status.
        var loadedStatus = (statusFound?.StatusValue ?? "").ToLowerInvariant();

        if (loadedStatus == CacheStatus)
        {
            return false;
        }

        // The new status is stored before any rebuild runs, so later checks return false until the
        // status row changes again.
        CacheStatus = loadedStatus;
        return true;
    }

    protected override async Task<IReadOnlyDictionary<string, PropertyType>> GetFreshValueAsync(byte key, CancellationToken cancellationToken)
    {
        var propertyTypes = new Dictionary<string, PropertyType>();
        var pTypes       = await propertyTypeCache.GetAllAsync(cancellationToken).ConfigureAwait(false);

        await customPropertyTranslationService.TranslateAsync(pTypes, cancellationToken).ConfigureAwait(false);

        foreach (var i in pTypes)
        {
            // Add throws ArgumentException if two types share a PropertyTypeId, so the list from
            // GetAllAsync must hold each ID once.
            propertyTypes.Add(i.PropertyTypeId, i);
        }

        return propertyTypes;
    }

    public Task<IReadOnlyDictionary<string, PropertyType>> GetPropertyTypesAsync(CancellationToken ct)
    {
        return GetValueAsync(KeyValue, ct);
    }
}
