/*
 * Keeps the operation state in a static field and hands out OperationEncapsulation instances that
 * throttle one operation of one session against it. The state, the timer, the session dictionary
 * and the check flag are static and shared by every Operator; only the hub belongs to an instance.
 * Sessions registered through MonitorForOrphanSessionThreadsIfRequired are checked by a periodic
 * timer for executions still alive after the timeout and are removed once none are found. Until
 * EnsureInitialStateSet runs, the state holds the zero value of OperationState.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Health;
using ObriLin.Core.Threading;
using ObriLin.Web.SessionExecution;

namespace ObriLin.Web.Throttling
{
    /// <summary>
    /// The Operator serves a central instance for information about the current execution state of the server ("OperationState").
    /// It controls which executions are allowed and constrain how many executions may apply in parallel.
    /// </summary>
    public class Operator
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(Operator));

        /// <summary>
        /// One timer serves all instances; EnsureTimersRunning creates it lazily and only when a
        /// positive timeout is configured.
        /// </summary>
        private static Timer timer;

        public bool Enabled;

        private static readonly object SessionCheckLock = new object();

        /// <summary>
        /// Maps a session id to the time of its registration; an entry is removed only after a
        /// check finds nothing still running.
        /// </summary>
        private static Dictionary<string, DateTime> sessionsToCheck = new Dictionary<string, DateTime>();

        #region Checks for orphan threads

        /// <summary>
        /// Set while a check pass runs, so a timer tick arriving in that window returns instead of
        /// queuing behind the lock.
        /// </summary>
        private static bool checkRunning;

        #endregion

        private static OperationState currentState;

        private readonly ISessionExecutionContext hub;

        private static bool stateInitialized;

        internal Operator(ISessionExecutionContext hub)
        {
            this.hub = hub;
        }

        /// <summary>
        /// Writes the shared static field, so the change is seen by every Operator and by
        /// CurrentStateStatic.
        /// </summary>
        public void SetCurrentState(OperationState state)
        {
            currentState = state;
        }

        public OperationState CurrentState
        {
            get { return currentState; }
        }

        public static OperationState CurrentStateStatic
        {
            get { return currentState; }
        }

        /// <summary>
        /// Only the first call copies the configured initial state; later calls do nothing, so a
        /// state set afterwards is not overwritten.
        /// </summary>
        public static void EnsureInitialStateSet()
        {
            if (!stateInitialized)
            {
                stateInitialized = true;
                currentState = RamphastosWebConfig.InitialOperationState;
            }
        }

        /// <summary>
        /// Returns an instance of the class OperationEncapsulation. It is recommended that usage of the OperationEncapsulation is wrapped
        /// in a using-block.
        /// </summary>
        public OperationEncapsulation GetEncapsulation(OperationEnum operationEnum, string operationDetailsHint = null)
        {
            // The session id comes from the hub, and the encapsulation's constructor looks up the
            // lock object for it.
            return new OperationEncapsulation(hub, this, operationEnum, hub.GetSessionId(null), operationDetailsHint);
        }

        /// <summary>
        /// Returns an instance of the class OperationEncapsulation. It is recommended that usage of the OperationEncapsulation is wrapped
        /// in a using-block.
        /// </summary>
        public OperationEncapsulation GetEncapsulation(OperationEnum operationEnum, IRamphastosSessionLockObject sessionLockObject, Claim sessionClaim, string operationDetailsHint = null)
        {
            // Takes the session id from the claim value and uses the given lock object instead of
            // looking one up.
            return new OperationEncapsulation(hub, this, operationEnum, sessionClaim.Value, operationDetailsHint, sessionLockObject);
        }

        private void EnsureTimersRunning()
        {
            lock (SessionCheckLock)
            {
                if (timer == null && RamphastosWebConfig.SessionThreadCheckTimeoutSeconds > 0)
                {
                    // The due time and the period are both the timeout in milliseconds; with 30
                    // seconds the first check comes after 30000 ms and then every 30000 ms.
                    timer = new(CheckForOrphanSessionThreads, null, RamphastosWebConfig.SessionThreadCheckTimeoutSeconds * 1000, RamphastosWebConfig.SessionThreadCheckTimeoutSeconds * 1000);
                }
            }
        }

        private static void CheckForOrphanSessionThreads(object state)
        {
            if (checkRunning)
            {
                return;
            }

            lock (SessionCheckLock)
            {
                checkRunning = true;

                IList<string> sessionsToRemove = new List<string>();

                // A session is inspected only once its entry is older than the timeout; with 30
                // seconds, one registered 20 seconds ago is skipped until a later tick. Removals
                // are collected first because the dictionary cannot change while it is enumerated.
                foreach (var item in sessionsToCheck)
                {
                    if ((DateTime.Now - item.Value).TotalSeconds > RamphastosWebConfig.SessionThreadCheckTimeoutSeconds)
                    {
                        if (CheckForOrphanSessionThreadsBySessionId(item.Key))
                        {
                            sessionsToRemove.Add(item.Key);
                        }
                    }
                }

                foreach (var item in sessionsToRemove)
                {
                    sessionsToCheck.Remove(item);
                }

                checkRunning = false;
            }
        }

        /// <summary>
        /// Returns true only when nothing remains for the session. With invasive inspection it
        /// lists the remaining threads and their stack traces; otherwise it counts live execution
        /// contexts, which may still include ones not yet collected.
        /// </summary>
        private static bool CheckForOrphanSessionThreadsBySessionId(string sessionId)
        {
            if (RamphastosConfig.AllowInvasiveThreadInspections)
            {
                IList<Tuple<Thread, string>> threads = SessionThreadInspection.GetSessionThreads(sessionId, true);

                if (threads.Count > 0)
                {
                    string message = $"For session '{sessionId}' not all operations have terminated. Number of threads: {threads.Count}";

                    foreach (var item in threads)
                    {
                        if (!string.IsNullOrEmpty(item.Item2))
                        {
                            message += $"\nStacktrace for thread (name='{item.Item1.Name}', id={item.Item1.ManagedThreadId}):";
                            message += item.Item2;
                        }
                        else
                        {
                            message += $"\n no stacktrace available for thread (name='{item.Item1.Name}', id={item.Item1.ManagedThreadId})";
                        }
                    }

                    Logger.Warn(message);
                    return false;
                }
            }
            else
            {
                int numExecutionsFound = SessionThreadInspection.GetNumSessionExecutions(sessionId);

                if (numExecutionsFound > 0)
                {
                    Logger.Warn($"For session '{sessionId}' not all operations may have terminated (or GC did not execute yet). Found: {numExecutionsFound} instances of {nameof(RamphastosExecutionContext)}");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing when the timeout is zero or negative; a second registration of the same
        /// session keeps its first timestamp.
        /// </summary>
        public void MonitorForOrphanSessionThreadsIfRequired(string sessionId)
        {
            if (RamphastosWebConfig.SessionThreadCheckTimeoutSeconds <= 0)
                return;

            EnsureTimersRunning();

            lock (SessionCheckLock)
            {
                if (sessionsToCheck.ContainsKey(sessionId))
                {
                    return;
                }

                sessionsToCheck.Add(sessionId, DateTime.Now);
            }
        }
    }
}
