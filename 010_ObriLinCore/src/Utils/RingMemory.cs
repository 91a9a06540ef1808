/*
 * Fixed-size circular history that overwrites its oldest entry once full. A dictionary counts how
 * often each value currently appears in the ring, so Contains and Count answer without scanning.
 * Add, Contains, Count and enumeration lock on the ring array. GetRecent walks back from the
 * newest entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObriLin.Core.Utils
{
    public class RingMemory<T> : IEnumerable<T>
    {
        private readonly int ringSize;
        private readonly T[] ring;
        private int currentRingIndex;
        /// <summary>
        /// Maps each value to the number of slots holding it right now; entries drop out when their
        /// count reaches zero.
        /// </summary>
        private readonly Dictionary<T, int> ringDict;

        // An realization out of laziness, not the best one or most memory efficient
        private int totalAddCount;

        public RingMemory(int ringSize)
        {
            this.ringSize = ringSize;
            ring = new T[ringSize];
            currentRingIndex = 0;
            ringDict = new Dictionary<T, int>();
        }

        public void Add(T item)
        {
            lock (ring) {
                // Wraps the write position to 0 when it has reached the end of the array.
                EnsureCurrentIndexInRange(ref currentRingIndex);

                var replacedItem = ring[currentRingIndex];

                // If we just replaced the same value for opoosite value we decrease the count
                if (currentRingIndex < totalAddCount && ringDict.ContainsKey(replacedItem)) {
                    ringDict[replacedItem]--;
                    if (ringDict[replacedItem] <= 0) {
                        ringDict.Remove(replacedItem);
                    }
                }

                ring[currentRingIndex] = item;
                currentRingIndex++;

                if (ringDict.ContainsKey(item)) {
                    ringDict[item]++;
                }
                else {
                    ringDict.Add(item, 1);
                }

                if (totalAddCount < int.MaxValue) {
                    // Capped so the counter cannot overflow.
                    totalAddCount++;
                }
            }
        }

        public int Size => ringSize;
        public int NumAdded => totalAddCount;

        private void EnsureCurrentIndexInRange(ref int index)
        {
            if (index >= ringSize) index = 0;
            if (index < 0) index = ringSize - 1;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Starts at the newest entry and yields all ringSize slots backwards; unused slots
            // appear as default(T).
            int currentIterator = currentRingIndex - 1;
            EnsureCurrentIndexInRange(ref currentIterator);

            lock (ring) {
                for (int i = 0; i < ringSize; i++) {
                    EnsureCurrentIndexInRange(ref currentIterator);
                    yield return ring[currentIterator];
                    currentIterator--;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Contains(T item)
        {
            lock (ring) {
                return ringDict.ContainsKey(item);
            }
        }

        public int Count(T item)
        {
            lock (ring) {
                if (ringDict.ContainsKey(item)) {
                    return ringDict[item];
                }

                return 0;
            }
        }

        public T GetRecent(int steps)
        {
            if (steps >= ringSize) {
                throw new IndexOutOfRangeException();
            }

            // The newest entry sits just before the write index; each step moves one slot back and
            // wraps, so steps 0 returns the last added item.
            int currentIterator = currentRingIndex - 1;
            for (int i = 0; i < steps; i++) {
                currentIterator--;
                EnsureCurrentIndexInRange(ref currentIterator);
            }

            return ring[currentIterator];
        }
    }
}
