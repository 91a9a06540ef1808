/*
 * IList<T> that keeps its items in a private List<T> guarded by a ReaderWriterLock and raises
 * CollectionChanged after each change. The dispatcher is captured at construction, while the UI
 * thread is read from SelratiaThreading on every call. Before InitForWinFormApp the UI thread is
 * null, so every mutation goes through SelratiaNotDispatcher.BeginInvoke onto the thread pool, and
 * a read right afterwards may not see it yet. SuppressNotification lets a caller skip a set number
 * of upcoming events.
 */
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Xml.Serialization;

namespace Selratia.Framework.Collections
{
    /// <summary>
    /// List whose mutations run directly on SelratiaThreading.AssumedUiThread and are otherwise
    /// handed to the dispatcher without waiting. Reads take the reader lock on the calling thread.
    /// </summary>
    public class ObservableList<T> : IObservableList<T>
    {
        private readonly List<T> backingList = [];

        /// <summary>
        /// Read once per instance, so a list built before InitForWinFormApp keeps the thread-pool
        /// dispatcher afterwards.
        /// </summary>
        private readonly IDispatcher dispatcher = SelratiaThreading.CorrectDispatcher;

        private readonly ReaderWriterLock sync = new ReaderWriterLock();
        /// <summary>
        /// Number of upcoming events still to drop. SuppressNotification overwrites it rather than
        /// adding to it.
        /// </summary>
        private long nrEventsToSuppress = 0;

        public ObservableList()
        {
        }

        [field: NonSerialized]
        [field: XmlIgnore]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private bool IsCollectionNotificationDisabled { get; }

        public void SuppressNotification(long noOfNotificationEvents)
        {
            nrEventsToSuppress = noOfNotificationEvents;
        }

        public void Add(T item)
        {
            if (Thread.CurrentThread == SelratiaThreading.AssumedUiThread)
            {
                DoAdd(item);
            }
            else
            {
                // The returned task is not awaited, so Add returns before the item is in the list
                // and any exception stays in the task.
                var task = dispatcher.BeginInvoke(() =>
                {
                    DoAdd(item);
                });
            }
        }

        public void AddRange(IEnumerable<T> collection)
        {
            if (Thread.CurrentThread == SelratiaThreading.AssumedUiThread)
            {
                DoAddRange(collection);
            }
            else
            {
                var task = dispatcher.BeginInvoke(() =>
                {
                    DoAddRange(collection);
                });
            }
        }

        public void Clear()
        {
            if (Thread.CurrentThread == SelratiaThreading.AssumedUiThread)
            {
                DoClear();
            }
            else
            {
                var task = dispatcher.BeginInvoke(DoClear);
            }
        }

        public bool Contains(T item)
        {
            // A timeout of -1 waits without limit, here and in every other lock call of this
            // class.
            sync.AcquireReaderLock(-1);
            var result = backingList.Contains(item);
            sync.ReleaseReaderLock();
            return result;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Takes the writer lock, so readers are also kept out while copying.
            sync.AcquireWriterLock(-1);
            backingList.CopyTo(array, arrayIndex);
            sync.ReleaseWriterLock();
        }

        public int Count
        {
            get
            {
                sync.AcquireReaderLock(-1);
                var result = backingList.Count;
                sync.ReleaseReaderLock();
                return result;
            }
        }

        public bool IsReadOnly => ((ICollection<T>)backingList).IsReadOnly;

        public bool Remove(T item)
        {
            if (Thread.CurrentThread == SelratiaThreading.AssumedUiThread)
            {
                return DoRemove(item);
            }
            // The removal is queued and true is returned at once, even when the item is not in the
            // list.
            var task = dispatcher.BeginInvoke(() =>
            {
                DoRemove(item);
            });
            return true;
        }

