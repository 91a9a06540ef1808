/*
 * Counts or looks up execution work tied to a session id in two ways: a cheap scan of the weak
 * references in RamphastosExecutionContext.ContextRing, and invasive scans that attach a ClrMD
 * DataTarget to the current process and walk its GC handles. The invasive paths return zero or an
 * empty list when RamphastosConfig.AllowInvasiveThreadInspections is off. They only see objects
 * reachable from handles, not the whole heap, so the two counting approaches can give different
 * numbers. All logging goes through the shared static Logger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.Diagnostics.Runtime;
using ObriLin.Core.Logging;
using ObriLin.Core.Reflection;
using ObriLin.Core.Threading;

namespace ObriLin.Core.Health
{
    public static class SessionThreadInspection
    {
        /// <summary>
        /// Counts contexts in the ring that are still alive and belong to the session, without
        /// attaching to the process.
        /// </summary>
        public static int GetNumSessionExecutions(string sessionId)
        {
            var count = 0;

            foreach (var contextWeakReference in RamphastosExecutionContext.ContextRing)
            {
                RamphastosExecutionContext context;
                // Null slots and contexts already collected by the GC are skipped rather than
                // counted.
                if (contextWeakReference != null && contextWeakReference.TryGetTarget(out context) &&
                    context.Info.SessionId == sessionId)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Counts RamphastosExecutionContextInfo objects reachable from GC handles whose session id
        /// field matches; unlike GetSessionThreads it has no outer try, so attach failures reach
        /// the caller.
        /// </summary>
        public static int GetNumSessionExecutionsWithDiagnostics(string sessionId)
        {
            var count = 0;
            // Returns 0 before any attach when invasive inspection is disabled.
            if (!RamphastosConfig.AllowInvasiveThreadInspections)
                return count;

            // Attaches to the current process with suspension turned off and disposes the target
            // at the end; only the first listed CLR is inspected.
            using (var dataTarget = DataTarget.AttachToProcess(Process.GetCurrentProcess().Id, false))
            {
                var runtime = dataTarget.ClrVersions.First().CreateRuntime();
                foreach (var handle in runtime.EnumerateHandles())
                {
                    string s;
                    // A type lookup that throws is treated as an empty type name, so the name
                    // check below skips that handle.
                    try
                    {
                        s = runtime.Heap.GetObjectType(handle.Object).Name;
                    }
                    catch (Exception)
                    {
                        s = "";
                    }

                    if (s == "ObriLin.Core.Threading.RamphastosExecutionContextInfo")
                    {
                        var oType = handle.Object.Type;
                        // The field is looked up by name first so a type without it is skipped;
                        // the string read is capped at 4096 characters.
                        if (oType.GetFieldByName(ObriLin.Core.Threading.RamphastosExecutionContextInfo.SessionIdFiledName) != null)
                        {
                            var val =
                                handle.Object.ReadStringField(ObriLin.Core.Threading.RamphastosExecutionContextInfo.SessionIdFiledName, 4096);
                            if (sessionId == val)
                            {
                                count++;
                            }
                        }

                    }
                }
            }
            return count;
        }



        /// <summary>
        /// Method to get all Threads that are associated with the given RamphastosSessionId, even if it was never properly finalized.
        /// </summary>
        /// <param name="sessionId">The RamphastosSessionId for which to do the query.</param>
        /// <param name="getStackTrace">Optionally include stack trace for 
        /// Threads associated with the given RamphastosSessionId. (NOT IMPLEMENTED YET)</param>
        public static IList<Tuple<Thread, string>> GetSessionThreads(string sessionId,
            bool getStackTrace = false)
        {
            if (sessionId == null)
                throw new ArgumentNullException(nameof(sessionId));

            IList<Tuple<Thread, string>> threadsWithStacktrace = new List<Tuple<Thread, string>>();
            // Returns an empty list without attaching when invasive inspection is disabled.
            if (!RamphastosConfig.AllowInvasiveThreadInspections)
                return threadsWithStacktrace;

            // Managed thread ids already seen, so a Thread referenced by several handles is
            // processed once.
            IList<int> activeThreadIds = new List<int>();

            // This is a time consuming operation!
            try
            {
                using (var dataTarget = DataTarget.AttachToProcess(Process.GetCurrentProcess().Id, false))
                {
                    var runtime = dataTarget.ClrVersions.First().CreateRuntime();
                    foreach (var handle in runtime.EnumerateHandles())
                    {
                        // Handles with a null object address are skipped before any type lookup.
                        if (handle.Object != 0)
                        {
                            string s;
                            try
                            {
                                s = runtime.Heap.GetObjectType(handle.Object).Name;
                            }
                            catch (Exception)
                            {
                                s = "";
                            }

                            if (s == "System.Threading.Thread")
                            {
                                try
                                {
                                    // Turns the heap address into a managed Thread reference; a
                                    // null result skips the handle.
                                    var t = AddressTool.GetInstance<Thread>(new IntPtr((long)handle.Object.Address));
                                    if (t == null)
                                        continue;

                                    if (!activeThreadIds.Contains(t.ManagedThreadId))
                                        activeThreadIds.Add(t.ManagedThreadId);
                                    else
                                        continue;

                                    if (t.IsAlive)
                                    {
                                        var executionContext = t.ExecutionContext;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failure for one thread is logged and the scan moves on to
                                    // the next handle.
                                    Logger.Error("Exception while trying to parse Thread information", e);
                                }
                            }
                        }
                    }
                }

                return threadsWithStacktrace;
            }
            catch (Exception e)
            {
                // Any failure of the attach or enumeration is logged and yields a fresh empty list
                // instead of an exception.
                Logger.Error("Exception while attempting to find running threads for given session. Will return empty list.", e);

                return new List<Tuple<Thread, string>>();
            }
        }


        /// <summary>
        /// Formats a ClrMD thread's stack as lines of right-aligned assembly name and method name;
        /// a null thread gives an empty string and a dead thread a fixed marker.
        /// </summary>
        private static string GetStackTrace(ClrThread clrThread)
        {
            var sb = "";
            if (clrThread != null)
            {
                if (clrThread.IsAlive)
                {
                    StringBuilder sbDebug = new StringBuilder();
                    int stackTraceCounter = 0;
                    foreach (var stackFrame in clrThread.EnumerateStackTrace())
                    {
                        // The counter allows values 0 to 20, so at most 21 frames are written;
                        // later frames are still enumerated but dropped.
                        if (stackTraceCounter <= 20)
                        {
                            // Keeps the text after the last backslash, e.g. C:\app\Foo.dll becomes
                            // Foo.dll, which the format pads to 16 characters.
                            var assemblyName = stackFrame.Method.Type.Module.AssemblyName.Split('\\').Last();
                            sbDebug.Append("\n" + String.Format("{0,16} {1}", assemblyName, stackFrame.Method?.Name));
                            stackTraceCounter++;
                        }
                    }
                    sb = sbDebug.ToString();
                }
                else
                {
                    sb = " - Thread is not alive any more -";
                }
            }
            return sb;
        }

        /// <summary>
        /// Shared by every method here; it logs under the RamphastosExecutionContext type.
        /// </summary>
        static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosExecutionContext));

    }
}
