/*
 * ObservableCollection whose mutating methods run directly when called on the captured UI thread
 * or when no scheduler exists. Otherwise they queue the work on that thread's task scheduler and
 * block until it finishes. The range methods fill Items without per-item events and then raise one
 * Reset, so a bound view refreshes once. Equals compares contents in order under a lock that no
 * other member takes.
 */
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Framework.Collections
{
    public class ObservableCollectionSafe<T> : ObservableCollection<T>, IObservableList<T>
    {
        /// <summary>
        /// Field initializers run before either constructor body, so both fields start from
        /// SelratiaThreading, and only the parameterless constructor then overwrites them.
        /// </summary>
        private readonly Thread assumedUiThread = SelratiaThreading.AssumedUiThread;
        private readonly TaskScheduler taskScheduler = SelratiaThreading.MaybeAvailableTaskScheduler;

        private readonly ReaderWriterLock sync = new ReaderWriterLock();

        public ObservableCollectionSafe()
        {
            try
            {
                // Without a synchronization context, as on a thread-pool thread, the scheduler
                // stays null and every method runs on the caller's thread. Any exception while
                // capturing also leaves it null.
                taskScheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : null;
            }
            catch (Exception)
            {
                taskScheduler = null;
            }
            // Whichever thread constructs the instance is treated as the UI thread.
            assumedUiThread = Thread.CurrentThread;
        }

        /// <summary>
        /// Skips the capture above and keeps the scheduler and thread from SelratiaThreading as
        /// they were when the fields were initialised. Both are null until InitForWinFormApp has
        /// run.
        /// </summary>
        public ObservableCollectionSafe(IEnumerable<T> collection) : base(collection) { }

        /// <summary>
        /// Hides Collection&lt;T&gt;.Add. When called from another thread it waits on the scheduled
        /// task, so an exception from a CollectionChanged handler comes back wrapped in an
        /// AggregateException.
        /// </summary>
        public void Add(T item)
        {
            if (assumedUiThread == Thread.CurrentThread || taskScheduler == null)
            {
                base.Add(item);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    base.Add(item);
                }, CancellationToken.None, TaskCreationOptions.None, taskScheduler).Wait();
            }
        }

        public void AddRange(IEnumerable<T> collection)
        {
            if (assumedUiThread == Thread.CurrentThread || taskScheduler == null)
            {
                DoAddRange(collection);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    DoAddRange(collection);
                }, CancellationToken.None, TaskCreationOptions.None, taskScheduler).Wait();
            }
        }

        /// <summary>
        /// Not supported for this collection and throws on every call.
        /// </summary>
        public void SuppressNotification(long noOfNotificationEvents)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A null other throws, and a different count returns false at once. Otherwise items are
        /// compared pairwise with object.Equals, so [1, 2] and [2, 1] are unequal.
        /// </summary>
        public bool Equals(IObservableList<T> other)
        {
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
                if (!object.Equals(this[index], other[index]))
                {
                    sync.ReleaseWriterLock();
                    return false;
                }
            }
            sync.ReleaseWriterLock();
            return true;
        }

        /// <summary>
        /// Adds on the calling thread without marshalling, so the Add event is raised on that
        /// thread.
        /// </summary>
        public void AddUnsafe(T item)
        {
            base.Add(item);
        }

        /// <summary>
        /// Writing to Items skips the per-item events of base.Add. A null collection returns
        /// without any event, while an empty one still raises Reset.
        /// </summary>
        private void DoAddRange(IEnumerable<T> collection)
        {
            if (collection == null)
            {
                return;
            }
            foreach (var item in collection)
            {
                Items.Add(item);
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            if (assumedUiThread == Thread.CurrentThread || taskScheduler == null)
            {
                DoRemoveRange(collection);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    DoRemoveRange(collection);
                }, CancellationToken.None, TaskCreationOptions.None, taskScheduler).Wait();
            }
        }

        /// <summary>
        /// Each item removes only its first match and items not present are skipped. Reset is
        /// raised even when nothing was removed.
        /// </summary>
        private void DoRemoveRange(IEnumerable<T> collection)
        {
            if (collection == null)
            {
                return;
            }
            foreach (var item in collection)
            {
                Items.Remove(item);
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Replace(T item)
        {
            if (assumedUiThread == Thread.CurrentThread || taskScheduler == null)
            {
                DoReplace(item);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    DoReplace(item);
                }, CancellationToken.None, TaskCreationOptions.None, taskScheduler).Wait();
            }
        }

        /// <summary>
        /// Replace(x) on [a, b, c] leaves just [x].
        /// </summary>
        private void DoReplace(T item)
        {
            ReplaceRange(new[] { item });
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            if (assumedUiThread == Thread.CurrentThread || taskScheduler == null)
            {
                DoReplaceRange(collection);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    DoReplaceRange(collection);
                }, CancellationToken.None, TaskCreationOptions.None, taskScheduler).Wait();
            }
        }

        /// <summary>
        /// A null collection still empties the list and raises Reset.
        /// </summary>
        private void DoReplaceRange(IEnumerable<T> collection)
        {
            Items.Clear();
            if (collection != null)
            {
                foreach (var item in collection)
                {
                    Items.Add(item);
                }
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
