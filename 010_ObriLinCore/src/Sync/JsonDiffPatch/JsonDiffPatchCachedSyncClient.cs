using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Sync.JsonDiffPatch
{
    /// <summary>
    /// Sends deltas immediately until DiffPatchDeltaThreshold changes arrive each less than
    /// FastDeltasCachingMaxTimeMS apart. Then it buffers them and flushes every TimerPeriodMS until
    /// a period sees fewer than the threshold.
    /// </summary>
    public class JsonDiffPatchCachedSyncClient : JsonDiffPatchSyncClient
    {
        public static readonly int TimerPeriodMS = 250;
        
        public static readonly int FastDeltasCachingMaxTimeMS = 50;

        private readonly Stopwatch watch = new Stopwatch();
        
        private List<ChangeDeltaArgument> deltaCache = new List<ChangeDeltaArgument>();
        private int fastDeltaCount;
        
        private readonly object cacheLock = new object();

        private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger(typeof(JsonDiffPatchCachedSyncClient));

        private bool cacheEnabled;

        private readonly System.Timers.Timer timer;

        public JsonDiffPatchCachedSyncClient()
        {
            watch.Start();
            timer = new System.Timers.Timer(TimerPeriodMS);
            timer.Elapsed += FlushCache;
        }

        public override void UpdateViewModel(RamphastosViewModel newViewModel)
        {
            // We are suspending the current view model and replace it with a new one.
            // So any buffered delta that is for the previous view model needs to be propagated and executed immediately.
            FlushCache(null, null);

            base.UpdateViewModel(newViewModel);
        }

        protected override void PropagatePropertyDelta(ChangeDeltaArgument deltaArgument)
        {
            // Measures the gap since the previous delta, from any caller, outside the lock.
            long elapsed = watch.ElapsedMilliseconds;
            watch.Restart();
            lock (cacheLock)
            {
                if (cacheEnabled)
                {
                    // While caching, deltas are only queued; the timer sends them in order.
                    deltaCache.Add(deltaArgument);
                    return;
                }

                if (elapsed < FastDeltasCachingMaxTimeMS)
                {
                    // With threshold 3 and deltas 10 ms apart, the first is sent with count 1, the
                    // second with count 2, and the third switches caching on and is queued.
                    if (++fastDeltaCount >= RamphastosConfig.DiffPatchDeltaThreshold)
                    {
                        cacheEnabled = true;
                        timer.Enabled = true;

                        deltaCache.Add(deltaArgument);
                        return;
                    }
                }
                else
                {
                    // A slow delta restarts the burst count, counting itself as the first.
                    fastDeltaCount = 1;
                }
            }

            // Wait must be called, because the caller expects that the delta has been sent when the methods returns.
            // This expectation is because of the javascript calls.
            Task.Run(() => ViewClient.UpdateViewModelProperties(new List<ChangeDeltaArgument> { deltaArgument }, Controller)).Wait();
        }

        internal override void ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters)
        {
            // JavaScript functions can have a direct impact on the view model (e.g. checkbox state changed).
            // So the following javascript call be based on the actual view model state.
            // Therefore we flush the current cache here to ensure that these javascript calls are based on the up to date view model.
            FlushCache(null, null);

            base.ExecuteJavaScriptCommand(ramphastosPath, functionName, parameters);
        }

        internal override void ExecuteCachedJavaScriptFunctionCalls(RamphastosViewModel viewModel)
        {
            // This methods is called, right before a JavaScript delta is continued to be sent to the client.
            // Therefore we first flush the delta cache, so that the delta in the queue can be based on the actual view model.
            FlushCache(null, null);

            base.ExecuteCachedJavaScriptFunctionCalls(viewModel);
        }

        private void FlushCache(object source, ElapsedEventArgs e)
        {
            lock (cacheLock)
            {
                if (!cacheEnabled)
                {
                    // The Flush can also be executed by a javascript command. In this case the cache is already empty and we can return.
                    return;
                }

                if (deltaCache.Count < RamphastosConfig.DiffPatchDeltaThreshold)
                {
                    fastDeltaCount = 1;
                    cacheEnabled = false;
                    // Caching stops when the last period collected fewer deltas than the
                    // threshold. Pending deltas below are still sent before the lock is released.
                    timer.Enabled = false;
                }


                if (deltaCache.Count > 0)
                {
                    // Sent while holding the lock, so new deltas wait until the batch is out and
                    // ordering is kept.
                    ViewClient.UpdateViewModelProperties(deltaCache, Controller);
                    deltaCache.Clear();
                }
            }
        }

        public override void Dispose()
        {
            // An Elapsed callback already queued may still run after the timer is disposed.
            timer.Dispose();
            base.Dispose();
        }
    }
}