        /// <summary>
        /// Enumerates a copy of the backing list taken under the reader lock, so a concurrent
        /// change does not affect the enumeration.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            sync.AcquireReaderLock(-1);
            try
            {
                return new List<T>(backingList).GetEnumerator();
            }
            finally
            {
                sync.ReleaseReaderLock();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(T item)
        {
            sync.AcquireReaderLock(-1);
            var result = backingList.IndexOf(item);
            sync.ReleaseReaderLock();
            return result;
        }

        public void Insert(int index, T item)
        {
            if (Thread.CurrentThread == SelratiaThreading.AssumedUiThread)
            {
                DoInsert(index, item);
            }
            else
            {
                var task = dispatcher.BeginInvoke(() =>
                {
                    DoInsert(index, item);
                });
            }
        }

        public void RemoveAt(int index)
        {
            if (Thread.CurrentThread == SelratiaThreading.AssumedUiThread)
            {
                DoRemoveAt(index);
            }
            else
            {
                var task = dispatcher.BeginInvoke(() =>
                {
                    DoRemoveAt(index);
                });
            }
        }

        public T this[int index]
        {
            get
            {
                sync.AcquireReaderLock(-1);
                try
                {
                    return backingList[index];
                }
                finally
                {
                    sync.ReleaseReaderLock();
                }
            }
            set
            {
                // Runs on the calling thread under the writer lock, without the dispatcher and
                // without raising CollectionChanged. An index at or past Count is ignored
                // silently, so setting [5] on a three-item list does nothing, while a negative
                // index makes List<T> throw.
                sync.AcquireWriterLock(-1);
                try
                {
                    if (backingList.Count == 0 || backingList.Count <= index)
                    {
                        return;
                    }
                    backingList[index] = value;
                }
                finally
                {
                    sync.ReleaseWriterLock();
                }
            }
        }

        public bool Equals(IObservableList<T> other)
        {
            // Holds this list's writer lock for the whole comparison. The Count and backingList
            // reads still work, because ReaderWriterLock lets the writer thread take the reader
            // lock too. other is read through its own locks.
            sync.AcquireWriterLock(-1);
            if (other == null)
            {
                sync.ReleaseWriterLock();
                throw new Exception("Other is null!");
            }
            if (other.Count != Count)
            {
                sync.ReleaseWriterLock();
                return false;
            }
            for (var index = 0; index < Count; index++)
            {
                if (!EqualityComparer<T>.Default.Equals(backingList[index], other[index]))
                {
                    sync.ReleaseWriterLock();
                    return false;
                }
            }
            sync.ReleaseWriterLock();
            return true;
        }

        /// <summary>
        /// Runs while the caller holds the writer lock, so handlers on this thread can read the
        /// list while other threads wait. Handlers always receive a Reset event, and the args built
        /// by callers are not passed on.
        /// </summary>
        private void TryCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            if (IsCollectionNotificationDisabled)
            {
                return;
            }

            if (CollectionChanged == null)
            {
                return;
            }

            // Only events that would reach a handler are counted, so with no subscriber the
            // counter stays unchanged. Example: after SuppressNotification(2), three Adds with a
            // handler attached raise one Reset, on the third Add.
            if (nrEventsToSuppress > 0)
            {
                nrEventsToSuppress--;
                return;
            }
            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void DoAdd(T item)
        {
            sync.AcquireWriterLock(-1);
            try
            {
                backingList.Add(item);
                TryCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }
            finally
            {
                sync.ReleaseWriterLock();
            }
        }

        private void DoAddRange(IEnumerable<T> collectionToAdd)
        {
            sync.AcquireWriterLock(-1);
            try
            {
                // A null collectionToAdd makes List<T>.AddRange throw ArgumentNullException, and
                // the finally still releases the lock.
                backingList.AddRange(collectionToAdd);
                if (collectionToAdd is IList list)
                {
                    TryCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list));
                }
                else
                {
                    TryCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, collectionToAdd));
                }
            }
            finally
            {
                sync.ReleaseWriterLock();
            }
        }

        private void DoClear()
        {
            sync.AcquireWriterLock(-1);
            try
            {
                backingList.Clear();
                TryCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            finally
            {
                sync.ReleaseWriterLock();
            }
        }

        private bool DoRemove(T item)
        {
            sync.AcquireWriterLock(-1);
            try
            {
                // An absent item returns false without raising an event.
                if (backingList.IndexOf(item) == -1)
                {
                    return false;
                }
                var result = backingList.Remove(item);
                if (result)
                {
                    TryCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                return result;
            }
            finally
            {
                sync.ReleaseWriterLock();
            }
        }

        private void DoInsert(int index, T item)
        {
            sync.AcquireWriterLock(-1);
            try
            {
                // An index outside 0..Count makes List<T>.Insert throw; the lock is still released.
                backingList.Insert(index, item);
                TryCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
            finally
            {
                sync.ReleaseWriterLock();
            }
        }

        private void DoRemoveAt(int index)
        {
            sync.AcquireWriterLock(-1);
            try
            {
                // An index at or past Count returns without change or event. A negative index
                // passes this check and makes RemoveAt throw.
                if (backingList.Count == 0 || backingList.Count <= index)
                {
                    return;
                }
                backingList.RemoveAt(index);
                TryCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            finally
            {
                sync.ReleaseWriterLock();
            }
        }
    }
}
