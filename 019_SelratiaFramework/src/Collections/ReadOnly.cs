/*
 * Wrappers that forward reads to a wrapped collection, list or dictionary and throw
 * ReadOnlyException from every mutator. They hold a reference rather than a copy, so later changes
 * to the wrapped object show through. The ToReadOnly extensions pick the wrapper by static type:
 * for a List<T> variable both the ICollection<T> and IList<T> overloads apply, and the IList<T>
 * one is chosen as more specific. A Dictionary<TKey, TValue> likewise gets the dictionary wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selratia.Framework.Collections
{
    /// <summary>
    /// Derives from InvalidOperationException, so handlers for that type also catch it.
    /// </summary>
    public class ReadOnlyException : InvalidOperationException
    {
        public ReadOnlyException(string message) : base(message) { }

        public ReadOnlyException() : base("Cannot modify the contents of a readonly collection.") { }
    }

    public static class ReadOnlyExtensions
    {
        public static ICollection<T> ToReadOnly<T>(this ICollection<T> collection)
        {
            return new ReadOnlyCollection<T>(collection);
        }

        public static IList<T> ToReadOnly<T>(this IList<T> list)
        {
            return new ReadOnlyList<T>(list);
        }

        public static IDictionary<TKey, TValue> ToReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return new ReadOnlyDictionary<TKey, TValue>(dictionary);
        }
    }

    public class ReadOnlyCollection<T> : ICollection<T>
    {
        private readonly ICollection<T> collection;

        /// <summary>
        /// The reference is stored without a null check, so a null argument fails only on first
        /// use.
        /// </summary>
        public ReadOnlyCollection(ICollection<T> collection)
        {
            this.collection = collection;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        public void Add(T item)
        {
            throw new ReadOnlyException();
        }

        public void Clear()
        {
            throw new ReadOnlyException();
        }

        public bool Contains(T item)
        {
            return collection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            collection.CopyTo(array, arrayIndex);
        }

        public int Count => collection.Count;

        /// <summary>
        /// Always true, since every mutator here throws.
        /// </summary>
        public bool IsReadOnly => true;

        public bool Remove(T item)
        {
            throw new ReadOnlyException();
        }
    }

    public class ReadOnlyList<T> : ReadOnlyCollection<T>, IList<T>
    {
        private readonly IList<T> list;

        public ReadOnlyList(IList<T> list) : base(list)
        {
            this.list = list;
        }

        /// <summary>
        /// Hides the inherited generic enumerator. A foreach over a variable typed
        /// ReadOnlyList&lt;T&gt; binds to this method and yields elements as object, while through
        /// IEnumerable&lt;T&gt; the inherited generic enumerator is used.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            throw new ReadOnlyException();
        }

        public void RemoveAt(int index)
        {
            throw new ReadOnlyException();
        }

        public T this[int index]
        {
            get { return list[index]; }
            set { throw new ReadOnlyException(); }
        }
    }

    /// <summary>
    /// Add, Remove and Clear taking a KeyValuePair come from the base class and throw as well.
    /// Contains, CopyTo and Count forward to the dictionary.
    /// </summary>
    public class ReadOnlyDictionary<TKey, TValue> : ReadOnlyCollection<KeyValuePair<TKey, TValue>>, IDictionary<TKey, TValue>
    {
        private readonly IDictionary<TKey, TValue> dictionary;

        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
            this.dictionary = dictionary;
        }

        public void Add(TKey key, TValue value)
        {
            throw new ReadOnlyException();
        }

        public bool ContainsKey(TKey key)
        {
            return dictionary.ContainsKey(key);
        }

        public ICollection<TKey> Keys
        {
            // Each read wraps the current key collection in a new read-only view, so keys cannot
            // be changed through it.
            get { return new ReadOnlyCollection<TKey>(dictionary.Keys); }
        }

        public bool Remove(TKey key)
        {
            throw new ReadOnlyException();
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return dictionary.TryGetValue(key, out value);
        }

        public ICollection<TValue> Values
        {
            get { return new ReadOnlyCollection<TValue>(dictionary.Values); }
        }

        public TValue this[TKey key]
        {
            get { return dictionary[key]; }
            set { throw new ReadOnlyException(); }
        }
    }
}
