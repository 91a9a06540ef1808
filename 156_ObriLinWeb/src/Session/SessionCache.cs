/*
 * Sits in front of a configured session provider and hands out CachedSessionAccess objects that
 * keep a session's container live while requests use it. Unless the configured provider is itself
 * SessionProviderInMemory, an extra in-memory layer holds loaded containers so repeated accesses
 * skip the backing store. GetCachedSessionAccess registers each access in accessMemory, and
 * Release removes it and writes the container back. When the last access for a session goes, the
 * session leaves the in-memory layer at once or is queued for a timer sweep after
 * InMemoryCacheTimeoutSeconds. A static instance is built from ApplicationDefinition when the type
 * is first used, and it pushes view-model updates to SignalR clients when the provider raises sync
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Web.Events;
using ObriLin.Web.Exceptions;
using ObriLin.Web.Extensions;
using ObriLin.Web.Session.SessionProviders;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Concurrent;

namespace ObriLin.Web.Session
{
    /// <summary>
    /// A session cache shared among all user instances on a server.
    /// </summary>
    public class SessionCache : ISessionProvider, IDisposable, ISessionCache
    {
        /// <summary>
        /// Backing store created from ApplicationDefinition; every read falls through to it when
        /// the in-memory layer has no copy, and every write-back ends here.
        /// </summary>
        readonly BelvanoSessionProvider sessionProvider;
        /// <summary>
        /// Non-null only when the backing provider also implements ISyncingSessionProvider; the
        /// static setup subscribes to its ViewModelChanged event only in that case.
        /// </summary>
        readonly ISyncingSessionProvider syncingSessionProvider;
        /// <summary>
        /// Maps a session id to the accesses currently open on it. The list object itself is the
        /// lock guarding its contents, so code adding or removing accesses must lock it first.
        /// </summary>
        readonly ConcurrentDictionary<string, List<CachedSessionAccess>> accessMemory = new ConcurrentDictionary<string, List<CachedSessionAccess>>();

        static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(SessionCache));

        /// <summary>
        /// Local cache of loaded containers; it is null when the backing provider is already
        /// SessionProviderInMemory, so every use is guarded by usingInMemorySessionProvider.
        /// </summary>
        readonly SessionProviderInMemory inMemorySessionProvider;
        readonly bool usingInMemorySessionProvider;

        /// <summary>
        /// Periodic sweep timer, created lazily by OnFirstSessionCreation and only when a positive
        /// timeout is configured over a non-memory backing store.
        /// </summary>
        System.Threading.Timer timer;
        /// <summary>
        /// Cleared the first time any session id gets a new access list, so the timer is started
        /// once.
        /// </summary>
        bool isFirstSession;

        /// <summary>
        /// Session id to the UTC time its last access was released; entries wait here until the
        /// sweep finds them older than the timeout or a new access cancels them.
        /// </summary>
        readonly Dictionary<string, DateTime> sessionsToBeEventuallyRemovedFromCache = new Dictionary<string, DateTime>();
        readonly object sessionsToBeEventuallyRemovedFromCacheLock = new object();
        /// <summary>
        /// Serializes first loads into the in-memory layer so two threads cannot both fetch the
        /// same session from the backing store and cache different copies.
        /// </summary>
        readonly object inMemoryLoadLock = new object();

        #region Static

        /// <summary>
        /// Set by the static constructor; stays null if creating the provider threw, since the
        /// exception is only logged.
        /// </summary>
        internal static SessionCache Instance { get; private set; }

        internal static SessionConnectionManager SessionConnectionManager { get; private set; }

        static SessionCache()
        {
            // Runs once, the first time the type is touched, so the provider type and parameters
            // in ApplicationDefinition must already be set by then.
            InitSessionCache();
        }

        static void InitSessionCache()
        {
            try
            {
                Instance = CreateSessionCacheInstance();
                SessionConnectionManager = new SessionConnectionManager(Instance);

                // Must follow the Instance assignment, because the subscription reads Instance and
                // the handler uses Instance and SessionConnectionManager.
                TryInitSyncedSessionProvider();
            }
            catch (Exception e)
            {
                Logger.Error("Session Provider could not be instanced. Make sure to use the correct signature of ApplicationDefinition.SetSessionProvider().", e);
            }
        }

        internal ISyncingSessionProvider SyncingSessionProvider
        {
            get
            {
                return syncingSessionProvider;
            }
        }

        static void TryInitSyncedSessionProvider()
        {
            if (Instance.SyncingSessionProvider != null)
            {
                Instance.SyncingSessionProvider.ViewModelChanged += (e) =>
                {
                    // Opening an access loads the session into the cache if needed and registers
                    // it, so the container stays in memory while the new view model is built; the
                    // using block disposes it afterwards.
                    using (var access = Instance.GetCachedSessionAccess(e.SessionId))
                    {
                        if (access == null)
                        {
                            return;
                        }

                        // Builds a fresh view model from the default window controller using the
                        // sync parameters carried by the event.
                        var newModel = access.SessionContainer.GetDefaultWindowController(null).GetViewModel(e.SyncParams);

                        var serializedViewModel = newModel.SerializeForClient();

                        // Resolved on each event from the application's service provider rather
                        // than stored, since this handler is set up in a static context.
                        IHubContext<RamphastosHub> onTheFlyHubContext = ObriLin.Web.Extensions.ServiceCollectionExtensions.ServiceProvider.GetService<IHubContext<RamphastosHub>>();

                        // Sends the same serialized model to every connection of the session.
                        // ForEach takes an Action, so each send runs as its own async callback and
                        // the handler does not wait for them.
                        SessionConnectionManager.GetSessionConnections(e.SessionId).ConnectionIds.ForEach(async connectionId =>
                        {
                            await onTheFlyHubContext.Clients.Client(connectionId).SendAsync("UpdateViewModel", serializedViewModel);
                        });
                    }
                };
            }
        }

        #endregion

        #region Lifecycle

        public SessionCache(BelvanoSessionProvider sessionProvider)
        {
            // The timer is started later, when the first access list is created, not here.
            this.isFirstSession = true;

            // When the backing store is already in memory, no second in-memory layer is created
            // and inMemorySessionProvider stays null.
            if(sessionProvider is SessionProviderInMemory)
            {
                this.usingInMemorySessionProvider = true;
            }
            else
            {
                this.usingInMemorySessionProvider = false;
                inMemorySessionProvider = new SessionProviderInMemory();
            }

            // A plain cast that yields null for providers without sync support.
            this.syncingSessionProvider = sessionProvider as ISyncingSessionProvider;
            this.sessionProvider = sessionProvider;
        }

        /// <summary>
        /// Returns null instead of throwing when loading fails or yields no container, so callers
        /// must check the result. A successful call must be paired with Release, or the access
        /// count never returns to zero.
        /// </summary>
        public CachedSessionAccess GetCachedSessionAccess(string sessionId)
        {
            Logger.IfDebug(() => Logger.Debug($"Request for CachedSessionAccess with sessionId='{sessionId}'. ServerIdentifier='{RamphastosHub.ServerIdentifier}'"));

            try
            {
                ISessionContainer controller = LoadSessionContainer(sessionId);

                if (controller == null)
                {
                    Logger.Error("The sessionController was null, this is an invalid state.");
                    return null;
                }

                var access = new CachedSessionAccess(this, sessionId, controller);

                AddAccess(sessionId, access);

                // A new access cancels any pending eviction. Example: released at 10s with a 30s
                // timeout and reopened at 20s, the entry is removed and the sweep will not drop
                // the session.
                if(RamphastosWebConfig.InMemoryCacheTimeoutSeconds > 0)
                {
                    lock (sessionsToBeEventuallyRemovedFromCacheLock)
                    {
                        if (sessionsToBeEventuallyRemovedFromCache.ContainsKey(sessionId))
                        {
                            sessionsToBeEventuallyRemovedFromCache.Remove(sessionId);
                        }
                    }
                }

                return access;
            }
            catch (Exception e)
            {
                Logger.Error($"Exception when loading the session '{sessionId}'", e);
                return null;
            }
        }

        /// <summary>
        /// Removes one access and saves the container. When it was the last access, the session is
        /// dropped from the in-memory layer now or queued for the timed sweep.
        /// </summary>
        internal void Release(CachedSessionAccess access)
        {
            // The container's id can differ from the id the access was opened with if the session
            // id was switched meanwhile; bookkeeping still uses the original access.SessionId.
            if(access.SessionId != access.SessionContainer.SessionId)
            {
                Logger.IfDebug(() => Logger.Debug($"Releasing CachedSessionAccess started with sessionId='{access.SessionId}' (controller has sessionId='{access.SessionContainer.SessionId}' in the meantime)"));
            }
            else
            {
                Logger.IfDebug(() => Logger.Debug($"Releasing CachedSessionAccess with sessionId='{access.SessionId}'"));
            }

            List<CachedSessionAccess> accesses;

            try
            {
                // The ConcurrentDictionary indexer throws KeyNotFoundException for an unknown id,
                // which is turned into a logged error and an early return.
                accesses = accessMemory[access.SessionId];
            }
            catch (KeyNotFoundException)
            {
                Logger.Error("Could not find an access with key " + access.SessionId);
                return;
            }

            // Holding the list's lock across the write-back makes a concurrent AddAccess for the
            // same session wait until the container is saved.
            lock (accesses)
            {
                accessMemory[access.SessionId].Remove(access);

                if (!access.SessionContainer.BlockFromCaching)
                {
                    try
                    {
                        // Containers flagged BlockFromCaching are never written back. A
                        // SessionInvalidException makes the session stop instead of staying cached
                        // in a bad state.
                        WriteToSessionProvider(access.SessionId, access.SessionContainer);
                    }
                    catch (SessionInvalidException e)
                    {
                        Logger.Error($"Attempted to save invalid session with sessionId={access.SessionId}. Will trigger deletion of that session.", e);
                        StopSession(access.SessionId);
                    }
                }

                if (accessMemory[access.SessionId].Count == 0)
                {
                    // With no timeout, or when the backing store is already in memory, there is
                    // nothing to linger for, so removal is immediate.
                    if(usingInMemorySessionProvider || RamphastosWebConfig.InMemoryCacheTimeoutSeconds <= 0)
                    {
                        RemoveFromInMemoryCachingLayer(access.SessionId);
                    }
                    else
                    {
                        lock (sessionsToBeEventuallyRemovedFromCacheLock)
                        {
                            // Keeps the earliest release time if the id is already queued, so
                            // repeated releases do not push eviction further out.
                            if (!sessionsToBeEventuallyRemovedFromCache.ContainsKey(access.SessionId))
                            {
                                sessionsToBeEventuallyRemovedFromCache.Add(access.SessionId, DateTime.UtcNow);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the container from the in-memory layer, raising SessionRemovedFromCache, and
        /// forgets the access list for the session.
        /// </summary>
        private void RemoveFromInMemoryCachingLayer(string sessionId)
        {
            Logger.IfDebug(() => Logger.Debug($"Removing session from in-memory caching layer, sessionId='{sessionId}'"));

            RemoveFromMemoryCache(sessionId);

            List<CachedSessionAccess> listContainer;
            accessMemory.TryRemove(sessionId, out listContainer);
        }

        void AddAccess(string sessionId, CachedSessionAccess access)
        {
            // Check and insert happen in one step, so only one thread adds the list for a session.
            if (accessMemory.TryAdd(sessionId, new List<CachedSessionAccess>(1)))
            {
                Logger.IfDebug(() => Logger.Debug($"Adding session to in-memory caching layer sessionId='{sessionId}'"));

                if(isFirstSession == true)
                {
                    isFirstSession = false;
                    OnFirstSessionCreation();
                }
            }

            if (accessMemory.TryGetValue(sessionId, out List<CachedSessionAccess> container))
            {
                lock (container)
                {
                    container.Add(access);
                }
            }
        }

        void OnFirstSessionCreation()
        {
            if(usingInMemorySessionProvider == false && RamphastosWebConfig.InMemoryCacheTimeoutSeconds > 0)
            {
                // Due time and period both equal the timeout in milliseconds. Sweeps check age
                // only when they run, so with a 30s timeout a session released 5s after a tick is
                // older than 30s only at the second tick after that and leaves 55s after release.
                timer = new System.Threading.Timer(RemoveSessionsFromInMemoryCachingLayer, null, RamphastosWebConfig.InMemoryCacheTimeoutSeconds * 1000, RamphastosWebConfig.InMemoryCacheTimeoutSeconds * 1000);
            }
        }

        /// <summary>
        /// Checks the in-memory layer first; on a miss it loads from the backing store, logs if the
        /// container has no WindowProvider and caches it in memory before returning it.
        /// </summary>
        ISessionContainer LoadSessionContainer(string sessionId)
        {
            if (usingInMemorySessionProvider)
            {
                return sessionProvider.LoadSession(sessionId);
            }

            lock (inMemoryLoadLock)
            {
                if (!inMemorySessionProvider.SessionExists(sessionId))
                {
                    var sessionContainer = sessionProvider.LoadSession(sessionId);
                    CheckContainerConsistency(sessionId, sessionContainer);
                    inMemorySessionProvider.CacheSession(sessionId, sessionContainer);
                    return sessionContainer;
                }
                else
                {
                    return inMemorySessionProvider.LoadSession(sessionId);
                }
            }
        }

        void RemoveFromMemoryCache(string sessionId)
        {
            if (!usingInMemorySessionProvider)
            {
                inMemorySessionProvider.DeleteSessionInMemory(sessionId);
                OnSessionRemovedFromCache(new SessionEventArgs(sessionId));
            }
        }

        /// <summary>
        /// Does nothing in pure in-memory mode, because the container object in the provider is the
        /// one already being changed.
        /// </summary>
        void WriteToSessionProvider(string sessionId, ISessionContainer container)
        {
            if (usingInMemorySessionProvider)
            {
                return;
            }

            CheckContainerConsistency(sessionId, container);

            sessionProvider.CacheSession(sessionId, container);
        }

        /// <summary>
        /// Returns null when the session has no access list at all, which is different from 0: a
        /// list that emptied and is waiting for the timed sweep still reports 0.
        /// </summary>
        public int? AccessCount(string sessionId)
        {
            if (accessMemory.ContainsKey(sessionId))
            {
                return accessMemory[sessionId].Count;
            }

            return null;
        }

        public bool SessionExists(string sessionId)
        {
            return sessionProvider.SessionExists(sessionId);
        }

        public ISessionContainer LoadSession(string sessionId)
        {
            Logger.IfDebug(() => Logger.Debug($"Loading session controller for session with sessionId='{sessionId}'"));
            return sessionProvider.LoadSession(sessionId);
        }

        /// <summary>
        /// Only logs a missing WindowProvider; it never throws, so loading and saving go on.
        /// </summary>
        static void CheckContainerConsistency(string sessionId, ISessionContainer container)
        {
            if (container.ApplicationModel.WindowProvider == null)
            {
                string msg = $"WindowProvider was null for sessionId='{sessionId}'";
                Logger.Error(msg);
            }
        }

        /// <summary>
        /// Writes to the backing store first, then refreshes the in-memory copy only when one
        /// already exists; a session not yet loaded into memory is not added here.
        /// </summary>
        public void CacheSession(string sessionId, ISessionContainer container)
        {
            if (container.BlockFromCaching)
            {
                Logger.IfDebug(() => Logger.Debug($"Session controller caching is blocked for session with sessionId=='{sessionId}'"));
                return;
            }

            CheckContainerConsistency(sessionId, container);

            Logger.IfDebug(() => Logger.Debug($"Caching session controller for session with sessionId='{sessionId}'"));
            sessionProvider.CacheSession(sessionId, container);
            
            // Write any changes of the cached session to the in-memory caching layer
            if (!usingInMemorySessionProvider)
            {
                if (inMemorySessionProvider.SessionExists(sessionId))
                {
                    inMemorySessionProvider.CacheSession(sessionId, container);
                }
            }
        }

        /// <summary>
        /// Subscribers are told about the new id before the old session is stopped, with
        /// application stop logic run but command execution left uncancelled.
        /// </summary>
        public void SwitchSessionId(string oldSessionId, string newSessionId, object reason)
        {
            OnSessionIdChange(new SessionIdChangeEventArgs(oldSessionId, newSessionId, reason));
            StopSession(oldSessionId, true, false);
        }

        public void DeleteAllSessions()
        {
            Logger.IfDebug(() => Logger.Debug("Deleting all sessions"));
            sessionProvider.DeleteAllSessions();
        }

        public void StopSession(string sessionId, bool executeApplicationStopLogic = true, bool cancelCommandExecution = true)
        {
            // Delete the session from any possible caching layers
            if (usingInMemorySessionProvider)
            {
                try
                {
                    sessionProvider.StopSession(sessionId, executeApplicationStopLogic, cancelCommandExecution);
                }
                catch (Exception e)
                {
                    Logger.Error("Exception while trying to delete session", e);
                }
            }
            else if (inMemorySessionProvider.SessionExists(sessionId))
            {
                inMemorySessionProvider.StopSession(sessionId, executeApplicationStopLogic, cancelCommandExecution);
            }
            else
            {
                try
                {
                    sessionProvider.StopSession(sessionId, executeApplicationStopLogic, cancelCommandExecution);
                }
                catch (Exception e)
                {
                    Logger.Error("Exception while trying to delete session", e);
                }
            }

            OnSessionStopped(new SessionEventArgs(sessionId));
        }

        public int NumSessions()
        {
            return sessionProvider.NumSessions();
        }

        /// <summary>
        /// Counts only the extra in-memory layer, which exists only when the backing store is not
        /// SessionProviderInMemory.
        /// </summary>
        public int NumSessionInMemoryCachingLayer()
        {
            return inMemorySessionProvider.NumSessions();
        }

        public int NumSessionInAccessCache()
        {
            return accessMemory.Count;
        }

        public int NumConnections()
        {
            return SessionConnectionManager.TotalNumConnection();
        }

        /// <summary>
        /// In pure in-memory mode the backing store is the cache, so its existence check answers
        /// the question.
        /// </summary>
        public bool SessionInCache(string sessionId)
        {
            if (usingInMemorySessionProvider)
            {
                return sessionProvider.SessionExists(sessionId);
            }
            else
            {
                return inMemorySessionProvider.SessionExists(sessionId);
            }
        }

        /// <summary>
        /// Creates the provider type named in ApplicationDefinition through Activator, copying the
        /// configured parameters into an object array so the constructor matching them is chosen.
        /// The result must derive from BelvanoSessionProvider or the cast throws.
        /// </summary>
        public static SessionCache CreateSessionCacheInstance()
        {
            BelvanoSessionProvider sessionProvider;

            if (ApplicationDefinition.SessionProviderParameters != null)
            {
                object[] parameters = new object[ApplicationDefinition.SessionProviderParameters.Length];
                for (int i = 0; i < ApplicationDefinition.SessionProviderParameters.Length; i++)
                {
                    parameters[i] = ApplicationDefinition.SessionProviderParameters[i];
                }

                sessionProvider = (BelvanoSessionProvider) Activator.CreateInstance(ApplicationDefinition.SessionProviderType, parameters);
            }
            else
            {
                sessionProvider = (BelvanoSessionProvider) Activator.CreateInstance(ApplicationDefinition.SessionProviderType);
            }

            var factory = new SessionCache(sessionProvider);

            return factory;
        }

        /// <summary>
        /// Disposes the backing store only when it implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            var disposable = sessionProvider as IDisposable;
            disposable?.Dispose();
        }

        #endregion

        #region Events

        public event SessionEventHandler SessionStopped;

        /// <summary>
        /// All raisers here log and swallow handler exceptions so a failing subscriber cannot break
        /// the caller, such as StopSession or an eviction.
        /// </summary>
        protected virtual void OnSessionStopped(SessionEventArgs eventArgs)
        {
            try
            {
                if (SessionStopped != null)
                {
                    SessionStopped(this, eventArgs);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error while trying to fire SessionStopped event", e);
            }
        }

        public event SessionEventHandler SessionRemovedFromCache;

        protected virtual void OnSessionRemovedFromCache(SessionEventArgs eventArgs)
        {
            try
            {
                if (SessionRemovedFromCache != null)
                {
                    SessionRemovedFromCache(this, eventArgs);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error while trying to fire SessionRemovedFromCache event", e);
            }
        }

        public event SessionIdChangedEventHandler ApplicationModelTransitionCompleted;

        public event SessionIdChangedEventHandler SessionIdChanged;

        protected virtual void OnSessionIdChange(SessionIdChangeEventArgs eventArgs)
        {
            try
            {
                if (SessionIdChanged != null)
                {
                    SessionIdChanged(this, eventArgs);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error while trying to fire SessionIdChanged event", e);
            }
        }

        /// <summary>
        /// Public, unlike the other raisers, so code outside this class decides when a transition
        /// counts as completed.
        /// </summary>
        public virtual void OnApplicationModelTransitionCompleted(SessionIdChangeEventArgs eventArgs)
        {
            try
            {
                if (ApplicationModelTransitionCompleted != null)
                {
                    ApplicationModelTransitionCompleted(this, eventArgs);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error while trying to fire ApplicationModelTransitionCompleted event", e);
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Timer callback: under the same lock that GetCachedSessionAccess uses to cancel
        /// evictions, it evicts every queued session released more than the timeout ago. ToList
        /// takes a snapshot so entries can be removed during the loop.
        /// </summary>
        void RemoveSessionsFromInMemoryCachingLayer(object state)
        {
            lock(sessionsToBeEventuallyRemovedFromCacheLock)
            {
                if (timer != null)
                {
                    foreach (var key in sessionsToBeEventuallyRemovedFromCache.ToList())
                    {
                        if (DateTime.UtcNow.Subtract(key.Value).TotalSeconds > RamphastosWebConfig.InMemoryCacheTimeoutSeconds)
                        {
                            RemoveFromInMemoryCachingLayer(key.Key);
                            sessionsToBeEventuallyRemovedFromCache.Remove(key.Key);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
