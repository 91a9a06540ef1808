using System;
using System.Collections.Generic;

namespace Selratia.LRUCache;

/// <summary>
/// A view of one named index of an <see cref="LRUCache{T}"/> that removes items from the cache.
/// </summary>
public interface IIndex<in TItem>
{
    /// <summary>Removes the item from the cache (from every index), found by its key in this index.</summary>
    bool Remove(TItem item);
}

/// <summary>
/// Least-recently-used cache of items reachable through named indexes, each with a key selector and
/// a loader used when the key is not cached. Above <c>capacity</c> the least recently used items are
/// dropped once they are older than <c>minAge</c>; an item older than <c>maxAge</c> is dropped and
/// loaded again. <c>isValid</c> (optional) is asked before a lookup; false clears the whole cache.
/// </summary>
public class LRUCache<T> where T : class
{
    private abstract class Index
    {
        public abstract void Add(Entry entry);
        public abstract void Remove(Entry entry);
        public abstract Entry Find(T item);
        public abstract void Clear();
    }

    private sealed class Index<TKey> : Index
    {
        private readonly Func<T, TKey> getKey;
        private readonly Func<TKey, T> loadItem;
        private readonly Dictionary<TKey, Entry> entries = new Dictionary<TKey, Entry>();

        public Index(Func<T, TKey> getKey, Func<TKey, T> loadItem)
        {
            this.getKey = getKey;
            this.loadItem = loadItem;
        }

        public Func<TKey, T> LoadItem => loadItem;

        public bool TryGet(TKey key, out Entry entry)
        {
            if (key == null)
            {
                entry = null;
                return false;
            }
            return entries.TryGetValue(key, out entry);
        }

        public override void Add(Entry entry)
        {
            TKey key = getKey(entry.Value);
            if (key != null)
                entries[key] = entry;
        }

        public override void Remove(Entry entry)
        {
            TKey key = getKey(entry.Value);
            if (key != null && entries.TryGetValue(key, out Entry found) && found == entry)
                entries.Remove(key);
        }

        public override Entry Find(T item)
        {
            TKey key = getKey(item);
            return key != null && entries.TryGetValue(key, out Entry found) ? found : null;
        }

        public override void Clear()
        {
            entries.Clear();
        }
    }

    private sealed class Entry
    {
        public T Value;
        public DateTime Created;
        public DateTime LastUsed;
        public LinkedListNode<Entry> Node;
    }

    private sealed class IndexView<TItem> : IIndex<TItem>
    {
        private readonly LRUCache<T> cache;
        private readonly Index index;

        public IndexView(LRUCache<T> cache, Index index)
        {
            this.cache = cache;
            this.index = index;
        }

        public bool Remove(TItem item)
        {
            if (!(item is T value))
                return false;
            lock (cache.syncRoot)
            {
                Entry entry = index.Find(value);
                if (entry == null)
                    return false;
                cache.RemoveEntry(entry);
                return true;
            }
        }
    }

    private readonly object syncRoot = new object();
    private readonly int capacity;
    private readonly TimeSpan minAge;
    private readonly TimeSpan maxAge;
    private readonly Func<bool> isValid;
    private readonly Dictionary<string, Index> indexes = new Dictionary<string, Index>();
    // Most recently used first.
    private readonly LinkedList<Entry> usage = new LinkedList<Entry>();

    public LRUCache(int capacity, TimeSpan minAge, TimeSpan maxAge, Func<bool> isValid)
    {
        this.capacity = capacity;
        this.minAge = minAge;
        this.maxAge = maxAge;
        this.isValid = isValid;
    }

    /// <summary>Adds a named index: <paramref name="getKey"/> gives an item's key, <paramref name="loadItem"/> loads an item missing from the cache (null when there is none).</summary>
    public void AddIndex<TKey>(string indexName, Func<T, TKey> getKey, Func<TKey, T> loadItem)
    {
        lock (syncRoot)
        {
            var index = new Index<TKey>(getKey, loadItem);
            foreach (Entry entry in usage)
                index.Add(entry);
            indexes[indexName] = index;
        }
    }

    /// <summary>The named index, or null when there is none.</summary>
    public IIndex<TItem> GetIndex<TItem>(string indexName)
    {
        lock (syncRoot)
        {
            return indexes.TryGetValue(indexName, out Index index) ? new IndexView<TItem>(this, index) : null;
        }
    }

    /// <summary>The item with the key in the named index, loaded and cached when missing or too old.</summary>
    public T GetValue<TKey>(string indexName, TKey key)
    {
        Index<TKey> index;
        lock (syncRoot)
        {
            if (isValid != null && !isValid())
                ClearEntries();
            if (!indexes.TryGetValue(indexName, out Index found) || (index = found as Index<TKey>) == null)
                throw new ArgumentException("No index '" + indexName + "' with key type " + typeof(TKey).Name, nameof(indexName));
            DateTime now = DateTime.Now;
            if (index.TryGet(key, out Entry entry))
            {
                if (now - entry.Created <= maxAge)
                {
                    entry.LastUsed = now;
                    usage.Remove(entry.Node);
                    usage.AddFirst(entry.Node);
                    return entry.Value;
                }
                RemoveEntry(entry);
            }
        }

        // Loaded outside the lock: loaders go to persistence.
        T value = key == null ? null : index.LoadItem(key);
        if (value == null)
            return null;

        lock (syncRoot)
        {
            Entry existing = index.Find(value);
            if (existing != null)
                RemoveEntry(existing);
            foreach (Index other in indexes.Values)
            {
                Entry stale = other.Find(value);
                if (stale != null)
                    RemoveEntry(stale);
            }
            DateTime now = DateTime.Now;
            var entry = new Entry { Value = value, Created = now, LastUsed = now };
            entry.Node = usage.AddFirst(entry);
            foreach (Index other in indexes.Values)
                other.Add(entry);
            Purge(now);
            return value;
        }
    }

    /// <summary>Puts the item into the cache under its key in every index, replacing the entries it had.</summary>
    public void AddItem(T item)
    {
        lock (syncRoot)
        {
            foreach (Index index in indexes.Values)
            {
                Entry stale = index.Find(item);
                if (stale != null)
                    RemoveEntry(stale);
            }
            DateTime now = DateTime.Now;
            var entry = new Entry { Value = item, Created = now, LastUsed = now };
            entry.Node = usage.AddFirst(entry);
            foreach (Index index in indexes.Values)
                index.Add(entry);
            Purge(now);
        }
    }

    /// <summary>Empties the cache; the indexes stay.</summary>
    public void Clear()
    {
        lock (syncRoot)
        {
            ClearEntries();
        }
    }

    private void ClearEntries()
    {
        usage.Clear();
        foreach (Index index in indexes.Values)
            index.Clear();
    }

    private void RemoveEntry(Entry entry)
    {
        if (entry.Node.List != null)
            usage.Remove(entry.Node);
        foreach (Index index in indexes.Values)
            index.Remove(entry);
    }

    // Drops the least recently used items above capacity, but none used within minAge.
    private void Purge(DateTime now)
    {
        while (usage.Count > capacity)
        {
            Entry oldest = usage.Last.Value;
            if (now - oldest.LastUsed < minAge)
                break;
            RemoveEntry(oldest);
        }
    }
}
