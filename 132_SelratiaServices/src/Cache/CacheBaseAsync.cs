/*
 * Base for keyed async caches that keep their data in a CacheKeeper and judge staleness on three
 * levels: per key by a no-check window, for the whole cache by a lifetime since the last clear,
 * and by a subclass hook that can force a full clear. GetValueAsync runs under a single-slot
 * semaphore, so checks and loads for one instance happen one after another. Init must be called
 * once, from the derived constructor, before any other member is used.
 */
using System.Collections.Concurrent;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;

namespace Selratia.Services.Cache;

public abstract class CacheBaseAsync<TKey, TValue>
{
    private const int SemaphoreCount = 1;
    private readonly SemaphoreSlim semaphoreSlim = new(SemaphoreCount, SemaphoreCount);

    protected readonly IColibriLoggerSingleton Log;

    private CacheKeeper<TKey, TValue> cacheKeeper;
    private TimeSpan refreshLifeTime = TimeSpan.MaxValue;
    private TimeSpan itemNotCheckTime = TimeSpan.Zero;

    protected CacheBaseAsync(IColibriLoggerSingleton log)
    {
        Log = log;
    }

    /// <summary>
    /// Throws until Init has supplied a keeper, so any member used before Init fails with
    /// InvalidOperationException.
    /// </summary>
    private CacheKeeper<TKey, TValue> CacheKeeper
        => cacheKeeper ?? throw new InvalidOperationException($"Not initialized: '{typeof(TKey)}'.'{typeof(TValue)}'.");

    /// <summary>
    /// Stored on the keeper, not on this object, and CacheKeeper.Clear leaves it unchanged.
    /// </summary>
    protected string CacheStatus { get => CacheKeeper.CacheStatus; set => CacheKeeper.CacheStatus = value; }


    protected async Task<TValue> GetValueAsync(TKey key, CancellationToken cancellationToken)
    {
        var waitSuccess = false;
        TValue value;

        try
        {
            // With an infinite timeout this ends only by acquiring the semaphore or by
            // cancellation. Cancellation throws and leaves waitSuccess false, so finally releases
            // nothing.
            waitSuccess = await semaphoreSlim.WaitAsync(Timeout.Infinite, cancellationToken).ConfigureAwait(false);

            // Fast path: a present value is returned with no other check while the key's timestamp
            // plus itemNotCheckTime is still in the future.
            var isItemOutdatedCheckRequired = IsItemOutDatedCheckRequired(key);
            var isValueInCache              = CacheKeeper.TryGetValue(key, out value);

            if (isItemOutdatedCheckRequired == false && isValueInCache)
            {
                return value;
            }

            var cacheOutdated = IsCacheOutdated();
            var cacheRefreshRequired = await IsCacheRefreshRequiredAsync(cancellationToken).ConfigureAwait(false);

            // When nothing is stale, all key timestamps move to now, so calls within
            // itemNotCheckTime take the fast path.
            if (cacheOutdated is false && cacheRefreshRequired is false)
            {
                CacheKeeper.UpdateTimeStamps();
            }

            if (cacheOutdated || cacheRefreshRequired)
            {
                Log.DebugFormat("Cache is outdated or a refresh is required for other reasons - cache has to be cleared.");
                // Drops every key, not just this one, and restarts the lifetime clock.
                CacheKeeper.Clear();
                isValueInCache = false;
            }

            var isItemOutdated = await IsItemOutdatedAsync(key, cancellationToken).ConfigureAwait(false);
            if (isItemOutdated || isValueInCache is false)
            {
                // The load runs while the semaphore is held, so other callers wait for it; if it
                // throws, nothing is added for the key.
                value = await GetFreshValueAsync(key, cancellationToken).ConfigureAwait(false);
                var addSuccess = CacheKeeper.TryAddValue(key, value);
                Log.DebugFormat("Adding of item '{0}' was {1}.", key,
                                addSuccess
                                    ? "successful"
                                    : "not successful.");
            }
        }
        catch (Exception e)
        {
            Log.Error("Could not load data in Cache!", e);
            throw;
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }
        }

        return value;
    }

    protected void Init(CacheKeeper<TKey, TValue> newCacheKeeper, TimeSpan newRefreshLifeTime)
    {
        Init(newCacheKeeper, newRefreshLifeTime, TimeSpan.Zero);
    }

    /// <summary>
    /// A second call throws. A newItemNotCheckTime of zero makes practically every GetValueAsync
    /// call run the full checks.
    /// </summary>
    protected void Init(CacheKeeper<TKey, TValue> newCacheKeeper, TimeSpan newRefreshLifeTime, TimeSpan newItemNotCheckTime)
    {
        Check.ArgumentNullCheck(newCacheKeeper, nameof(newCacheKeeper), nameof(Init));

        if (cacheKeeper != null)
        {
            throw new InvalidOperationException($"Already initialized: '{typeof(TKey)}'.'{typeof(TValue)}'.");
        }

        cacheKeeper          = newCacheKeeper;
        refreshLifeTime      = newRefreshLifeTime;
        itemNotCheckTime     = newItemNotCheckTime;
    }

    protected IReadOnlyCollection<TValue> GetAllValues()
    {
        return CacheKeeper.GetAllValues();
    }

    protected int Count()
    {
        return CacheKeeper.Count();
    }

    protected void Clear()
    {
        CacheKeeper.Clear();
    }

    /// <summary>
    /// Existing keys keep their value because TryAddValue does not overwrite, but each key's
    /// timestamp is set to now.
    /// </summary>
    protected void SetAllValues(IReadOnlyDictionary<TKey, TValue> keyValuePairs)
    {
        foreach (var keyValuePair in keyValuePairs)
        {
            CacheKeeper.TryAddValue(keyValuePair.Key, keyValuePair.Value);
        }
    }

    /// <summary>
    /// Example: a cache cleared at 10:00 with a 15-minute lifetime turns outdated after 10:15. The
    /// clock starts at keeper creation or the last Clear, not at item adds.
    /// </summary>
    protected virtual bool IsCacheOutdated()
    {
        var currentDateTime = DateTime.UtcNow;
        return CacheKeeper.LastRefreshDateTime() + refreshLifeTime < currentDateTime;
    }

    /// <summary>
    /// A key that was never added has DateTime.MinValue as its timestamp, so the check is required.
    /// </summary>
    protected virtual bool IsItemOutDatedCheckRequired(TKey key)
    {
        var currentDateTime = DateTime.UtcNow;
        return CacheKeeper.LastItemRefreshDateTime(key) + itemNotCheckTime < currentDateTime;
    }

    protected DateTime LastItemRefreshDateTime(TKey key)
    {
        return CacheKeeper.LastItemRefreshDateTime(key);
    }

    protected abstract Task<bool> IsItemOutdatedAsync(TKey key, CancellationToken cancellationToken);

    protected abstract Task<bool> IsCacheRefreshRequiredAsync(CancellationToken cancellationToken);

    protected abstract Task<TValue> GetFreshValueAsync(TKey key, CancellationToken cancellationToken);
}
