/*
 * Index lookups and chunking for sequences. FindIndex and IndexOf walk a sequence counting
 * positions and return -1 when nothing matches. SplitInChunks works out how many parts a chunk
 * size needs and deals the items into them round-robin through the private Split.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework.Collections
{
    public static class LinqExtensions
    {

        /// <summary>
        /// Finds the index of the first item matching an expression in an enumerable.
        /// </summary>
        /// <param name="items">The enumerable to search.</param>
        /// <param name="predicate">The expression to test the items against.</param>
        /// <returns>The index of the first matching item, or -1 if no items match.</returns>
        public static int FindIndex<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            var retVal = 0;
            foreach (var item in items)
            {
                // Null items are skipped without calling the predicate but still advance the
                // index, so a match after a null reports its true position.
                if (item != null)
                    if (predicate(item)) return retVal;
                retVal++;
            }
            return -1;
        }

        /// <summary>
        /// Finds the index of the first occurrence of an item in an enumerable.
        /// </summary>
        /// <param name="items">The enumerable to search.</param>
        /// <param name="item">The item to find.</param>
        /// <returns>The index of the first matching item, or -1 if the item was not found.</returns>
        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));

            var retVal = 0;
            foreach (var i in items)
            {
                // The default comparer uses IEquatable or Equals, and a null item matches the
                // first null element.
                if (EqualityComparer<T>.Default.Equals(item, i)) return retVal;
                retVal++;
            }
            return -1;
        }

        /// <summary>
        /// Splits an enumerable into the specified number of parts. Items are distributed round-robin.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="parts"></param>
        /// <returns></returns>
        static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> list, int parts)
        {
            var i = 0;
            // Deferred: nothing runs until the result is enumerated, and parts of 0 then throws
            // DivideByZeroException. Groups appear in the order of their first item, so the first
            // part holds items 0, parts, 2·parts and so on.
            var splits = from item in list
                         group item by i++ % parts into part
                         select part.AsEnumerable();
            return splits;
        }

        /// <summary>
        ///     Slices the collection into distinct chunks of at most the size of chunkSize.
        /// </summary>
        /// <param name="list">The collection to split.</param>
        /// <param name="chunkSize">Maximum size of one chunk.</param>
        /// <returns>A list of slices with a maximum size of the given chunk size.</returns>
        public static IEnumerable<IEnumerable<T>> SplitInChunks<T>(this ICollection<T> list, int chunkSize)
        {
            var count = list.Count;
            // For 7 items with chunkSize 3 this gives ceil(7/3) = 3 parts, dealt as {0,3,6}, {1,4}
            // and {2,5}. The chunks are interleaved, not contiguous, and no part exceeds
            // chunkSize. With chunkSize 0 the division is infinite or NaN and Convert.ToInt32
            // throws OverflowException; an empty list yields no chunks.
            var numberOfParts = chunkSize > count
                ? 1
                : Convert.ToInt32(Math.Ceiling(count * 1d / (chunkSize * 1d)));

            return list.Split(numberOfParts);
        }
    }
}
