/*
 * Tracks which calculation nodes and node tasks have reported recently, keyed by Guid, with each
 * value holding the node creation time and the last report time. Add records or refreshes entries
 * and updates the estimated counts, but only after StartUp has set isRunning. StartUp also
 * launches a background loop that, once per minute, removes nodes not seen for ten minutes. It
 * removes tasks under the same rule, provided their node creation time is at least a minute old.
 * Both dictionaries are guarded by lockObject. The loop copies each dictionary under the lock and
 * then removes entries one at a time, so Add is not blocked for a whole sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;

namespace Selratia.Services.Legacy.CalcServer
{
    public class NodeTaskSurveillance : INodeTaskSurveillance
    {
        /// <summary>
        /// Set to nodeBookKeeping.Count after every add and every removal.
        /// </summary>
        public int EstimatedNumNodes { get; private set; }

        public int EstimatedNumNodeTasks { get; private set; }

        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// An entry whose last report is at least ten minutes old is removed by the sweep.
        /// </summary>
        private readonly TimeSpan timeSpanForRemoval = new(0, 10, 0);
        /// <summary>
        /// Pause between sweeps of the removal loop.
        /// </summary>
        private readonly TimeSpan intervalForRemoval = new(0, 1, 0);
        /// <summary>
        /// Tasks whose node was created less than one minute ago are neither removed nor counted
        /// against the allowed number.
        /// </summary>
        private readonly TimeSpan youngTasksTimeSpan = new(0, 1, 0);

        /// <summary>
        /// Item1 is the node creation time and Item2 is the time of the latest report. The
        /// constructor arguments are only initial capacities.
        /// </summary>
        private readonly Dictionary<Guid, Tuple<DateTime, DateTime>> taskBookKeeping = new(100);
        private readonly Dictionary<Guid, Tuple<DateTime, DateTime>> nodeBookKeeping = new(10);

        /// <summary>
        /// Compared with the non-young task count on each Add. Shutdown sets it to -1.
        /// </summary>
        private int allowedNumTasks;

        /// <summary>
        /// Stored by StartUp. It ends the removal loop and cuts its wait short.
        /// </summary>
        private CancellationToken cancellationToken;
        private bool isRunning;
        private readonly LockObject lockObject = new();

        public NodeTaskSurveillance(IColibriLoggerSingleton log)
        {
            this.log = log;
        }

        public void Add(Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate, DateTime occurrenceTime)
        {
            // Before StartUp or after Shutdown, reports are dropped with a warning.
            if (!isRunning)
            {
                log.Warn("Not running yet.");
                return;
            }

            lock (lockObject)
            {
                // A repeated node overwrites both times, so its last-seen time moves forward and
                // it escapes the next removal.
                if (!nodeBookKeeping.TryGetValue(nodeId, out _))
                {
                    nodeBookKeeping.Add(nodeId, GetValue(nodeCreationDate, occurrenceTime));
                    log.DebugFormat("Added node '{0}' with nodeCreationDate {1} at {2} to nodeBookKeeping.", nodeId, nodeCreationDate, occurrenceTime);
                }
                else
                {
                    nodeBookKeeping[nodeId] = GetValue(nodeCreationDate, occurrenceTime);
                    log.DebugFormat("Updated node '{0}' with nodeCreationDate {1} at {2} to nodeBookKeeping.", nodeId, nodeCreationDate, occurrenceTime);
                }

                EstimatedNumNodes = nodeBookKeeping.Count;
            }

            // The task entry is updated under its own lock acquisition, separate from the node
            // entry.
            lock (lockObject)
            {
                if (!taskBookKeeping.TryGetValue(nodeTaskId, out _))
                {
                    taskBookKeeping.Add(nodeTaskId, GetValue(nodeCreationDate, occurrenceTime));
                    log.DebugFormat("Added task '{0}' with nodeCreationDate {1} at {2} to taskBookKeeping.", nodeTaskId, nodeCreationDate, occurrenceTime);
                }
                else
                {
                    taskBookKeeping[nodeTaskId] = GetValue(nodeCreationDate, occurrenceTime);
                    log.DebugFormat("Updated task '{0}' with nodeCreationDate {1} at {2} to taskBookKeeping.", nodeTaskId, nodeCreationDate, occurrenceTime);
                }

                EstimatedNumNodeTasks = taskBookKeeping.Count;
            }

            // Exceeding the limit only logs and rejects nothing. For example, with an allowed
            // count of 2 and three tasks whose node creation time is over a minute old, 3 > 2
            // triggers the message.
            if (CountNonYoungTasks() > allowedNumTasks)
            {
                log.Debug("More tasks detected than allowed!");
            }
        }

        public void StartUp(int allowedMaxNumberOfTasks, CancellationToken cancelToken)
        {
            log.Debug("Startup.");

            allowedNumTasks = allowedMaxNumberOfTasks;
            cancellationToken = cancelToken;
            // The loop runs on the thread pool and is not awaited. It keeps running until the
            // stored token is cancelled.
            Task.Run(async () => { await RemoveExpiredEntriesLoopAsync().ConfigureAwait(false); });
            isRunning = true;
        }

        public void Shutdown()
        {
            if (!isRunning)
            {
                log.Debug("Shutdown requested but we aren't running at the moment.");
                return;
            }

            log.Debug("Shutdown...");

            lock (lockObject)
            {
                // Only task entries are cleared here.
                taskBookKeeping.Clear();
            }

            allowedNumTasks = -1;
            isRunning = false;
        }

        private async Task RemoveExpiredEntriesLoopAsync()
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                KeyValuePair<Guid, Tuple<DateTime, DateTime>>[] nodeArray;
                lock (lockObject)
                {
                    // Copying under the lock lets the loop iterate without holding the lock and
                    // without failing on concurrent changes from Add.
                    nodeArray = nodeBookKeeping.ToArray();
                }

                foreach (KeyValuePair<Guid, Tuple<DateTime, DateTime>> pair in nodeArray)
                {
                    Guid nodeId = pair.Key;
                    DateTime lastNodeSeen = pair.Value.Item2;
                    // Example: a node last seen 12 minutes ago gives 12 ≥ 10 and is removed. One
                    // seen 9 minutes ago is kept.
                    if (DateTime.UtcNow - lastNodeSeen < timeSpanForRemoval)
                    {
                        continue;
                    }

                    lock (lockObject)
                    {
                        if (nodeBookKeeping.ContainsKey(nodeId))
                        {
                            nodeBookKeeping.Remove(nodeId);
                        }

                        // The count is recomputed after each removal so readers see it shrink
                        // immediately.
                        EstimatedNumNodes = nodeBookKeeping.Count;
                    }
                }

                // Retrieve the values first, so that other threads can proceed.
                KeyValuePair<Guid, Tuple<DateTime, DateTime>>[] array;
                lock (lockObject)
                {
                    array = taskBookKeeping.ToArray();
                }

                foreach (KeyValuePair<Guid, Tuple<DateTime, DateTime>> pair in array)
                {
                    Guid taskId = pair.Key;
                    DateTime nodeCreationTime = pair.Value.Item1;
                    DateTime lastNodeSeen = pair.Value.Item2;
                    DateTime currentTime = DateTime.UtcNow;

                    // This check uses the creation time in Item1, not the last-seen time. A task
                    // whose node was created under a minute ago survives even without recent
                    // reports.
                    if (currentTime - nodeCreationTime < youngTasksTimeSpan)
                    {
                        continue;
                    }

                    // Example: a task whose node was created 30 minutes ago and last reported 11
                    // minutes ago passes both checks and is removed.
                    if (currentTime - lastNodeSeen < timeSpanForRemoval)
                    {
                        continue;
                    }

                    lock (lockObject)
                    {
                        if (taskBookKeeping.ContainsKey(taskId))
                        {
                            taskBookKeeping.Remove(taskId);
                        }

                        EstimatedNumNodeTasks = taskBookKeeping.Count;
                    }
                }

                // The token is passed to the wait so cancellation can end the pause before the
                // full minute.
                await SleepService.WaitAsync(intervalForRemoval, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Item1 holds the starting time and Item2 the occurrence time. The sweep and the count
        /// both read the tuple in that order.
        /// </summary>
        private static Tuple<DateTime, DateTime> GetValue(DateTime startingTime, DateTime occurrenceTime)
        {
            return Tuple.Create(startingTime, occurrenceTime);
        }

        /// <summary>
        /// Counts tasks from a snapshot whose node creation time is at least one minute old, the
        /// same youth rule the sweep applies.
        /// </summary>
        private int CountNonYoungTasks()
        {
            int numTasks = 0;
            KeyValuePair<Guid, Tuple<DateTime, DateTime>>[] nodeArray;
            lock (lockObject)
            {
                lock (lockObject)
                {
                    nodeArray = taskBookKeeping.ToArray();
                }

                foreach (KeyValuePair<Guid, Tuple<DateTime, DateTime>> pair in nodeArray)
                {
                    DateTime nodeCreationTime = pair.Value.Item1;
                    DateTime currentTime = DateTime.UtcNow;

                    if (currentTime - nodeCreationTime < youngTasksTimeSpan)
                    {
                        continue;
                    }

                    numTasks++;
                }
            }

            return numTasks;
        }
    }
}
