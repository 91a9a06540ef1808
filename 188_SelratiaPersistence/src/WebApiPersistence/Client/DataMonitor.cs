/*
 * Tracks outstanding remote save calls and lets a caller wait for them. MonitorSave stores each
 * response task under a new sequential GUID and attaches a continuation that, once the task has
 * finished, moves the entry out of tasks (into failedTasks if it faulted or was cancelled) and
 * recomputes Status and NoOfRunningTasks. WaitForPendingSaveTasksAsync copies the current keys
 * into a snapshot and polls until successful completions have emptied it, the wait time has
 * passed, or cancellation is requested. The snapshot is shared between the wait loop and
 * continuation threads, so both touch it under snapshotLock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.SequentialGuids;
using Time = Selratia.Framework.Time;

namespace Selratia.Persistence.WebApiPersistence.Client
{
    public sealed class DataMonitor : Selratia.Domain.Interfaces.Persistence.IDataMonitor
    {
        /// <summary>
        /// Saves still in flight, keyed by the GUID also stored in their token; an entry leaves
        /// once its continuation has run.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Task<HttpResponseMessage>> tasks = new ConcurrentDictionary<Guid, Task<HttpResponseMessage>>();
        /// <summary>
        /// Saves that faulted or were cancelled; nothing here removes entries, so once any save has
        /// failed, Status reads Failed whenever no save is running.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Task<HttpResponseMessage>> failedTasks = new ConcurrentDictionary<Guid, Task<HttpResponseMessage>>();
        /// <summary>
        /// Replaced by each wait call; completions remove keys from it, and every access from
        /// continuation threads and the wait loop holds snapshotLock.
        /// </summary>
        private HashSet<Guid> pendingTasksSnaphot;
        private readonly object snapshotLock = new object();

        public DataMonitor()
        {
            // Stays Idle until the first MonitorSave call, because Status is otherwise written
            // only by UpdateStatus.
            Status = MonitorStatus.Idle;
        }

        public MonitorStatus Status { get; private set; }
        /// <summary>
        /// Holds the count of tasks at the last UpdateStatus call, not a live count.
        /// </summary>
        public int NoOfRunningTasks { get; private set; }

        /// <summary>
        /// wait until all 'save' tasks are completed 
        /// </summary>
        /// <param name="waitTime"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public async Task WaitForPendingSaveTasksAsync(
            TimeSpan waitTime,
            CancellationToken cancellationToken,
            IProgress<ProgressInformation> progress = null)
        {
            // Measures waitTime from the start of the call, so building the snapshot and the
            // progress report count against it.
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            lock (snapshotLock)
            {
                // Only saves registered before this call are waited for; a later MonitorSave adds
                // to tasks but not to this snapshot.
                pendingTasksSnaphot = new HashSet<Guid>(tasks.Keys);
            }

            if (progress != null)
            {
                // Lists every snapshot GUID followed by "; " for the progress message.
                var guodsAsStr = new StringBuilder();
                lock (snapshotLock)
                {
                    foreach (Guid guid in pendingTasksSnaphot)
                    {
                        guodsAsStr.Append(guid).Append("; ");
                    }
                }
                progress.Report(new ProgressInformation($"Status '{Status}'; " +
                    $"GUIDs: '{guodsAsStr}'."));
            }

            while (!cancellationToken.IsCancellationRequested)
            {
                // The exit check comes after the sleep, so even an empty snapshot costs at least
                // one 50 ms interval.
                await Time.SleepService.WaitAsync(TimeSpan.FromMilliseconds(50), cancellationToken).ConfigureAwait(false);

                lock (snapshotLock)
                {
                    // Only successful completions shrink the snapshot; with waitTime 2 s and one
                    // faulted save, the loop ends after about 2 s.
                    if (pendingTasksSnaphot.Count == 0 ||
                        stopwatch.Elapsed > waitTime)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Register a remote save call in the monitor.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="responseTask"></param>
        /// <returns></returns>
        public IMonitorToken MonitorSave(Type type, Task<HttpResponseMessage> responseTask)
        {
            var key = SequentialGuidCreator.NewGuid();
            IMonitorToken token = new MonitorToken(key, type);
            tasks.TryAdd(key, responseTask);
            // Called before the continuation is attached so Status shows Running as soon as the
            // task is registered.
            UpdateStatus();

            // No continuation options are given, so this runs whether the task succeeded, faulted
            // or was cancelled.
            responseTask.ContinueWith((continuation) =>
                {
                    CheckSingleTask(token);
                    UpdateStatus();
                });

            return token;
        }

        /// <summary>
        /// Update internal status.
        /// </summary>
        private void UpdateStatus()
        {
            // Example: two saves registered gives Running; after both finish, one having faulted,
            // it gives Failed.
            NoOfRunningTasks = tasks.Count;
            if (tasks.Count == 0)
            {
                if (failedTasks.Count > 0)
                    Status = MonitorStatus.Failed;
                else
                    Status = MonitorStatus.Completed;
            }
            else
            {
                Status = MonitorStatus.Running;
            }
        }

        private void CheckSingleTask(IMonitorToken token)
        {
            var key = token.Key;
            // Returns quietly when the key is no longer tracked.
            if (!tasks.ContainsKey(key))
                return;
            var task = tasks[key];
            // A cancelled task is handled like a faulted one.
            switch (task.Status)
            {
                case TaskStatus.RanToCompletion:
                    // The snapshot is null until the first wait call, hence the check; holding the
                    // lock makes the wait loop see the removal.
                    lock (snapshotLock)
                    {
                        tasks.TryRemove(key, out task);
                        if(pendingTasksSnaphot != null && pendingTasksSnaphot.Contains(key))
                            pendingTasksSnaphot.Remove(key);
                    }
                    break;
                // Failed saves leave tasks but stay in the snapshot, so they never end a pending
                // wait early.
                case TaskStatus.Faulted:
                case TaskStatus.Canceled:
                    tasks.TryRemove(key, out task);
                    failedTasks.TryAdd(key, task);
                    break;
            }
        }
    }  
}
