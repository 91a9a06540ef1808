/*
 * Dictionary that holds its values through WeakReference, so a value can be garbage-collected
 * while its key stays until removed. Count, Keys and ContainsKey include entries whose value is
 * gone, while TryGetValue and the indexer report those entries as missing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework.Collections
{
    public class WeakDictionary<Tk, Tv> : IDictionary<Tk, Tv>
    {
        private readonly Dictionary<Tk, System.WeakReference> dict = new Dictionary<Tk, System.WeakReference>();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Entries with a collected value are not skipped. The key is yielded with the target cast
        /// as read, which is null for a reference type.
        /// </summary>
        public IEnumerator<KeyValuePair<Tk, Tv>> GetEnumerator()
        {
            return
                dict
                    .Select(entry => new { entry, value = entry.Value.Target })
                    .Select(a => new KeyValuePair<Tk, Tv>(a.entry.Key, (Tv)a.value))
                    .GetEnumerator();
        }

        public void Add(KeyValuePair<Tk, Tv> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            dict.Clear();
        }

        public bool Contains(KeyValuePair<Tk, Tv> item)
        {
            throw new System.NotSupportedException();
        }

        public void CopyTo(KeyValuePair<Tk, Tv>[] array, int arrayIndex)
        {
            throw new System.NotSupportedException();
        }

        public bool Remove(KeyValuePair<Tk, Tv> item)
        {
            throw new System.NotSupportedException();
        }

        public int Count => dict.Count;

        public bool IsReadOnly => false;

        public bool ContainsKey(Tk key)
        {
            return dict.ContainsKey(key);
        }

        public void Add(Tk key, Tv value)
        {
            System.WeakReference item;
            if (dict.TryGetValue(key, out item))
            {
                // An entry whose target was collected counts as free, so Add reuses its
                // WeakReference instead of throwing. Only a live value under the same key raises
                // ArgumentException.
                if (item.Target != null && item.IsAlive)
                    throw new System.ArgumentException(key + " already exists");
                item.Target = value;
            }
            else
            {
                dict.Add(key, new System.WeakReference(value));
            }
        }

        public bool Remove(Tk key)
        {
            return dict.Remove(key);
        }

        public bool TryGetValue(Tk key, out Tv value)
        {
            value = default(Tv);
            System.WeakReference item;

            if (!dict.TryGetValue(key, out item))
                return false;

            if (!item.IsAlive)
                return false;

            value = (Tv)item.Target;
            return true;
        }

        public Tv this[Tk key]
        {
            // Never throws for a missing key: absent or collected entries return default(Tv).
            get
            {
                Tv value;
                TryGetValue(key, out value);
                return value;
            }
            set
            {
                // Removing first lets the setter overwrite even a live value, which Add alone
                // would reject.
                Remove(key);
                Add(key, value);
            }
        }

        public ICollection<Tk> Keys => dict.Keys;

        /// <summary>
        /// Built from the enumerator, so it is a snapshot list that includes the null values of
        /// collected entries.
        /// </summary>
        public ICollection<Tv> Values => this.Select(entry => entry.Value).ToList();
    }
}
