/*
 * Keeps refresh-token sessions in memory in a thread-safe dictionary keyed by string, with add,
 * remove and a snapshot of every entry.
 */
using System.Collections.Concurrent;
using Selratia.Domain.Tuples;

namespace Selratia.Services.Auth;

public class RefreshTokenRepository
{
    private readonly ConcurrentDictionary<string, ColibriSession> dictionary = [];

    public bool TryRemove(string key, out ColibriSession selratiaSession)
    {
        return this.dictionary.TryRemove(key, out selratiaSession);
    }

    public bool TryAdd(string key, ColibriSession selratiaSession)
    {
        return this.dictionary.TryAdd(key, selratiaSession);
    }

    public IReadOnlyCollection<(string, ColibriSession)> GetAll()
    {
        // ToArray copies the pairs, so callers can remove entries while they loop over the result.
        return this.dictionary.Select(i => (i.Key, i.Value)).ToArray();
    }
}
