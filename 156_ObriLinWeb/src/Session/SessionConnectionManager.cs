/*
 * Tracks which connections belong to which session and window, keeping two concurrent maps:
 * session id to SessionConnections, and connection id back to the SessionConnections that owns it.
 * AddConnectionIdToSession fills both maps and starts the periodic timers when the first session
 * entry is created. TryRemoveConnection goes through RemoveConnectionFromSession, which either
 * stops a session with no connections at once (when ServerSessionTimeoutSeconds is 0), schedules
 * it for delayed deletion, or queues it for an orphan-window check. Three timer callbacks then
 * stop disconnected or pending-reconnect sessions through SessionCache once their timeout has
 * passed, remove orphaned windows, and drop connections of windows that are no longer alive. The
 * deletion and orphan-check lists are shared between callers and timer threads, and they are
 * modified only while an AsyncLock is held.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NeoSmart.AsyncLock;
using ObriLin.Core.Logging;
using ObriLin.Core.Utils;
using ObriLin.Web.Exceptions;
using ObriLin.Web.Session;
using ObriLin.Web.Throttling;

namespace ObriLin.Web.Session;

/// <summary>
/// Besides managing connections, the manager is itself a lock object: GetLockObject hands it out
/// when no SessionConnections exists for a session id.
/// </summary>
internal class SessionConnectionManager : RamphastosSessionLockObject
{
    /// <summary>
    /// Set while a CheckForDeadConnection pass is working, so that a timer tick arriving during a
    /// slow pass returns at once. It is read and written only under checkForDeadConnectionLock.
    /// </summary>
    private bool checkForDeadConnectionsRunning;

    /// <summary>
    /// Session id to its connections. Entries are created in AddConnectionIdToSession and removed
    /// only by TryRemoveSessionId, so a session with zero connections keeps its entry until then.
    /// </summary>
    private readonly ConcurrentDictionary<string, SessionConnections> sessionConnections =
        new ConcurrentDictionary<string, SessionConnections>();

    /// <summary>
    /// Reverse index from connection id to its owning SessionConnections. A connection maps to
    /// exactly one session; AddConnectionIdToSession overwrites the entry when a connection shows
    /// up for another session.
    /// </summary>
    private readonly ConcurrentDictionary<string, SessionConnections> connectionSession =
        new ConcurrentDictionary<string, SessionConnections>();

    /// <summary>
    /// Sessions left with zero connections that wait until ServerSessionTimeoutSeconds have passed
    /// since DisconnectedTime. CleanUpOrphanSessions drains it, and a reconnect in
    /// AddConnectionIdToSession takes the id out again.
    /// </summary>
    private readonly List<string> sessionsToBeDeletedEventually = new List<string>();
    /// <summary>
    /// Sessions in PendingReconnect status that had no connections left. CleanUpPendingSessions
    /// drains them using PendingReconnectSessionTimeoutSeconds.
    /// </summary>
    private readonly List<string> pendingSessionsToBeDeletedEventually = new List<string>();
    /// <summary>
    /// Sessions that lost a connection but still have others. CheckForOrphanWindowModels processes
    /// this list and then clears it.
    /// </summary>
    private readonly List<string> sessionsToBeCheckedForOrphanedWindows = new List<string>();

    /// <summary>
    /// Guards both deletion lists, including the add, remove and timeout loops on them.
    /// </summary>
    private readonly AsyncLock sessionsToBeDeletedEventuallyLock = new AsyncLock();
    private readonly AsyncLock sessionsToBeCheckedForOrphanedWindowsLock = new AsyncLock();

    private readonly SessionCache sessionCache;
    private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger<SessionConnections>();
    /// <summary>
    /// The three timers stay null when their configured timeout is 0 or less. The callbacks test
    /// for null before doing their scheduled work.
    /// </summary>
    private System.Threading.Timer? timerCleanUpOrphanSessions;
    private System.Threading.Timer? timerCleanUpPendingSessions;
    private System.Threading.Timer? timerCheckForDeadConnections;

    private readonly AsyncLock checkForDeadConnectionLock = new AsyncLock();

    /// <summary>
    /// Serialises EnsureTimersRunning, so that concurrent first sessions create the timers only
    /// once.
    /// </summary>
    private readonly AsyncLock timerLock = new AsyncLock();
    
    /// <summary>
    /// Records a connection id each time the connection is moved from one session to another. The
    /// constructor receives 100. AddConnectionIdToSession throws once Count for an id exceeds 10.
    /// </summary>
    private readonly RingMemory<string> connectionCorruptionDetectionRingMemory = new (100);

    private bool isFirstSession;

    public SessionConnectionManager(SessionCache sessionCache)
    {
        this.sessionCache = sessionCache;
        this.isFirstSession = true;
    }

    /// <summary>
    /// The timer due time and period are both the timeout converted to milliseconds. For example,
    /// ServerSessionTimeoutSeconds = 300 gives a first tick after 300000 ms and then a tick every
    /// 300000 ms. EnsureTimersRunning calls this at most once.
    /// </summary>
    internal void OnFirstSessionCreation()
    {
        if (RamphastosWebConfig.ServerSessionTimeoutSeconds > 0)
        {
            timerCleanUpOrphanSessions =
                new Timer(CleanUpOrphanSessions, null,
                    RamphastosWebConfig.ServerSessionTimeoutSeconds * 1000,
                    RamphastosWebConfig.ServerSessionTimeoutSeconds * 1000);
        }
        
        if (RamphastosWebConfig.PendingReconnectSessionTimeoutSeconds > 0)
        {
            timerCleanUpPendingSessions =
                new Timer(CleanUpPendingSessions, null,
                    RamphastosWebConfig.PendingReconnectSessionTimeoutSeconds * 1000,
                    RamphastosWebConfig.PendingReconnectSessionTimeoutSeconds * 1000);
        }

        if (RamphastosWebConfig.ConnectionKeepAliveTimeoutSeconds > 0)
        {
            timerCheckForDeadConnections =
                new Timer(CheckForDeadConnection, null,
                    RamphastosWebConfig.ConnectionKeepAliveTimeoutSeconds * 1000,
                    RamphastosWebConfig.ConnectionKeepAliveTimeoutSeconds * 1000);
        }
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unknown session id throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    internal SessionConnections GetSessionConnections(string sessionId)
    {
        return sessionConnections[sessionId];
    }
    
    internal void SetSessionStatus(string sessionId, ConnectionStatus status)
    {
        if (sessionConnections.TryGetValue(sessionId, out var sessionCons))
        {
            sessionCons.Status = status;
        }
    }

    internal ConnectionStatus GetSessionStatus(string sessionId)
    {
        if (sessionConnections.TryGetValue(sessionId, out var sessionCons))
        {
            return sessionCons.Status;
        }

        return ConnectionStatus.Unknown;
    }

    /// <summary>
    /// For an unknown session, the method returns DateTime.MinValue. The cleanup loops then compute
    /// an elapsed time far beyond any timeout and stop that session on their next tick.
    /// </summary>
    internal DateTime GetDisconnectedTime(string sessionId)
    {
        if (sessionConnections.TryGetValue(sessionId, out var sessionCons))
        {
            return sessionCons.DisconnectedTime;
        }

        var msg = $"Connections for sessionId={sessionId} seems not to exist any more. Cannot find disconnection time. Assume disconnected a long time ago.";
        logger.Error(msg);
        return DateTime.MinValue;
    }

    internal void SetDisconnectedTime(string sessionId, DateTime time)
    {
        if (sessionConnections.TryGetValue(sessionId, out var sessionCons))
        {
            sessionCons.DisconnectedTime = time;
        }
    }

    /// <summary>
    /// Gets or creates the session's entry, registers the connection under its window, and enforces
    /// that each connection belongs to a single session. It then returns the session's
    /// SessionConnections as the lock object.
    /// </summary>
    internal IRamphastosSessionLockObject AddConnectionIdToSession(string sessionId, string windowId,
        string connectionId, bool switchingSessionId = false)
    {
        if (logger.IsDebugEnabled())
        {
            logger.Debug($"Adding connection '{connectionId}' to session '{sessionId}'");
        }

        windowId = FixWindowId(windowId);

        if (!sessionConnections.TryGetValue(sessionId, out var sessionCons))
        {
            sessionCons = new SessionConnections(sessionId);
            // If another thread added the entry between the lookup and TryAdd, TryAdd fails and
            // the winner's instance is fetched instead. The exception is raised only if neither
            // call yields an instance.
            if (!sessionConnections.TryAdd(sessionId, sessionCons)
                && !sessionConnections.TryGetValue(sessionId, out sessionCons))
            {
                throw new InvalidOperationException(
                    "Could not retrieve SessionConnections instance even though it should exist.");
            }

            // Runs only on the path that creates a new session entry, so the timers start with the
            // first session ever added.
            EnsureTimersRunning();
        }
        else
        {
            // A connection arriving for an existing session cancels any scheduled deletion, both
            // the timeout-based one and the pending-reconnect one.
            using (sessionsToBeDeletedEventuallyLock.Lock())
            {
                sessionsToBeDeletedEventually.Remove(sessionId);
                pendingSessionsToBeDeletedEventually.Remove(sessionId);
            }
        }

        sessionCons.AddConnection(windowId, connectionId);
        // When switchingSessionId is true, the cross-session check is skipped, and the reverse
        // index is simply repointed at 184.
        if (!switchingSessionId
            && connectionSession.ContainsKey(connectionId)
            && connectionSession[connectionId].SessionId != sessionId)
        {
            var otherSession = connectionSession[connectionId].SessionId;
            // The count is checked before the new entry is added, so the exception comes only
            // after more than 10 earlier swaps of this id are already recorded.
            if (connectionCorruptionDetectionRingMemory.Count(connectionId) > 10)
            {
                throw new CorruptedConnectionException(
                    $"It seems we are repeatably swapping the connection {connectionId} between session [{otherSession},{sessionId}].");
            }
            connectionCorruptionDetectionRingMemory.Add(connectionId);

            if (logger.IsWarnEnabled())
            {
                logger.Warn(
                    "Talking to multiple sessions [" + otherSession + "," + sessionId + "] from one connection leads " +
                    "to inconsistency and is therefore not allowed. Will now remove connection from other session.");
            }

            try
            {
                // A failure to detach the connection from the old session is logged and not
                // rethrown. The reverse index is repointed to the new session below either way.
                connectionSession[connectionId].RemoveConnection(connectionId);
            }
            catch (Exception e)
            {
                logger.Error("Failed to remove connection '" + connectionId + "' from another session", e);
            }
        }

        // Written unconditionally, so re-adding a connection to the same session is harmless.
        connectionSession[connectionId] = sessionCons;
        sessionCons.SetLockOwner();
        return sessionCons;
    }

    /// <summary>
    /// Forwards a keep-alive to the connection's window. If a window id is passed and the session
    /// is nevertheless scheduled for deletion, the method re-adds the connection through
    /// AddConnectionIdToSession. That call takes the session out of both deletion lists.
    /// </summary>
    internal void UpdateConnectionLiveSign(string connectionId, string? executeFallBackCheckWindowId = null)
    {
        if (connectionSession.TryGetValue(connectionId, out var sessionCons))
        {
            sessionCons.UpdateLiveSign(connectionId);
            if (executeFallBackCheckWindowId != null
                && sessionsToBeDeletedEventually.Contains(sessionCons.SessionId))
            {
                logger.Error(
                    "Safe-guard triggered to prevent session from deletion. Keep-Alive updates seem not to work due to a sever bug. Application is running in emergency mode.");
                AddConnectionIdToSession(sessionCons.SessionId, executeFallBackCheckWindowId, connectionId);
            }
        }
        else
        {
            // A live sign for a connection that is missing from the reverse index is logged and
            // raised as ConnectionWithoutSessionException.
            var errorMsg = "Received live-sign for connection '" + connectionId +
                           "' but could not find associated session.";
            logger.Error(errorMsg);
            throw new ConnectionWithoutSessionException(errorMsg);
        }
    }

    /// <summary>
    /// Returns false for an unknown connection. Liveness is decided per window in
    /// SessionConnections.
    /// </summary>
    internal bool GetIsAlive(string connectionId)
    {
        return connectionSession.TryGetValue(connectionId, out var sessionCons) && sessionCons.GetIsAlive(connectionId);
    }

    internal bool GetIsNotAliveAndBeyondTimeout(string connectionId)
    {
        return connectionSession.TryGetValue(connectionId, out var sessionCons)
               && sessionCons.GetIsNotAliveAndBeyondTimeout(connectionId);
    }

    /// <summary>
    /// Falls back to the manager itself when the session has no entry. The flag only suppresses the
    /// warning; the fallback still happens.
    /// </summary>
    internal IRamphastosSessionLockObject GetLockObject(string sessionId,
        bool reportUsageOfSessionConnectionManagerAsLockObj = true)
    {
        if (sessionConnections.TryGetValue(sessionId, out var sessionCons))
        {
            sessionCons.SetLockOwner();
            return sessionCons;
        }

        if (reportUsageOfSessionConnectionManagerAsLockObj && logger.IsWarnEnabled())
        {
            logger.Warn("Could not find connection for session-id='" + sessionId +
                        "'. SessionConnectionManager instance will be used as lock object.");
        }

        SetLockOwner();
        return this;
    }

    /// <summary>
    /// Checks and clears isFirstSession under timerLock, so only the first caller creates the
    /// timers.
    /// </summary>
    private void EnsureTimersRunning()
    {
        using var lck = this.timerLock.Lock();
        if (isFirstSession)
        {
            isFirstSession = false;
            OnFirstSessionCreation();
        }
    }

    /// <summary>
    /// Null window ids become "default". SessionConnections never reports that window as an orphan.
    /// </summary>
    private string FixWindowId(string? windowId)
    {
        if (windowId == null)
        {
            return "default";
        }

        return windowId;
    }

    /// <summary>
    /// Only detaches the connection from the session's windows; the reverse index is left
    /// untouched, and TryRemoveConnection removes that entry beforehand. With zero connections
    /// left, the session goes to deletion handling. Otherwise the session is queued for an
    /// orphan-window check.
    /// </summary>
    internal void RemoveConnectionFromSession(string sessionId, string connectionId)
    {
        if (sessionConnections.ContainsKey(sessionId))
        {
            var sessionCons = sessionConnections[sessionId];
            sessionCons.RemoveConnection(connectionId);
        }

        if (NumConnections(sessionId) == 0)
        {
            HandleSessionWithZeroConnections(sessionId);
        }
        else
        {
            using (sessionsToBeCheckedForOrphanedWindowsLock.Lock())
            {
                sessionsToBeCheckedForOrphanedWindows.Add(sessionId);

                // With a timeout of 0, no orphan timer exists and CleanUpOrphanSessions never
                // runs, so the check is done immediately instead.
                if (RamphastosWebConfig.ServerSessionTimeoutSeconds == 0)
                {
                    CheckForOrphanWindowModels();
                }
            }
        }
    }

    /// <summary>
    /// Stamps DisconnectedTime, which the cleanup timers measure from. A session in
    /// PendingReconnect status is added to the pending list. With a timeout greater than 0, that
    /// session also lands in sessionsToBeDeletedEventually with its status changed to Disconnected,
    /// so whichever timeout passes first stops it.
    /// </summary>
    private void HandleSessionWithZeroConnections(string sessionId)
    {
        SetDisconnectedTime(sessionId, DateTime.UtcNow);
        if (GetSessionStatus(sessionId) == ConnectionStatus.PendingReconnect)
        {
            if (logger.IsDebugEnabled())
            {
                logger.Debug($"No more connections to session with sessionId='{sessionId}'. Status is 'PendingReconnect'.");
            }

            using (sessionsToBeDeletedEventuallyLock.Lock())
            {
                pendingSessionsToBeDeletedEventually.Add(sessionId);
            }
        }

        if (RamphastosWebConfig.ServerSessionTimeoutSeconds == 0)
        {
            if (logger.IsDebugEnabled())
            {
                logger.Debug("Directly deleting session");
            }

            // When StopSession throws, the exception is logged and the method ends without
            // scheduling the session for later deletion.
            try
            {
                sessionCache.StopSession(sessionId, true, true);
                return;
            }
            catch (Exception e)
            {
                logger.Error("Exception while trying to stop session", e);
            }
        }
        else
        {
            SetSessionStatus(sessionId, ConnectionStatus.Disconnected);
            if (logger.IsDebugEnabled())
            {
                logger.Debug($"No more connections to session with sessionId='{sessionId}'.");
            }

            // Added under sessionsToBeDeletedEventuallyLock, at most once per id.
            using (sessionsToBeDeletedEventuallyLock.Lock())
            {
                if (!sessionsToBeDeletedEventually.Contains(sessionId))
                {
                    sessionsToBeDeletedEventually.Add(sessionId);
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the session is already absent. It returns false only when the key exists
    /// but TryRemove loses a race. The reverse index and the deletion lists are not touched.
    /// </summary>
    internal bool TryRemoveSessionId(string sessionId)
    {
        if (logger.IsDebugEnabled())
        {
            logger.Debug("Removing session '" + sessionId + "'");
        }

        return !sessionConnections.ContainsKey(sessionId) || sessionConnections.TryRemove(sessionId, out _);
    }

    /// <summary>
    /// Unknown sessions count as 0 connections, which is what triggers deletion handling in
    /// RemoveConnectionFromSession.
    /// </summary>
    internal int NumConnections(string sessionId)
    {
        if (sessionConnections.ContainsKey(sessionId))
        {
            return sessionConnections[sessionId].NumConnections;
        }

        return 0;
    }

    /// <summary>
    /// Counts reverse-index entries, that is, all connections over all sessions.
    /// </summary>
    internal int TotalNumConnection()
    {
        return connectionSession.Count;
    }

    /// <summary>
    /// Requires at least one connection, so a disconnected session that is waiting for deletion
    /// reports false.
    /// </summary>
    internal bool HasSession(string sessionId)
    {
        if (sessionConnections.ContainsKey(sessionId)
            && sessionConnections[sessionId].NumConnections > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds the id only if the list lacks it, using a linear Contains, so the list stays free of
    /// duplicates.
    /// </summary>
    internal void EnsureContainsConnection(IList<string> connectionToNotify, string connectionId)
    {
        if (!connectionToNotify.Contains(connectionId))
        {
            connectionToNotify.Add(connectionId);
        }
    }

    internal List<string> GetConnectionsToNotify(IRemoteController controller, ConnectionInfo? connectionInfo = null)
    {
        var sessionId = controller.SessionId;
        return GetConnectionsToNotify(sessionId, controller.WindowId, connectionInfo);
    }

    /// <summary>
    /// Returns the connections of one window, leaving out the connection that triggered the call
    /// when connectionInfo is given. For example, with connections [a, b, c] and
    /// connectionInfo.ConnectionId = b, the result is [a, c]. An unknown session or window yields a
    /// new empty list.
    /// </summary>
    internal List<string> GetConnectionsToNotify(string sessionId, string windowId,
        ConnectionInfo? connectionInfo = null)
    {
        windowId = FixWindowId(windowId);
        if (sessionConnections.TryGetValue(sessionId, out var sessionCons)
            && sessionCons.WindowConnections.TryGetValue(windowId, out var windowConnections))
        {
            // if true this is the connection that triggered the execution. Therefore it don't needs itself notifying ....
            var connections = windowConnections.ConnectionIds;
            if (connectionInfo != null)
            {
                var filteredConnections = new List<string>();
                foreach (var otherConnId in connections)
                {
                    if (connectionInfo.ConnectionId != otherConnId)
                    {
                        filteredConnections.Add(otherConnId);
                    }
                }

                return filteredConnections;
            }

            return connections.ToList();
        }

        if (logger.IsDebugEnabled())
        {
            logger.Debug("No connection found, returning empty list.");
        }

        return new List<string>();
    }

    /// <summary>
    /// Returns every connection of the session across all its windows, built fresh by
    /// SessionConnections.ConnectionIds.
    /// </summary>
    internal List<string> GetConnectionsToNotify(string sessionId)
    {
        if (sessionConnections.TryGetValue(sessionId, out var sessionCons))
        {
            return sessionCons.ConnectionIds;
        }

        if (logger.IsDebugEnabled())
        {
            logger.Debug("No connection found for session-id=" + sessionId + ", returning empty list.");
        }

        return new List<string>();
    }

    /// <summary>
    /// Removes the reverse entry first, then detaches the connection from its session, and then
    /// checks the session for leftovers. The result is the owning session id, or null when the
    /// connection was unknown.
    /// </summary>
    internal string? TryRemoveConnection(string currentConnectionId)
    {
        if (connectionSession.TryRemove(currentConnectionId, out var sessionCons))
        {
            var sessionId = sessionCons.SessionId;
            RemoveConnectionFromSession(sessionId, currentConnectionId);

            CheckSessionConnectionConsistency(sessionCons);

            return sessionId;
        }

        return null;
    }

    /// <summary>
    /// A connection is dangling when the session still lists it but the reverse index no longer has
    /// it. If every remaining connection is dangling, the session is treated as empty. For example,
    /// with 2 listed connections that are both dangling, 2 - 2 = 0, so
    /// HandleSessionWithZeroConnections runs.
    /// </summary>
    private void CheckSessionConnectionConsistency(SessionConnections connections)
    {
        IList<string>? danglingConnectionIds = null;

        foreach (var connectionId in connections.ConnectionIds)
        {
            if (!connectionSession.ContainsKey(connectionId))
            {
                danglingConnectionIds ??= new List<string>();
                danglingConnectionIds.Add(connectionId);
            }
        }

        if (danglingConnectionIds is { Count: > 0 })
        {
            logger.Warn("Inconsistency detected. Connections did not get properly deleted from Session. " +
                        "Sound like a bug in ObriLin.");
            if (NumConnections(connections.SessionId) - danglingConnectionIds.Count == 0)
            {
                logger.Warn(
                    "Consistency check revealed with simple math that there should be no more connections to the given session. " +
                    "Will schedule session to be deleted after timeout.");
                HandleSessionWithZeroConnections(connections.SessionId);
            }
        }
    }

    /// <summary>
    /// Stops sessions whose DisconnectedTime is older than ServerSessionTimeoutSeconds. For
    /// example, with a timeout of 300, a session disconnected 301 s ago is stopped, and one
    /// disconnected 299 s ago waits for a later tick. Because the period equals the timeout, a
    /// session can survive up to about twice the timeout.
    /// </summary>
    private void CleanUpOrphanSessions(object? state)
    {
        using (sessionsToBeDeletedEventuallyLock.Lock())
        {
            if (timerCleanUpOrphanSessions != null)
            {
                // Iterates a copy, because entries are removed from the list inside the loop.
                foreach (var sessionId in sessionsToBeDeletedEventually.ToList())
                {
                    try
                    {
                        var disconnectedTime = GetDisconnectedTime(sessionId);
                        if ((DateTime.UtcNow - disconnectedTime).TotalSeconds > RamphastosWebConfig.ServerSessionTimeoutSeconds)
                        {
                            if (logger.IsDebugEnabled())
                            {
                                logger.Debug("Deleting session with sessionId=" + sessionId + " after timeout.");
                            }

                            sessionCache.StopSession(sessionId, false, true);

                            // Removed only after StopSession returns, so a session whose stop
                            // threw stays in the list and is retried on the next tick.
                            sessionsToBeDeletedEventually.Remove(sessionId);
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error($"Exception while trying to clean up orphan session with sessionId={sessionId}.",
                            e);
                    }
                }
            }
        }

        // Runs after the deletion lock is released, and it runs even when the timer field is null.
        this.CheckForOrphanWindowModels();
    }

    /// <summary>
    /// For each queued session that still exists, the method removes orphaned windows from both
    /// WindowConnections and the session container. A session left with no connections goes to
    /// deletion handling. The whole queue is cleared at the end, so a session that failed here is
    /// checked again only after it is queued anew.
    /// </summary>
    private void CheckForOrphanWindowModels()
    {
        using (sessionsToBeCheckedForOrphanedWindowsLock.Lock())
        {
            foreach (var sessionId in sessionsToBeCheckedForOrphanedWindows.ToList())
            {
                if (sessionConnections.TryGetValue(sessionId, out var sessionCons))
                {
                    IList<SessionViewConnections>? orphans;
                    try
                    {
                        orphans = sessionCons.GetOrphanSessionViewConnections();
                    }
                    catch (SessionInvalidException e)
                    {
                        this.logger.Error("Session in inconsistent state cannot properly detect orphaned windows", e);
                        orphans = null;
                    }

                    if (orphans != null)
                    {
                        try
                        {
                            using (var access = new RamphastosSessionAccess(sessionCons.SessionId))
                            {
                                foreach (var orphan in orphans)
                                {
                                    if (sessionCons.WindowConnections.TryRemove(orphan.WindowId,
                                            out var internalOrphan))
                                    {
                                        // The container removal is attempted only when the window
                                        // was actually taken out of WindowConnections and the
                                        // container implements ISessionContainerInternal.
                                        if (access.SessionContainer is ISessionContainerInternal sessionContainerInternal &&
                                            !sessionContainerInternal.TryRemoveWindow(orphan.WindowId))
                                        {
                                            logger.Error("Failed to remove session container. This is a memory-leak.");
                                        }
                                    }
                                    else
                                    {
                                        logger.Error(
                                            "Failed to remove SessionViewConnections instance from dictionary. Will not attempt to remove it from session container.");
                                    }
                                }
                            }

                            if (NumConnections(sessionId) == 0)
                            {
                                HandleSessionWithZeroConnections(sessionId);
                            }
                        }
                        catch (Exception e)
                        {
                            this.logger.Error($"Session with id '{sessionId}' did but there was an exception while trying to load it. Exception: {e}");
                        }
                    }
                }
            }
            sessionsToBeCheckedForOrphanedWindows.Clear();
        }
    }

    /// <summary>
    /// Same pattern as CleanUpOrphanSessions, but for sessions with pending reconnects, using
    /// PendingReconnectSessionTimeoutSeconds and passing true as the second StopSession argument.
    /// </summary>
    private void CleanUpPendingSessions(object? state)
    {
        using (sessionsToBeDeletedEventuallyLock.Lock())
        {
            if (timerCleanUpPendingSessions != null)
            {
                foreach (var sessionId in pendingSessionsToBeDeletedEventually.ToList())
                {
                    try
                    {
                        var disconnectedTime = GetDisconnectedTime(sessionId);
                        if ((DateTime.UtcNow - disconnectedTime).TotalSeconds >
                            RamphastosWebConfig.PendingReconnectSessionTimeoutSeconds)
                        {
                            if (logger.IsDebugEnabled())
                            {
                                logger.Debug("Deleting pending session with sessionId=" + sessionId + " after timeout.");
                            }

                            sessionCache.StopSession(sessionId, true, true);

                            pendingSessionsToBeDeletedEventually.Remove(sessionId);
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error("Exception while trying to clean up pending session with sessionId=" + sessionId + ".", e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops every connection of each window that no longer reports IsAlive. The removal goes
    /// through TryRemoveConnection, so emptied sessions get scheduled or stopped as usual. The
    /// running flag is set only when the timer exists, and it is cleared at the end under the same
    /// lock.
    /// </summary>
    private void CheckForDeadConnection(object? state)
    {
        using (this.checkForDeadConnectionLock.Lock())
        {
            if (timerCheckForDeadConnections != null)
            {
                if (checkForDeadConnectionsRunning)
                {
                    return;
                }

                checkForDeadConnectionsRunning = true;
            }
        }

        // Sessions, windows and connection ids are iterated as array copies, because
        // TryRemoveConnection changes these collections during the loop.
        foreach (var sessionCons in sessionConnections.Values.ToArray())
        {
            foreach (var sessionViewConnections in sessionCons.WindowConnections.ToArray())
            {
                if (!sessionViewConnections.Value.IsAlive)
                {
                    foreach (var connectionId in sessionViewConnections.Value.ConnectionIds.ToArray())
                    {
                        if (logger.IsDebugEnabled())
                        {
                            logger.Debug($"Removing connection '{connectionId}' from session '{sessionCons.SessionId}'");
                        }

                        TryRemoveConnection(connectionId);
                    }
                }
            }
        }

        using (checkForDeadConnectionLock.Lock())
        {
            checkForDeadConnectionsRunning = false;
        }
    }
}
