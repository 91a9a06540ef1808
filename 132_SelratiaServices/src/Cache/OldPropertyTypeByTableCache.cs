/*
 * Regroups the by-ID property types into a map from table name to the types attached to that
 * table, cached as one value under byte key 0. GetFreshValueAsync reads from
 * IOldPropertyTypeByIdCache, so a rebuild here can first cause a rebuild there. Both caches
 * compare against the same status row, so a change to that row is seen by each of them. The outer
 * map is exposed read-only, but each inner per-table map is a plain Dictionary.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class OldPropertyTypeByTableCache : CacheBaseAsync<byte, IReadOnlyDictionary<string, Dictionary<string, PropertyType>>>, IOldPropertyTypeByTableCache
{
    private          readonly IOldPropertyTypeByIdCache propertyTypeByIdCache;
    private          readonly IStatusRepository          statusRepository;
    /// <summary>
    /// All table groups are cached together under this single key.
    /// </summary>
    private const    byte                                KeyValue = 0;

    public OldPropertyTypeByTableCache(
        IColibriLoggerSingleton log,
        IOldPropertyTypeByTableCacheKeeper propertyTypeByTableCacheKeeper,
        IOldPropertyTypeByIdCache propertyTypeByIdCache,
        IStatusRepository statusRepository) : base(log)
    {
        this.propertyTypeByIdCache = propertyTypeByIdCache;
        this.statusRepository    = statusRepository;
        Init(propertyTypeByTableCacheKeeper as CacheKeeper<byte, IReadOnlyDictionary<string, Dictionary<string, PropertyType>>>, TimeSpan.FromHours(1));
    }

    protected override Task<bool> IsItemOutdatedAsync(byte key, CancellationToken cancellationToken)
    {
        // Method is never called because cache manages all items as one; never single items
        return Task.FromResult(false);
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken cancellationToken)
    {
        using var readonlyRepositoryContext = new Domain.ExecutionContexts.ReadonlyRepositoryContext();

        var statusFound = await statusRepository.GetSingleAsync(StatusKey.PropertyTypeCacheStatusGuid, cancellationToken).ConfigureAwait(false);
        var loadedStatus = (statusFound?.StatusValue ?? "").ToLowerInvariant();

        if (loadedStatus == CacheStatus)
        {
            return false;
        }

        CacheStatus = loadedStatus;
        return true;
    }

    protected override async Task<IReadOnlyDictionary<string, Dictionary<string, PropertyType>>> GetFreshValueAsync(byte key, CancellationToken cancellationToken)
    {
        var data = await propertyTypeByIdCache.GetPropertyTypesAsync(cancellationToken).ConfigureAwait(false);
        var propertyTypesPerTable = new Dictionary<string, Dictionary<string, PropertyType>>();

        foreach (var i in data.Values)
        {
            // Each entry of CustomPropertiesTypes names a table, so a type with two entries, say
            // Order and Customer, lands in both groups, and a type with none lands in no group.
            foreach (var j in i.CustomPropertiesTypes)
            {
                var tableName = j.Name;

                // Table names use the default case-sensitive comparer, so "Order" and "order" form
                // separate groups.
                if (!propertyTypesPerTable.ContainsKey(tableName))
                {
                    propertyTypesPerTable.Add(tableName, new Dictionary<string, PropertyType>());
                }

                // Throws ArgumentException if one type lists the same table name twice, since its
                // PropertyTypeId would be added to that group again.
                propertyTypesPerTable[tableName].Add(i.PropertyTypeId, i);
            }
        }

        return propertyTypesPerTable;
    }

    public Task<IReadOnlyDictionary<string, Dictionary<string, PropertyType>>> GetPropertyTypesByTableNameAsync(CancellationToken cancellationToken)
    {
        return GetValueAsync(KeyValue, cancellationToken);
    }
}
