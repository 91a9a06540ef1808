/*
 * Buffers outgoing server-to-client messages per cache instance and sends them from one shared
 * static timer. Each Queue method creates the instance queue on first use, enqueues a typed item
 * and registers the instance in a static bag. Every timer tick walks the bag and calls
 * ExecuteSingleCache, which sends a queue only once its length has stayed the same between two
 * ticks. Large batches are collapsed into one full window refresh per controller.
 * RequestAbortAsync sets a flag that the next tick handles by clearing the queue. After the bag
 * has stayed empty for the configured disposal time, the timer stops, and the next enqueue starts
 * it again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Notification;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Web.Extensions;
using ObriLin.Web.Session;

namespace ObriLin.Web.SessionExecution
{
    internal class HubLessExecution
    {
        /// <summary>
        /// AsyncLocal gives each asynchronous control flow its own handler value, so a handler set
        /// in one flow is not seen by unrelated flows.
        /// </summary>
        internal static AsyncLocal<RamphastosEventRegistrationHandler> EventRegistrationHandler =
            new AsyncLocal<RamphastosEventRegistrationHandler>();
    }

    internal partial class ServerToClientExecutionCache
    {
        static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(ServerToClientExecutionCache));

        /// <summary>
        /// Holds one batch of property deltas. These are the only items that mark a controller for
        /// a full refresh when the queue is over the limit.
        /// </summary>
        private class UpdateViewModelPropertiesCacheItem : ICacheItem
        {
            public readonly List<ChangeDeltaArgument> DeltaList;
            public readonly IRemoteControllerInternal Controller;
            public readonly ConnectionInfo ConnectionInfo;

            public UpdateViewModelPropertiesCacheItem(List<ChangeDeltaArgument> deltaList,
                IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
            {
                DeltaList = deltaList;
                Controller = controller;
                ConnectionInfo = connectionInfo;
            }
        }

        /// <summary>
        /// Items of this kind, and shared-object items, are dequeued without being sent when the
        /// over-limit path runs.
        /// </summary>
        private class UpdateViewModeCacheItem : ICacheItem
        {
            public readonly RamphastosViewModel ViewModel;
            public readonly IRemoteControllerInternal Controller;
            public readonly ConnectionInfo ConnectionInfo;

            public UpdateViewModeCacheItem(RamphastosViewModel viewModel,
                IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
            {
                ViewModel = viewModel;
                Controller = controller;
                ConnectionInfo = connectionInfo;
            }
        }

        private class UpdateSharedObjectCacheItem : ICacheItem
        {
            public readonly string Id;
            public readonly AdvancedNotifyingObject SharedObject;
            public readonly IRemoteControllerInternal Controller;
            public readonly ConnectionInfo ConnectionInfo;

            public UpdateSharedObjectCacheItem(string id, AdvancedNotifyingObject sharedObject,
                IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
            {
                Id = id;
                SharedObject = sharedObject;
                Controller = controller;
                ConnectionInfo = connectionInfo;
            }
        }

        private class ExecuteJavaScriptCommandCacheItem : ICacheItem
        {
            public readonly string RamphastosPath;
            public readonly string FunctionName;
            public readonly object[] Parameters;
            public readonly IRemoteControllerInternal Controller;
            public readonly ConnectionInfo ConnectionInfo;

            public ExecuteJavaScriptCommandCacheItem(string ramphastosPath, string functionName, object[] parameters,
                IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
            {
                RamphastosPath = ramphastosPath;
                FunctionName = functionName;
                Parameters = parameters;
                Controller = controller;
                ConnectionInfo = connectionInfo;
            }
        }

        /// <summary>
        /// Has no ConnectionInfo, so sending it passes only the URL and the controller.
        /// </summary>
        private class UpdateRoutingUrlCacheItem : ICacheItem
        {
            public readonly string RoutingUrl;
            public readonly IRemoteControllerInternal Controller;

            public UpdateRoutingUrlCacheItem(string routingURl, IRemoteControllerInternal controller)
            {
                RoutingUrl = routingURl;
                Controller = controller;
            }
        }
        
        private class RequestHtmlDomSnapshotCacheItem : ICacheItem
        {
            public readonly string ResultId;
            public readonly IRemoteControllerInternal Controller;
            
            public RequestHtmlDomSnapshotCacheItem(string resultId, IRemoteControllerInternal controller)
            {
                ResultId = resultId;
                Controller = controller;
            }
        }

        private RamphastosWebViewClient webViewClient;
        private IHubContext<RamphastosHub> hubContext;

        /// <summary>
        /// Stays null until the first Queue call, which creates it through EnsureInitialized.
        /// </summary>
        private ConcurrentQueue<ICacheItem> queue;

        private bool initialized = false;
        /// <summary>
        /// Holds the queue length seen at the previous tick. Zero means no baseline has been taken
        /// yet.
        /// </summary>
        private int lastCheckNumItems = 0;

        /// <summary>
        /// These two flags form a handshake. RequestAbortAsync sets the first one, and HandleAbort
        /// sets the second once the queue has been cleared.
        /// </summary>
        private bool abortRequested = false;
        private bool abortHandled = false;

        private static object staticLock = new object();

        private static bool staticInit = false;
        /// <summary>
        /// Used as a set of caches with pending work, with each instance as both key and value.
        /// Removal happens only in ExecuteTimer.
        /// </summary>
        private static ConcurrentDictionary<ServerToClientExecutionCache, ServerToClientExecutionCache> staticBag;
        private static System.Threading.Timer timer;

        /// <summary>
        /// Stops timer ticks from overlapping. The timer fires on schedule even while the previous
        /// async tick is still awaiting sends.
        /// </summary>
        private static bool executingTimerIteration = false;

        public ServerToClientExecutionCache(RamphastosWebViewClient webViewClient,
            IHubContext<RamphastosHub> hubContext)
        {
            this.webViewClient = webViewClient;
            this.hubContext = hubContext;
        }

        /// <summary>
        /// Runs static setup first so that staticBag exists before the caller's TryAdd. The
        /// instance check then uses double-checked locking on this, so the queue is created only
        /// once.
        /// </summary>
        private void EnsureInitialized(IRemoteControllerInternal controllerInternal)
        {
            // Ensure static initialization
            EnsureStaticInit();

            // Check if already initialized
            if (initialized)
                return;

            lock (this)
            {
                // Check again if already initialized
                if (initialized)
                    return;

                Logger.Info(
                    $"Initializing smart server to client update queueing due to heavy communication load for sessionId={controllerInternal.SessionId}.");

                queue = new ConcurrentQueue<ICacheItem>();
                initialized = true;
            }
        }

        /// <summary>
        /// Waits for the timer to clear the queue, polling every 100 ms. The counter allows 1001
        /// delays, about 100 seconds, before the exception is thrown. Only ExecuteSingleCache calls
        /// HandleAbort, so the wait ends only if this cache is in the static bag.
        /// </summary>
        public async Task RequestAbortAsync()
        {
            abortRequested = true;

            int i = 0;
            while (!abortHandled)
            {
                if (i > 1000)
                    throw new Exception("Failed to abort queue.");
                await Task.Delay(100);
                i++;
            }

            // Clears both flags together so that a later abort request starts the handshake from
            // the beginning.
            lock (this)
            {
                abortRequested = false;
                abortHandled = false;
            }
        }

        /// <summary>
        /// Clears every pending item, then sets abortHandled, which ends the polling loop in
        /// RequestAbortAsync.
        /// </summary>
        private void HandleAbort()
        {
            if (abortHandled)
                return;

            lock (this)
            {
                if (abortHandled)
                    return;

                queue.Clear();
                abortHandled = true;
            }
        }

        /// <summary>
        /// Sets up the shared bag and timer once per activation, using check, lock, check.
        /// DisposeSessionExecutionCache can reset staticInit so that this runs again.
        /// </summary>
        private static void EnsureStaticInit()
        {
            // Check if already initialized
            if (staticInit)
                return;

            lock (staticLock)
            {
                // Check if already initialized
                if (staticInit)
                    return;

                Logger.Debug("Activating sever to client execution cache");

                // Each activation creates a new bag. Disposal happens only after the bag has
                // stayed empty for the whole disposal time.
                staticBag = new ConcurrentDictionary<ServerToClientExecutionCache, ServerToClientExecutionCache>();

                // Converts the disposal time into a count of timer ticks. For example, 60 seconds
                // with a 100 ms interval gives 60 * 1000 / 100 = 600 ticks.
                maxNumIterationWithoutActionRequired = RamphastosWebConfig.ServerToClientCacheDisposalSeconds * 1000 /
                                                       RamphastosWebConfig.ServerToClientCacheSingleExecutionIntervalMilliseconds;
                // The first tick comes one interval after activation, and later ticks follow at
                // the same interval. The async lambda has no caller to observe failures, so
                // ExecuteTimer catches and logs its own exceptions.
                timer = new System.Threading.Timer(async (object x) => { await ExecuteTimer(); },
                    null, RamphastosWebConfig.ServerToClientCacheSingleExecutionIntervalMilliseconds,
                    RamphastosWebConfig.ServerToClientCacheSingleExecutionIntervalMilliseconds);

                staticInit = true;
            }
        }

        /// <summary>
        /// Stops the timer and clears staticInit, so that the next Queue call runs EnsureStaticInit
        /// again and creates a new bag and timer.
        /// </summary>
        static void DisposeSessionExecutionCache()
        {
            if (!staticInit)
                return;

            lock (staticLock)
            {
                if (!staticInit)
                    return;

                timer.Dispose();
                timer = null;

                staticInit = false;

                Logger.Debug("Deactivating sever to client execution cache");
            }
        }
        
        /// <summary>
        /// Set during static setup from the configured disposal time and tick interval.
        /// </summary>
        static int maxNumIterationWithoutActionRequired;
        /// <summary>
        /// Counts consecutive ticks that found the bag empty, and is reset to zero by any tick that
        /// finds at least one cache.
        /// </summary>
        private static int numIterationWithoutActionRequired;

        /// <summary>
        /// Skips a tick entirely if the previous one is still running. The flag is cleared in
        /// finally, so an exception does not block later ticks.
        /// </summary>
        private static async Task ExecuteTimer()
        {
            if (executingTimerIteration)
                return;

            lock (staticLock)
            {
                if (executingTimerIteration)
                    return;

                executingTimerIteration = true;
            }

            try
            {
                bool executedAny = false;
                // ConcurrentDictionary.Keys returns a snapshot, so removing entries inside the
                // loop is allowed. Caches are processed one after another, and each is awaited
                // before the next.
                foreach (var queue in staticBag.Keys)
                {
                    executedAny = true;
                    
                    // A removed cache returns to the bag on its next Queue call through TryAdd.
                    if (await ExecuteSingleCache(queue))
                        staticBag.TryRemove(queue, out _);
                }
                
                // executedAny counts caches that were present, not messages that were sent.
                if (!executedAny) //ok we really dont expect much activity, dispose cache
                {
                    #pragma warning disable
                    // The check runs before the increment. With a limit of 600, the counter is 600
                    // only at the 601st empty tick in a row, which is when disposal happens.
                    if (numIterationWithoutActionRequired >= maxNumIterationWithoutActionRequired)
                        DisposeSessionExecutionCache();
                    #pragma warning restore
                    
                    numIterationWithoutActionRequired++;
                }
                else
                {
                    numIterationWithoutActionRequired = 0;
                }
            }
            catch (Exception err)
            {
                Logger.Error("Error executing timer", err);
            }
            finally
            {
                executingTimerIteration = false;
            }
        }

        /// <summary>
        /// Returns false before the first enqueue, because the queue is created lazily.
        /// </summary>
        internal bool HasItems
        {
            get
            {
                if (queue == null)
                    return false;
                return queue.Count > 0;
            }
        }

        /// <summary>
        /// Returns true when the cache should leave the bag. Sending waits until the queue length
        /// stops changing. For example, tick one sees 5 items and records 5; tick two sees 8 and
        /// records 8; tick three sees 8 again, so the delta is 0 and the whole queue is sent.
        /// </summary>
        internal static async Task<bool> ExecuteSingleCache(ServerToClientExecutionCache serverToClientExecutionCache)
        {
            // Abort takes priority over sending. The queue is cleared and nothing pending is
            // delivered.
            if (serverToClientExecutionCache.abortRequested)
            {
                serverToClientExecutionCache.HandleAbort();
                return true; //Remove from cache bag
            }    
            
            
            
            //Normal behavior: The current number of items must exceed the last one (else do not execute), so that we can catch a continuous run of changes and the overall less move possible
            if (serverToClientExecutionCache.queue.Count == 0)
            {
                // An empty queue clears the baseline, so the next batch must settle over two ticks
                // before it is sent.
                serverToClientExecutionCache.lastCheckNumItems = 0;
                return true; // Nothing to do
            }
            else if (serverToClientExecutionCache.lastCheckNumItems == 0)
            {
                // Takes the first baseline only; sending needs a second tick with the same length.
                serverToClientExecutionCache.lastCheckNumItems = serverToClientExecutionCache.queue.Count;
                return false; // Nothing to do
            }
            else
            {
                var deltaSinceLastCheck =
                    serverToClientExecutionCache.queue.Count - serverToClientExecutionCache.lastCheckNumItems;

                if (deltaSinceLastCheck == 0) //OK, work off entire queue
                {
                    // Above the limit, property deltas are dropped and one full view refresh is sent
                    // per controller instead.
                    if (serverToClientExecutionCache.queue.Count > RamphastosWebConfig.ServerToClientCacheSingleExecuteLimit)
                    {
                        // A HashSet gives one full refresh per controller, however many delta
                        // batches that controller had queued.
                        var dirtyControllers = new HashSet<IRemoteControllerInternal>();
                        var otherItems = new List<ICacheItem>();
                        while (!serverToClientExecutionCache.queue.IsEmpty)
                        {
                            if (serverToClientExecutionCache.queue.TryDequeue(out var item))
                            {
                                // An abort during the drain returns at once. Refreshes and
                                // commands collected up to that point are not sent, and
                                // HandleAbort clears the rest of the queue.
                                if (serverToClientExecutionCache.abortRequested)
                                {
                                    serverToClientExecutionCache.HandleAbort();
                                    return true; //Remove from cache bag
                                }
                                
                                if (item is UpdateViewModelPropertiesCacheItem updateViewModelPropertiesCacheItem)
                                {
                                    // Only property-delta items mark a controller for refresh.
                                    // Commands the refresh does not carry are kept and sent
                                    // after it.
                                    dirtyControllers.Add(updateViewModelPropertiesCacheItem.Controller);
                                }
                                else if (item is ExecuteJavaScriptCommandCacheItem ||
                                         item is UpdateRoutingUrlCacheItem ||
                                         item is RequestHtmlDomSnapshotCacheItem)
                                {
                                    // Commands and requests keep their relative order and are sent
                                    // only after all refreshes are done.
                                    otherItems.Add(item);
                                }
                            }
                        }

                        //Instead of sending partial updates, send full update instead. Faster not to render all these update deltas client-side 
                        foreach (var dirtyController in dirtyControllers)
                        {
                            // Each refresh uses a default ClientConnectionConfig and the
                            // controller's WindowModel, sent to the connections
                            // GetConnectionsToNotify returns for that controller with a null
                            // second argument.
                            var config = new ClientConnectionConfig();
                            await serverToClientExecutionCache.hubContext.CallRun(dirtyController.WindowModel, config,
                                SessionCache.SessionConnectionManager.GetConnectionsToNotify(
                                    (IRemoteController)dirtyController, null));
                        }
                        
                        foreach (var otherItem in otherItems)
                        {
                            await SendAsync(serverToClientExecutionCache.webViewClient, otherItem);
                        }

                        // Anything enqueued while the refreshes were being awaited stays queued
                        // and the cache remains in the bag for a later tick.
                        if (!serverToClientExecutionCache.queue.IsEmpty)
                        {
                            // Clearing the baseline makes the leftover items settle over two ticks
                            // again before they are sent.
                            serverToClientExecutionCache.lastCheckNumItems = 0;
                            return false;
                        }
                    }
                    else
                    {
                        // Sends items one at a time in enqueue order, awaiting each one. The loop
                        // checks IsEmpty on every pass, so items enqueued while sending are also
                        // drained.
                        while (!serverToClientExecutionCache.queue.IsEmpty)
                        {
                            // Abort is checked before each dequeue, so at most the send already in
                            // progress completes after a request.
                            if (serverToClientExecutionCache.abortRequested)
                            {
                                serverToClientExecutionCache.HandleAbort();
                                return true; //Remove from cache bag
                            }
                            
                            if (serverToClientExecutionCache.queue.TryDequeue(out var item))
                            {
                                await SendAsync(serverToClientExecutionCache.webViewClient, item);
                            }
                        }
                    }

                    if (Logger.IsDebugEnabled())
                        Logger.Debug($"Worked off action cache");

                    return true; //Remove from cache bag
                }
                else
                {
                    // The queue is still growing, so the current length becomes the baseline and
                    // sending waits for a later tick.
                    serverToClientExecutionCache.lastCheckNumItems = serverToClientExecutionCache.queue.Count;
                    return false; //nothing done yet
                }
            }
        }
        /// <summary>Sends one queued item to the client with the call that its kind needs.</summary>
        private static async Task SendAsync(RamphastosWebViewClient webViewClient, ICacheItem item)
        {
            // An item of any type not listed here falls through every branch, and nothing is sent
            // for it.
            if (item is UpdateViewModelPropertiesCacheItem updateViewModelPropertiesCacheItem)
            {
                await webViewClient.SendUpdateViewModelProperties(
                    updateViewModelPropertiesCacheItem.DeltaList,
                    updateViewModelPropertiesCacheItem.Controller,
                    updateViewModelPropertiesCacheItem.ConnectionInfo);
            }
            else if (item is UpdateViewModeCacheItem updateViewModeCacheItem)
            {
                await webViewClient.SendUpdateViewModel(
                    updateViewModeCacheItem.ViewModel,
                    updateViewModeCacheItem.Controller,
                    updateViewModeCacheItem.ConnectionInfo);
            }
            else if (item is UpdateSharedObjectCacheItem updateSharedObjectCacheItem)
            {
                await webViewClient.SendUpdateSharedObject(
                    updateSharedObjectCacheItem.Id,
                    updateSharedObjectCacheItem.SharedObject,
                    updateSharedObjectCacheItem.Controller,
                    updateSharedObjectCacheItem.ConnectionInfo);
            }
            else if (item is ExecuteJavaScriptCommandCacheItem executeJavaScriptCommandCacheItem)
            {
                await webViewClient.SendExecuteJavaScriptCommand(
                    executeJavaScriptCommandCacheItem.RamphastosPath,
                    executeJavaScriptCommandCacheItem.FunctionName,
                    executeJavaScriptCommandCacheItem.Parameters,
                    executeJavaScriptCommandCacheItem.Controller,
                    executeJavaScriptCommandCacheItem.ConnectionInfo);
            }
            else if (item is UpdateRoutingUrlCacheItem updateRoutingUrlCacheItem)
            {
                // Routing and snapshot items carry no ConnectionInfo, so only the value and the
                // controller are passed on.
                await webViewClient.SendUpdateRoutingUrl(
                    updateRoutingUrlCacheItem.RoutingUrl,
                    updateRoutingUrlCacheItem.Controller);
            }
            else if (item is RequestHtmlDomSnapshotCacheItem requestHtmlDomSnapshotCacheItem)
            {
                await webViewClient.SendRequestHtmlDomSnapshot(
                    requestHtmlDomSnapshotCacheItem.ResultId,
                    requestHtmlDomSnapshotCacheItem.Controller);
            }
        }


        /// <summary>
        /// EnsureInitialized must run before Enqueue, because the queue and staticBag do not exist
        /// until it has run. The same pattern is used in every Queue method below.
        /// </summary>
        public void QueueUpdateViewModelProperties(List<ChangeDeltaArgument> deltaList,
            IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
        {
            EnsureInitialized(controller);

            queue.Enqueue(new UpdateViewModelPropertiesCacheItem(deltaList, controller, connectionInfo));
            // Keyed by the instance itself, so repeated enqueues register the cache only once. The
            // add fails harmlessly while the cache is already in the bag.
            staticBag.TryAdd(this, this);
        }

        public void QueueUpdateViewModel(RamphastosViewModel viewModel, IRemoteControllerInternal controller,
            ConnectionInfo connectionInfo)
        {
            EnsureInitialized(controller);

            // Queues a whole view model. The below-limit path sends it as is, but the over-limit
            // path discards it.
            queue.Enqueue(new UpdateViewModeCacheItem(viewModel, controller, connectionInfo));
            staticBag.TryAdd(this, this);
        }

        public void QueueUpdateSharedObject(string id, AdvancedNotifyingObject sharedObject,
            IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
        {
            EnsureInitialized(controller);

            // Shared-object updates follow the same rules as view model items, and are also
            // discarded on the over-limit path.
            queue.Enqueue(new UpdateSharedObjectCacheItem(id, sharedObject, controller, connectionInfo));
            staticBag.TryAdd(this, this);
        }

        public void QueueExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters,
            IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
        {
            EnsureInitialized(controller);

            // Parameters are stored as the array reference, so the values are read when the item
            // is sent, not when it is queued.
            queue.Enqueue(
                new ExecuteJavaScriptCommandCacheItem(ramphastosPath, functionName, parameters, controller,
                    connectionInfo));
            staticBag.TryAdd(this, this);
        }

        public void QueueUpdateRoutingUrl(string routingUrl, IRemoteControllerInternal controller)
        {
            EnsureInitialized(controller);

            // Routing updates are kept on the over-limit path and sent after the full refreshes.
            queue.Enqueue(new UpdateRoutingUrlCacheItem(routingUrl, controller));
            staticBag.TryAdd(this, this);
        }
        
        public void QueueRequestHtmlDomSnapshot(string resultId, IRemoteControllerInternal controller)
        {
            EnsureInitialized(controller);

            // Snapshot requests, like routing updates, survive the over-limit path, where they are
            // sent after the refreshes in queue order.
            queue.Enqueue(new RequestHtmlDomSnapshotCacheItem(resultId, controller));
            staticBag.TryAdd(this, this);
        }
    }
}
