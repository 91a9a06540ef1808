/*
 * Records the strings one client has already seen, keyed by WebResultCache's
 * whitespace-insensitive hash, so that a repeat can be replaced by a short reference. Compress
 * returns the full string on first sight and "#-" plus the hash afterwards. Decompress turns such
 * a reference back into the stored text. Entries and the cache itself carry last-used times.
 * Garbage collection is triggered from Compress once the interval has passed, or from
 * WebResultCache. It drops idle entries and then trims the oldest entries until the count fits the
 * limit. Every access to the entry dictionary happens under a lock on that dictionary. Client-side
 * instances allow more idle time and more entries.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class PerClientCache
    {
        /// <summary>
        /// One remembered string. Its text is null when the entry was added without its full
        /// string.
        /// </summary>
        private class CacheEntry : IDisposable
        {
            private readonly int hashCode;
            private string text;
            private DateTime lastUsedDateTime;

            public CacheEntry(int hashCode, string text)
            {
                this.hashCode = hashCode;
                this.text = text;
                UpdateLastUsedDateTime();
            }

            public string Text { get { return text; } }
            public int HashCode { get { return hashCode; } }
            public DateTime LastUsedDateTime { get { return lastUsedDateTime; } }

            public void UpdateLastUsedDateTime()
            {
                lastUsedDateTime = DateTime.UtcNow;
            }

            public bool IsExpired(bool isClientSide)
            {
                int maxIdleSecs = WebResultCache.MaxClientIdleSecs;

                if (isClientSide)
                {
                    // Example: with the default 14400 seconds, a client-side entry may idle for
                    // 14400 + 2880 + 1 = 17281 seconds.
                    maxIdleSecs += maxIdleSecs / 5 + 1;
                }

                // Expiry requires strictly more than the limit. SecondsSince truncates to whole
                // seconds.
                return WebResultCache.SecondsSince(lastUsedDateTime) > maxIdleSecs;
            }

            public void Dispose()
            {
                // Only drops the text reference. The hash and timestamp stay readable.
                text = null;
            }
        }

        /// <summary>
        /// Sorts ascending by last use, so the oldest entries come first. Null entries sort before
        /// all others.
        /// </summary>
        private class LastUsedDateTimeComparer : IComparer<CacheEntry>
        {
            public int Compare(CacheEntry x, CacheEntry y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                else
                {
                    return x.LastUsedDateTime.CompareTo(y.LastUsedDateTime);
                }
            }
        }

        private readonly bool isClientSide;
        private readonly IDictionary<int, CacheEntry> cache;
        /// <summary>
        /// Last activity of the whole client cache, checked by IsExpired from WebResultCache. It is
        /// separate from the per-entry times.
        /// </summary>
        private DateTime lastUsedDateTime;
        private DateTime lastGarbageCollection;

        public PerClientCache(bool isClientSide)
        {
            this.isClientSide = isClientSide;
            cache = new Dictionary<int, CacheEntry>();
            lastGarbageCollection = DateTime.UtcNow;
            UpdateLastUsedDateTime();
        }

        public void UpdateLastUsedDateTime()
        {
            lastUsedDateTime = DateTime.UtcNow;
        }

        public bool IsExpired
        {
            get
            {
                // The client-level check uses the unscaled limit regardless of isClientSide.
                return WebResultCache.SecondsSince(lastUsedDateTime) > WebResultCache.MaxClientIdleSecs;
            }
        }

        public string Compress(string fullString, bool addFullString)
        {
            // Strings that differ only in whitespace hash equal and share one entry.
            int hashCode = WebResultCache.NoWhiteSpaceHashCode(fullString);

            lock (cache)
            {
                CacheEntry cacheEntry;

                if (cache.TryGetValue(hashCode, out cacheEntry))
                {
                    cacheEntry.UpdateLastUsedDateTime();
                    // Example: hash 1234 gives "#-1234". A negative hash such as -57 gives
                    // "#--57", which int.Parse in Decompress reads back as -57.
                    return WebResultCache.REFERENCE_IDENTIFIER + hashCode;
                }

                if (addFullString)
                {
                    cache[hashCode] = new CacheEntry(hashCode, fullString);
                }
                else
                {
                    // Only the hash is recorded. Decompressing a reference to this entry yields
                    // null.
                    cache[hashCode] = new CacheEntry(hashCode, null);
                }

                // Runs only on a miss, while the lock is held. Monitor locks are reentrant, so
                // GarbageCollect can lock the cache again.
                GarbageCollectIfNecessary();
            }

            // On a miss the caller gets the unchanged string. Later calls with the same hash
            // return the reference instead.
            return fullString;
        }

        public void GarbageCollectIfNecessary()
        {
            if (WebResultCache.SecondsSince(lastGarbageCollection) > WebResultCache.GarbageCollectionIntervalSecs)
            {
                GarbageCollect();
            }
        }

        internal void GarbageCollect()
        {
            // Keys are gathered first because removing from a Dictionary while enumerating it
            // throws.
            ISet<int> entriesToRemove = new HashSet<int>();
            lock (cache)
            {
                foreach (var entryPair in cache)
                {
                    if (entryPair.Value.IsExpired(isClientSide))
                    {
                        entriesToRemove.Add(entryPair.Key);
                    }
                }

                foreach (int entryToRemove in entriesToRemove)
                {
                    cache[entryToRemove].Dispose();
                    cache.Remove(entryToRemove);
                }

                int maxEntries = WebResultCache.MAX_CACHE_ENTRIES_PER_CLIENT;
                if (isClientSide)
                {
                    // Example: 200 becomes 200 + 20 + 1 = 221 entries for client-side caches.
                    maxEntries += maxEntries / 10 + 1;
                }

                if (cache.Count > maxEntries)
                {
                    List<CacheEntry> allEntries = new List<CacheEntry>(cache.Values);
                    allEntries.Sort(new LastUsedDateTimeComparer());

                    // Removes the first Count - maxEntries entries of the sorted copy, which are
                    // the least recently used. Example: 230 entries with a limit of 200 removes
                    // the 30 oldest.
                    for (int entryCounter = 0; entryCounter < allEntries.Count - maxEntries; ++entryCounter)
                    {
                        int hashToRemove = allEntries[entryCounter].HashCode;
                        cache[hashToRemove].Dispose();
                        cache.Remove(hashToRemove);
                    }
                }
            }

            // Set after the lock is released, so the interval restarts even when nothing was
            // removed.
            lastGarbageCollection = DateTime.UtcNow;
        }

        public string Decompress(string text)
        {
            if (WebResultCache.IsReference(text))
            {
                // Everything after "#-" must parse as an int, otherwise a FormatException is
                // thrown.
                int hashCode = int.Parse(text.Substring(WebResultCache.REFERENCE_IDENTIFIER.Length));

                lock (cache)
                {
                    if (!cache.ContainsKey(hashCode))
                    {
                        // Raised when the entry never existed or was already removed by garbage
                        // collection or Clear.
                        throw new CacheEntryNotFoundException();
                    }

                    var entry = cache[hashCode];
                    entry.UpdateLastUsedDateTime();

                    text = entry.Text;
                }
            }

            return text;
        }

        public void Clear()
        {
            lock (cache)
            {
                foreach (var entry in cache.Values)
                {
                    entry.Dispose();
                }

                cache.Clear();
            }
        }
    }

    public class CacheEntryNotFoundException : Exception
    {
        public CacheEntryNotFoundException()
        {
        }
    }
}
