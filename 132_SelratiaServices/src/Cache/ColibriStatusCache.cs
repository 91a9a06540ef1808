/*
 * Caches status rows by OID and loads the whole status table whenever a key is missing, so one
 * query fills every entry. CacheStatus doubles as a loaded marker: LoadAllValuesAsync sets it to a
 * new sequential GUID, and while it is blank IsCacheRefreshRequiredAsync forces a clear. GetAsync
 * goes through the base GetValueAsync with a 5-minute lifetime and no per-key no-check window.
 * GetAllAsync guards the bulk path with its own semaphore.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.Cache;

public class ColibriStatusCache : CacheBaseAsync<Guid, Status>, IColibriStatusCache
{
    private readonly IStatusRepository           statusRepository;
    /// <summary>
    /// Used only by GetAllAsync. It is separate from the base class semaphore, so GetAllAsync and
    /// GetAsync do not wait for each other.
    /// </summary>
    private readonly SemaphoreSlimExtended       semaphore = new(1);

    public ColibriStatusCache(
        IColibriLoggerSingleton log,
        IStatusRepository       statusRepository,
        IColibriStatusCacheKeeper colibriStatusCacheKeeper) : base(log)
    {
        this.statusRepository = statusRepository;
        // The two-argument Init leaves the per-key window at zero, so each GetAsync runs the
        // lifetime and CacheStatus checks.
        Init(colibriStatusCacheKeeper as CacheKeeper<Guid, Status>, TimeSpan.FromMinutes(5));
    }

    public Task<Status> GetAsync(Guid oid, CancellationToken ct)
    {
        return GetValueAsync(oid, ct);
    }

    public Task<IReadOnlyCollection<Status>> GetAllColibriStatusItemsAsync(CancellationToken ct)
    {
        return GetAllAsync(ct);
    }

    public Task ClearCacheAsync(CancellationToken ct = default)
    {
        // Clear leaves CacheStatus set, so it is reset here to make GetAllAsync reload on the
        // next call.
        Clear();
        CacheStatus = string.Empty;
        return Task.CompletedTask;
    }

    private async Task<IReadOnlyCollection<Status>> GetAllAsync(CancellationToken ct)
    {
        var waitSuccess = false;

        try
        {
            waitSuccess = await semaphore.WaitAsync(TimeSpan.FromSeconds(30), ct).ConfigureAwait(false);
            // If the semaphore is not entered within 30 seconds, the caller gets an empty list
            // instead of an exception.
            if (waitSuccess == false)
            {
                Log.Debug("was not able to enter semaphore slim");
                return new List<Status>();
            }

            var refreshRequired = await IsCacheRefreshRequiredAsync(ct).ConfigureAwait(false);

            // Cancellation is reported here as an empty list rather than as an exception.
            if (ct.IsCancellationRequested)
            {
                Log.Debug("IsCacheRefreshRequiredAsync was cancelled");
                return new List<Status>();
            }

            // Refresh is decided only by CacheStatus, so any non-blank marker serves the current
            // entries, however old they are.
            if (refreshRequired)
            {
                Clear();
                var values = await LoadAllValuesAsync(ct).ConfigureAwait(false);

                if (ct.IsCancellationRequested)
                {
                    Log.Debug("LoadAllValuesAsync was cancelled");
                    return new List<Status>();
                }

                SetAllValues(values);
                return values.Values;
            }

            return GetAllValues();
        }
        finally
        {
            if (waitSuccess)
            {
                semaphore.Release();
            }
        }
    }

    protected override Task<bool> IsItemOutdatedAsync(Guid key, CancellationToken ct)
    {
        return Task.FromResult(false);
    }

    protected override Task<bool> IsCacheRefreshRequiredAsync(CancellationToken ct)
    {
        return Task.FromResult(string.IsNullOrWhiteSpace(CacheStatus));
    }

    protected override async Task<Status> GetFreshValueAsync(Guid key, CancellationToken ct)
    {
        var statusOid = key;
        // Guid.Empty returns null without a query, and GetValueAsync then caches that null under
        // Guid.Empty.
        if (statusOid == Guid.Empty)
        {
            return null;
        }

        Log.DebugFormat(
            "Loading of a fresh value for status OID '{0}' is required. We load all types to avoid having to many calls.",
            statusOid);
        // Example: on the first GetAsync(x), the full table is added here. The base class's
        // TryAddValue for x then logs "not successful" because the key is already present, and the
        // returned value is the same object.
        var newValues = await LoadAllValuesAsync(ct).ConfigureAwait(false);
        SetAllValues(newValues);
        // An OID missing from the table yields null, which is cached like any other value.
        return newValues.GetValueOrDefault(statusOid);
    }

    private async Task<Dictionary<Guid, Status>> LoadAllValuesAsync(CancellationToken ct)
    {
        var statusItems = await statusRepository.GetAllAsync(ct).ConfigureAwait(false);
        CacheStatus = Framework.SequentialGuids.SequentialGuidCreator.NewGuid().ToString();
        return statusItems.ToDictionary(i => i.Oid, j => j);
    }
}
