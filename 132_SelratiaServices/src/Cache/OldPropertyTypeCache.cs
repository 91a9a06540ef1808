/*
 * Caches property types keyed by PropertyTypeId and loads them in bulk from
 * IPropertyTypeRepository with two queries. One query covers the value-list data types; the other,
 * with ForNavigation set, covers every other data type known to PropertyDataTypeEnhanced.
 * GetAllAsync is the guarded entry point: it lets one caller in at a time, checks the shared
 * status row, and on a change clears the cache, reloads it and stores the first type seen per ID.
 * GetCustomPropertyTypeAsync skips that path and reloads everything on each call. The by-ID cache
 * and the enumeration-user-group cache both read their types through GetAllAsync.
 */
using System.Collections.ObjectModel;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.Cache;

public class OldPropertyTypeCache : CacheBaseAsync<string, PropertyType>, IOldPropertyTypeCache
{
    private readonly IPropertyTypeRepository   propertyTypeRepository;
    private readonly IStatusRepository         statusRepository;
    /// <summary>
    /// The three value-list data types, which LoadAllPropertyTypesAsync queries apart from the
    /// rest.
    /// </summary>
    private static readonly HashSet<PropertyDataType> allTypesWithEnumsToBeLoaded = new HashSet<PropertyDataType>
    {
        PropertyDataType.ValueListInt16,
        PropertyDataType.ValueListInt32,
        PropertyDataType.ValueListInt64
    };
    private static readonly HashSet<PropertyDataType> allTypesWithoutEnumsIncluded;
    /// <summary>
    /// Runs once per type and fills the complement of the value-list set from
    /// PropertyDataTypeEnhanced.AllDataTypes. If AllDataTypes held Text, ValueListInt32 and Date,
    /// the set would be Text and Date. A data type missing from AllDataTypes lands in neither set,
    /// so neither query asks for it.
    /// </summary>
    static OldPropertyTypeCache()
    {
        allTypesWithoutEnumsIncluded = new HashSet<PropertyDataType>();
        foreach (var i in PropertyDataTypeEnhanced.AllDataTypes)
        {
            if (!allTypesWithEnumsToBeLoaded.Contains(i.DataType))
            {
                allTypesWithoutEnumsIncluded.Add(i.DataType);
            }
        }
    }
    /// <summary>
    /// An initial count of 1 lets only one GetAllAsync caller check and reload at a time.
    /// </summary>
    private readonly SemaphoreSlimExtended     semaphore = new SemaphoreSlimExtended(1);

    public OldPropertyTypeCache(
        IColibriLoggerSingleton log,
        IOldPropertyTypeCacheKeeper propertyTypeCacheKeeper,
        IPropertyTypeRepository propertyTypeRepository,
        IStatusRepository statusRepository) : base(log)
    {
        this.propertyTypeRepository = propertyTypeRepository;
        this.statusRepository     = statusRepository;
        Init(propertyTypeCacheKeeper as CacheKeeper<string, PropertyType>, TimeSpan.FromHours(1));
    }

    public async Task<IReadOnlyCollection<PropertyType>> GetAllAsync(CancellationToken ct)
    {
        var waitSuccess = false;

        try
        {
            // After a 30-second timeout the current cached values are returned without a refresh.
            waitSuccess = await semaphore.WaitAsync(TimeSpan.FromSeconds(30), ct).ConfigureAwait(false);
            // The wait returns false on timeout and throws if ct is cancelled; either way
            // waitSuccess stays false, so the finally block never releases a slot it did not take.
            if (!waitSuccess)
            {
                return GetAllValues();
            }

            var refresh = await IsRefreshRequiredAsync(ct).ConfigureAwait(false);

            if (!refresh)
            {
                return GetAllValues();
            }

            // The cache is emptied before loading, so if the load throws it stays empty until a
            // later call reloads it.
            Clear();

            IList<PropertyType> loaded;
            try
            {
                loaded = await LoadAllPropertyTypesAsync(ct).ConfigureAwait(false);
            }
            catch
            {
                // IsCacheRefreshRequiredAsync already stored the new status before returning true.
                // Resetting it to null, which never equals the non-null lowercased status, makes
                // the next call retry the load.
                CacheStatus = null;
                throw;
            }

            UpdatePropertyTypes(loaded);
            // The caller gets the full loaded list, which can hold more than one entry per ID,
            // while the cache keeps only the first of each.
            return new Collection<PropertyType>(loaded);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphore.Release();
            }
        }
    }

    public Task<PropertyType> GetCustomPropertyTypeAsync(string propertyTypeId, CancellationToken ct)
    {
        // Takes neither the semaphore nor the status check, so every call queries the repository
        // twice and replaces the cached values.
        return GetFreshValueAsync(propertyTypeId, ct);
    }

    public Task<bool> IsRefreshRequiredAsync(CancellationToken ct)
    {
        return IsCacheRefreshRequiredAsync(ct);
    }

    protected override Task<bool> IsItemOutdatedAsync(string key, CancellationToken cancellationToken)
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

    protected override async Task<PropertyType> GetFreshValueAsync(string key, CancellationToken cancellationToken)
    {
        // A lookup in the list is required because the filter does not support such eager loading and separate coloumn types/names are preferred
        //   over adding all properties to table Property

        string propertyTypeId = key;

        // A null or empty ID returns null without touching the repository.
        if (string.IsNullOrEmpty(propertyTypeId))
        {
            return null;
        }

        Log.DebugFormat("Loading of a fresh value for property type with ID '{0}' is required. We load all types to avoid having to many calls.", propertyTypeId);

        var loaded = await LoadAllPropertyTypesAsync(cancellationToken).ConfigureAwait(false);

        UpdatePropertyTypes(loaded);

        // Returns null when no type has this ID and throws InvalidOperationException if the loaded
        // list holds the ID more than once.
        return loaded.SingleOrDefault(i => i.PropertyTypeId == propertyTypeId);
    }

    private void UpdatePropertyTypes(IList<PropertyType> loaded)
    {
        var distinctTypes = new Dictionary<string, PropertyType>();

        foreach (var i in loaded)
        {
            // The first occurrence wins: loading A(id1), B(id1) and C(id2) maps id1 to A and id2
            // to C.
            if (!distinctTypes.ContainsKey(i.PropertyTypeId))
            {
                distinctTypes.Add(i.PropertyTypeId, i);
            }
        }

        SetAllValues(distinctTypes);
    }

    private async Task<IList<PropertyType>> LoadAllPropertyTypesAsync(CancellationToken cancellationToken)
    {
        var loaded = new List<PropertyType>();

        var firstFilter = new PropertyTypeFilterSet();
        firstFilter.AddDataTypes(allTypesWithEnumsToBeLoaded);
        var lookups      = await propertyTypeRepository.GetByFilterAsync(firstFilter, cancellationToken).ConfigureAwait(false);

        // Value-list types are added first, so for an ID returned by both queries
        // UpdatePropertyTypes keeps the value-list copy.
        loaded.AddRange(lookups);

        var secondFilter = new PropertyTypeFilterSet();
        secondFilter.AddDataTypes(allTypesWithoutEnumsIncluded);
        secondFilter.ForNavigation = true;
        var others       = await propertyTypeRepository.GetByFilterAsync(secondFilter, cancellationToken).ConfigureAwait(false);
        loaded.AddRange(others);

        return loaded;
    }
}
