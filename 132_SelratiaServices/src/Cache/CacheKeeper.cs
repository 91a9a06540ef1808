/*
 * Holds cached values and a per-key timestamp in two concurrent dictionaries, plus the time of the
 * last full clear that CacheBaseAsync compares against its lifetime.
 */
using System.Collections.Concurrent;

namespace Selratia.Services.Cache;

public abstract class CacheKeeper<TKey, TValue>
{
    private readonly ConcurrentDictionary<TKey, TValue>     dictionary       = new();
    private readonly ConcurrentDictionary<TKey, DateTime> updateDictionary = new();
    private          DateTime                             lastRefresh      = DateTime.UtcNow;

    internal string CacheStatus { get; set; } = "";

    public bool TryGetValue(TKey key, out TValue value)
    {
        return dictionary.TryGetValue(key, out value);
    }

    public bool TryAddValue(TKey key, TValue value)
    {
        var currentDateTime = DateTime.UtcNow;
        // The timestamp is refreshed even when TryAdd then fails because the key already exists.
        updateDictionary.AddOrUpdate(key, currentDateTime, (k, a) => currentDateTime);
        return dictionary.TryAdd(key, value);
    }

    public void Clear()
    {
        dictionary.Clear();
        updateDictionary.Clear();
        // Resetting lastRefresh restarts the whole-cache lifetime, while CacheStatus is left as it
        // is.
        lastRefresh = DateTime.UtcNow;
    }

    public DateTime LastRefreshDateTime()
    {
        return lastRefresh;
    }

    public IReadOnlyCollection<TValue> GetAllValues()
    {
        // Returns a copied list, so later changes to the cache do not show up in it.
        return new List<TValue>(dictionary.Values);
    }

    public int Count()
    {
        return dictionary.Count;
    }

    public DateTime LastItemRefreshDateTime(TKey key)
    {
        if (updateDictionary.TryGetValue(key, out var v) is false)
        {
            return DateTime.MinValue;
        }

        return v;
    }

    public void UpdateTimeStamp(TKey key)
    {
        var currentDateTime = DateTime.UtcNow;
        updateDictionary.AddOrUpdate(key, currentDateTime, (k, v) => currentDateTime);
    }

    public void UpdateTimeStamps()
    {
        // Keys are copied first, so keys added during the loop keep their own timestamp.
        var keys = updateDictionary.Keys.ToArray();
        foreach (var key in keys)
        {
            UpdateTimeStamp(key);
        }
    }
}
