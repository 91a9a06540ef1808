using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace Selratia.SettingsServer.Client.Caching
{
    /// <summary>
    /// Keeps one loaded value per key for a fixed time. When a reload fails, the last value loaded
    /// for that key is returned instead, however old; without one the failure is thrown.
    /// </summary>
    public class CustomMemoryCache<T>
    {
        private readonly TimeSpan expiration;
        private readonly ILogger? log;
        private readonly ConcurrentDictionary<string, (T Value, DateTime LoadedAtUtc)> entries = new();

        public CustomMemoryCache(TimeSpan expiration, ILogger? log)
        {
            this.expiration = expiration;
            this.log = log;
        }

        public async Task<T> GetOrCreateWithFallback(string key, bool forceLoad, Func<Task<T>> load)
        {
            var hasEntry = entries.TryGetValue(key, out var entry);
            if (hasEntry && !forceLoad && DateTime.UtcNow - entry.LoadedAtUtc < expiration)
            {
                return entry.Value;
            }

            try
            {
                var value = await load().ConfigureAwait(false);
                entries[key] = (value, DateTime.UtcNow);
                return value;
            }
            catch (Exception e) when (hasEntry)
            {
                log?.LogWarning(e, "Reload of '{Key}' failed; the value loaded at {LoadedAt} is used.", key, entry.LoadedAtUtc);
                return entry.Value;
            }
        }
    }
}
