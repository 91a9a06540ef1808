using System.Collections.Concurrent;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Caching;

/// <summary>
/// Per-request memo for repeated lookups within a single endpoint computation.
/// Deliberately stores a <see cref="Task{T}"/> (not the resolved value) so two concurrent
/// callers asking for the same key coalesce to one underlying call.
///
/// Scope this to a single HTTP request (do NOT register as a static/singleton in DI and do
/// NOT reuse across requests) - it has no eviction and is an intra-request optimization,
/// not a cross-request store.
/// </summary>
public sealed class RequestScopedCache
{
    /// <summary>
    /// The key pairs the result type with the string, so the same key used with two different types
    /// gives two separate entries and the cast below cannot fail.
    /// </summary>
    private readonly ConcurrentDictionary<(Type Type, string Key), Task> entries = new();

    public async Task<T> GetOrAddAsync<T>(string key, Func<Task<T>> load)
    {
        // The factory can run more than once under contention, but only one stored task wins and
        // every caller awaits that same task.
        var entry = (Task<T>)this.entries.GetOrAdd((typeof(T), key), _ => load());

        try
        {
            return await entry.ConfigureAwait(false);
        }
        catch
        {
            // Don't cache failures - the next caller deserves a fresh chance,
            // since a transient exception isn't a meaningful answer.
            this.entries.TryRemove(new KeyValuePair<(Type, string), Task>((typeof(T), key), entry));
            throw;
        }
    }

    /// <summary>
    /// Drops a single entry. Use after writes for targeted invalidation.
    /// </summary>
    public void Remove<T>(string key)
        => this.entries.TryRemove((typeof(T), key), out _);
}
