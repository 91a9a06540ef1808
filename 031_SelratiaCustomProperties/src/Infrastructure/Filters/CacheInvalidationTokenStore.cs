/*
 * Hands out change tokens per platform, all drawn from one cancellation source keyed by the
 * platform's string form; invalidating cancels that source, firing every token already given out.
 */
using System.Collections.Concurrent;
using Selratia.CustomProperties.Domain.ValueTypes;
using Microsoft.Extensions.Primitives;

namespace Selratia.CustomProperties.Infrastructure.Filters
{
    public class CacheInvalidationTokenStore
    {
        private readonly ConcurrentDictionary<string, CancellationTokenSource> tokenSources = new();

        public IChangeToken GetChangeToken(Platform platform)
        {
            return new CancellationChangeToken(
                tokenSources.GetOrAdd(platform.ToString(), _ => new CancellationTokenSource()).Token);
        }

        public void Invalidate(Platform platform)
        {
            // Removing it first lets the next request get a fresh source; an unknown platform does
            // nothing.
            if (tokenSources.TryRemove(platform.ToString(), out var tokenSource))
            {
                tokenSource.Cancel();
                tokenSource.Dispose();
            }
        }
    }
}
