/*
 * Watches the threads of the current process for any that stay in the same method longer than a
 * configured limit, attaching to its own process through ClrMD without suspending it.
 * StartRepeatedDeadlockCheck drives passes from a timer and ExecuteDeadlockCheck runs one on
 * demand. Each is gated by the configured DeadlockCheck mode, and both end in
 * DoExecuteDeadlockCheck. A pass picks one frame per thread and compares its method with the entry
 * kept in trackedThreads from the previous pass, then rebuilds that map, so a thread's clock keeps
 * running only while consecutive passes see the same method. ReportedDeadlock (under LogErrorOnce)
 * and KilledInSimulation persist across passes and make later passes skip threads already handled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Diagnostics.Runtime;
using ObriLin.Core.Configuration;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Logging;
using ObriLin.Core.Reflection;

namespace ObriLin.Core.Health
{
    public static class DeadlockHealthCheck
    {
        /// <summary>
        /// Is used to log all the background processes in this class.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(DeadlockHealthCheck));
        
        /// <summary>
        /// Stays null unless a backup log file is configured and something is logged, because each
        /// Log helper checks the configuration before touching BackupLoggerInstance.
        /// </summary>
        private static IRamphastosLogger backupLogger;
        
        private static IRamphastosLogger BackupLoggerInstance
        {
            get
            {
                // The first access creates the file logger and writes one info line announcing it;
                // later accesses reuse the same instance.
                if (backupLogger == null)
                {
                    backupLogger = new SimpleFileLogger(typeof(DeadlockHealthCheck), RamphastosConfig.DeadlockCheckBackupLogFile);
                    backupLogger.Info("Backup logger used for DeadlockHealthCheck.");
                }

                return backupLogger;
            }
        }
        
        /// <summary>
        /// Keyed by managed thread id; the value holds the UTC time tracking started and the method
        /// name seen then. The whole map is replaced after each successful pass, so a thread only
        /// keeps its start time while it is re-added every pass.
        /// </summary>
        private static Dictionary<int, Tuple<DateTime, string>> trackedThreads = new Dictionary<int, Tuple<DateTime, string>>();

        /// <summary>
        /// Managed thread ids already reported under LogErrorOnce. Nothing here removes entries, so
        /// each such thread is reported at most once while the process runs.
        /// </summary>
        private static readonly IList<int> ReportedDeadlock = new List<int>();
        
        /// <summary>
        /// OS thread ids marked under LogErrorAndSimulateKill; every later pass skips them before
        /// any other check, so they are neither reported nor tracked again.
        /// </summary>
        private static readonly IList<uint> KilledInSimulation = new List<uint>();
        
        /// <summary>
        /// Counts every runtime thread seen by the latest pass, including threads the loop skips
        /// afterwards.
        /// </summary>
        public static int NumClrThreads { get; private set; }
        
        /// <summary>
        /// Read again on every comparison. For example, with a limit of 30000 and a 10 s interval,
        /// a thread first seen at 0 s is still under the limit at 30 s and is flagged at 40 s.
        /// </summary>
        private static int MaxWaitingTime => RamphastosConfig.DeadlockCheckMaxMilliseconds;

        /// <summary>
        /// Set while a pass runs, so a caller arriving meanwhile returns with a warning instead of
        /// waiting on threadCheckLock.
        /// </summary>
        private static volatile bool executingDeadlockCheck = false;

        private static Timer timer;

        private static object threadCheckLock = new object();
        
        /// <summary>
        /// Acts only when the mode includes interval checks, and disposes any earlier timer first
        /// so that repeated calls leave a single timer. The first pass runs one full interval after
        /// the call, not immediately.
        /// </summary>
        public static void StartRepeatedDeadlockCheck()
        {
            if (RamphastosConfig.DeadlockCheck == Configuration.DeadlockCheck.IntervalBased || RamphastosConfig.DeadlockCheck == Configuration.DeadlockCheck.IntervalBasedAndManualTrigger)
            {
                LogInfo("Starting Interval based execution of DeadlockCheck.");
                StopRepeatedDeadlockCheck();
                // The configuration is in seconds and Timer takes milliseconds; for example, 15
                // gives 15000 for both the due time and the period.
                var time = RamphastosConfig.DeadlockCheckIntervalSeconds * 1000;

                timer = new Timer(x =>
                {
                    // The mode is read again on every tick, so changing the configuration away
                    // from interval mode makes the callback dispose its own timer.
                    if (RamphastosConfig.DeadlockCheck == Configuration.DeadlockCheck.IntervalBased ||
                        RamphastosConfig.DeadlockCheck == Configuration.DeadlockCheck.IntervalBasedAndManualTrigger)
                    {
                        DoExecuteDeadlockCheck();
                    }
                    else
                    {
                        LogWarn("Configuration changed. Interval based DeadlockCheck will stop.");
                        StopRepeatedDeadlockCheck();
                    }
                }, null, time, time);
            }
            else
            {
                LogWarn("Interval based execution of DeadlockCheck is not allowed. Check your configuration.");
            }
        }
        
        public static void StopRepeatedDeadlockCheck()
        {
            timer?.Dispose();
            timer = null;
        }

        /// <summary>
        /// Runs one pass on demand, but only in ManualTrigger or IntervalBasedAndManualTrigger
        /// mode; in any other mode only a warning is logged.
        /// </summary>
        public static void ExecuteDeadlockCheck()
        {
            if (RamphastosConfig.DeadlockCheck == Configuration.DeadlockCheck.ManualTrigger || RamphastosConfig.DeadlockCheck == Configuration.DeadlockCheck.IntervalBasedAndManualTrigger)
            {
                DoExecuteDeadlockCheck();
            }
            else
            {
                LogWarn("Manual execution of DeadlockCheck is not allowed. Check your configuration.");
            }
        }

        /// <summary>
        /// Performs one pass. The flag lets overlapping callers exit early, and the lock serialises
        /// use of trackedThreads, the two id lists and the shared builder.
        /// </summary>
        private static void DoExecuteDeadlockCheck()
        {
            if (executingDeadlockCheck)
            {
                LogWarn("ExecuteDeadlockCheck already running. Please wait some time before you call this method again. If you have used StartRepeatedDeadlockCheck please lower your interval time.");
                return;
            }

            executingDeadlockCheck = true;
            lock (threadCheckLock)
            {
                try
                {
                    // With suspend set to false the threads keep running, so their stacks can
                    // change while they are read. The using block releases the attachment when the
                    // pass ends.
                    using (var dataTarget = DataTarget.AttachToProcess(Process.GetCurrentProcess().Id, suspend: false))
                    {
                        // Only threads that are kept or newly started during this pass end up in
                        // this map, so every other thread drops out of tracking.
                        var next = new Dictionary<int, Tuple<DateTime, string>>();

                        // Uses the first CLR found in the process. If none is found, First throws,
                        // and the catch below logs the exception.
                        var version = dataTarget.ClrVersions.First();
                        var runtime = version.CreateRuntime();
                        
                        NumClrThreads = runtime.Threads.Count();

                        // Loop through the list of native threads and find the managed thread
                        foreach (ClrThread thread in runtime.Threads)
                        {
                            // Skip managed thread executing simulation
                            if (KilledInSimulation.Contains(thread.OSThreadId))
                            {
                                continue;
                            }

                            // Skipping already-reported threads before their stacks are walked
                            // also leaves them out of next.
                            if (RamphastosConfig.DeadlockCheckStrategy == Configuration.DeadlockCheckStrategy.LogErrorOnce &&
                                ReportedDeadlock.Contains(thread.ManagedThreadId))
                            {
                                continue;
                            }

                            // Systems Threads wont be affected from this
                            string assemblyName = "";
                            // Picks the last matching managed frame from assemblies selected in
                            // DeadlockTestAssemblies, where "*" selects all. Core library frames
                            // never count. assemblyName is then set from the chosen frame.
                            ClrStackFrame frame = thread.EnumerateStackTrace(false).LastOrDefault(clrStackFrame => 
                                {
                                    // Only managed frames whose module resolves can match; native
                                    // and runtime frames fall through to false.
                                    if (clrStackFrame.Kind == ClrStackFrameKind.ManagedMethod)
                                    {
                                        if (clrStackFrame.Method?.Type?.Module?.AssemblyName != null)
                                        {
                                            // Keeps the last backslash-separated segment, so
                                            // "bin\My.dll" becomes "My.dll".
                                            assemblyName = clrStackFrame.Method.Type.Module.AssemblyName.Split('\\').Last();

                                            return assemblyName != "UNKNOWN"
                                                   && assemblyName != "mscorlib"
                                                   && assemblyName != "System.Private.CoreLib.dll"
                                                   && (RamphastosConfig.DeadlockTestAssemblies.Contains(assemblyName) || RamphastosConfig.DeadlockTestAssemblies.Contains("*")
                                            );
                                        }
                                    }

                                    return false;
                                }
                            );

                            // A thread with no matching frame isn't added to next, so any earlier
                            // tracking for it ends here.
                            if (frame != null)
                            {
                                // Recomputed because the search lambda left assemblyName set from
                                // the last frame it examined, which need not be the frame that
                                // matched.
                                assemblyName = frame.Method.Type.Module.AssemblyName.Split('\\').Last();

                                // Blacklist
                                if (RamphastosConfig.DeadlockTestAssembliesBlackList.Contains(assemblyName))
                                {
                                    // A blacklisted assembly is skipped without tracking, even
                                    // when it also matched the list or "*".
                                    continue;
                                }
                                
                                string methodName = frame.Method?.Name;
                                
                                if (trackedThreads.TryGetValue(thread.ManagedThreadId, out var found))
                                {
                                    // When the method differs, nothing is added to next, so
                                    // tracking for this thread restarts with a fresh time on the
                                    // following pass.
                                    if (found.Item2 == methodName) // Check same method, else method changed in between 
                                    {
                                        // Detect potential deadlock

                                        if ((DateTime.UtcNow - found.Item1).TotalMilliseconds > MaxWaitingTime)
                                        {
                                            if (RamphastosConfig.DeadlockCheckStrategy == Configuration.DeadlockCheckStrategy.LogErrorOnce)
                                            {
                                                if (!ReportedDeadlock.Contains(thread.ManagedThreadId))
                                                {
                                                    // potential deadlock
                                                    // Module
                                                    ReportedDeadlock.Add(thread.ManagedThreadId);
                                                        
                                                    ReportPotentialDeadlock(assemblyName, thread, frame);
                                                }
                                            }
                                            else if (RamphastosConfig.DeadlockCheckStrategy == Configuration.DeadlockCheckStrategy.ThrowException)
                                            {
                                                // The surrounding catch in this method logs this
                                                // exception. trackedThreads is then not replaced, so
                                                // the same thread, still carrying its old start
                                                // time, throws again on the next pass.
                                                throw new DeadlockException("Potential deadlock detected: " + "Module='" + assemblyName + "'" + " Stack='" + "." + methodName + "'");
                                            }
                                            else if (RamphastosConfig.DeadlockCheckStrategy == Configuration.DeadlockCheckStrategy.LogError ||
                                                     RamphastosConfig.DeadlockCheckStrategy == Configuration.DeadlockCheckStrategy.LogErrorAndSimulateKill)
                                            {
                                                // potential deadlock
                                                // Module
                                                ReportPotentialDeadlock(assemblyName, thread, frame);

                                                // Simulate Kill?
                                                if (RamphastosConfig.DeadlockCheckStrategy ==
                                                    Configuration.DeadlockCheckStrategy.LogErrorAndSimulateKill)
                                                {
                                                    // The skip at the top of the loop checks this OS
                                                    // thread id; nothing is done to the thread itself.
                                                    KilledInSimulation.Add(thread.OSThreadId);
                                                }
                                            }
                                        }
                                        
                                        // keep tracking
                                        next.Add(thread.ManagedThreadId, found);
                                    }
                                }
                                else
                                {
                                    // start tracking
                                    next.Add(thread.ManagedThreadId, new Tuple<DateTime, string>(DateTime.UtcNow, methodName));
                                }
                            }
                        }

                        // An entry kept from found retains its original start time, so the elapsed
                        // time keeps growing across passes until the method changes.
                        trackedThreads = next;
                    }
                }
                catch (Exception ex)
                {
                    // Failures, including a DeadlockException from the ThrowException strategy,
                    // are logged here and never reach the timer or the manual caller.
                    LogError("Exception while trying to search for potential deadlocks", ex);
                }
                
                // Cleared after the catch, so a pass that fails doesn't block the passes after it.
                executingDeadlockCheck = false;
            }
        }

        /// <summary>
        /// Each Log helper writes to the backup file logger when a backup log file is configured,
        /// and to the shared logger otherwise, never to both.
        /// </summary>
        private static void LogError(string value)
        {
            if (RamphastosConfig.DeadlockCheckBackupLogFile != null)
            {
                BackupLoggerInstance.Error(value);
                return;
            }

            Logger.Error(value);
        }

        private static void LogError(string value, Exception e)
        {
            if (RamphastosConfig.DeadlockCheckBackupLogFile != null)
            {
                BackupLoggerInstance.Error(value, e);
                return;
            }

            Logger.Error(value, e);
        }

        private static void LogWarn(string value)
        {
            if (RamphastosConfig.DeadlockCheckBackupLogFile != null)
            {
                BackupLoggerInstance.Warn(value);
                return;
            }

            Logger.Warn(value);
        }
        
        private static void LogInfo(string value)
        {
            if (RamphastosConfig.DeadlockCheckBackupLogFile != null)
            {
                BackupLoggerInstance.Info(value);
                return;
            }

            Logger.Info(value);
        }

        /// <summary>
        /// Walks the stack a second time and writes a header for the chosen frame followed by one
        /// indented Type.Method line per named managed frame. It is called only from inside the
        /// locked pass, which keeps two reports from sharing the builder at once.
        /// </summary>
        private static void ReportPotentialDeadlock(string assemblyName, ClrThread clrThread, ClrStackFrame clrStackFrame)
        {
            sb.Clear();
            sb.Append($"Potential deadlock detected: Assembly='{assemblyName}' Method='{clrStackFrame.Method?.Name}' Type='{clrStackFrame.Method?.Type}'");
            // Method
            foreach (var methodFrame in clrThread.EnumerateStackTrace(false))
            {
                if (methodFrame.Kind == ClrStackFrameKind.ManagedMethod)
                {
                    string methodName = methodFrame.Method?.Name;
                    string typeName = methodFrame.Method?.Type.Name;
                    if (methodName != null)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append($"    {typeName}.{methodName}");
                    }
                }
            }

            LogError(sb.ToString());
            sb.Clear();
        }

        /// <summary>
        /// Scans the runtime's handle table for objects typed System.Threading.Thread and turns
        /// each address into a Thread with AddressTool. It returns the first whose managed id
        /// matches clrThread, or null when none does. A failed type lookup counts as no match, and
        /// errors after a match are logged before the scan goes on.
        /// </summary>
        private static Thread GetApplicationThread(ClrRuntime clrRuntime, ClrThread clrThread)
        {
            foreach (var clrRoot in clrRuntime.EnumerateHandles())
            {
                if ((ulong)clrRoot.Object != 0)
                {
                    string type;
                    try
                    {
                        type = clrRuntime.Heap.GetObjectType((ulong)clrRoot.Object).Name;
                    }
                    catch (Exception)
                    {
                        type = "";
                    }
                    if (type == "System.Threading.Thread")
                    {
                        try
                        {
                            Thread thr = AddressTool.GetInstance<Thread>((IntPtr)(long)clrRoot.Object.Address);
                            if (thr == null)
                            {
                                continue;
                            }

                            if (thr.ManagedThreadId == clrThread.ManagedThreadId)
                            {
                                return thr;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogError("Exception while trying to parse Thread information", ex);
                        }
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Shared by ReportPotentialDeadlock, which clears it before and after each report.
        /// </summary>
        private static StringBuilder sb = new StringBuilder();
    }
}
