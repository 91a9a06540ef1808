/*
 * Holds one session's connections grouped by window: windowConnections maps a window id to its
 * SessionViewConnections, and connectionWindows maps each connection id back to its window so that
 * per-connection queries can find the window. AddConnection fills both maps. RemoveConnection
 * drops the reverse entry and detaches the connection from its window, but it leaves the window
 * entry in place, where GetOrphanSessionViewConnections can later find it. Status and
 * DisconnectedTime are plain properties that SessionConnectionManager sets.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ObriLin.Core.Logging;
using ObriLin.Web.Exceptions;
using ObriLin.Web.Throttling;

namespace ObriLin.Web.Session;

internal class SessionConnections : RamphastosSessionLockObject
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<SessionConnections>();

    private readonly ConcurrentDictionary<string, SessionViewConnections> windowConnections;

    /// <summary>
    /// Connection id to window id. An id maps to one window; TryAdd keeps the first window if the
    /// id is added again elsewhere.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> connectionWindows;

    internal ConnectionStatus Status { get; set; }
    internal string SessionId { get; private set; }

    internal DateTime DisconnectedTime { get; set; }

    internal ConcurrentDictionary<string, SessionViewConnections> WindowConnections
    {
        get { return windowConnections; }
    }

    /// <summary>
    /// Builds a new flattened list on each read, so callers get a snapshot they may modify freely.
    /// </summary>
    internal List<string> ConnectionIds
    {
        get
        {
            var connectionIds = new List<string>();
            foreach (var viewConnections in windowConnections.Values)
            {
                foreach (var connId in viewConnections.ConnectionIds)
                {
                    connectionIds.Add(connId);
                }
            }

            return connectionIds;
        }
    }

    /// <summary>
    /// Recomputed on each read by summing the per-window counts.
    /// </summary>
    internal int NumConnections
    {
        get
        {
            var numConnections = 0;
            foreach (var viewConnections in windowConnections.Values)
            {
                numConnections += viewConnections.NumConnections;
            }

            return numConnections;
        }
    }

    internal SessionConnections(string sessionId)
    {
        this.windowConnections = new ConcurrentDictionary<string, SessionViewConnections>();
        this.connectionWindows = new ConcurrentDictionary<string, string>();
        this.SessionId = sessionId;
        Status = ConnectionStatus.Connected;
    }

    internal void AddConnection(string windowId, string connectionId)
    {
        // Handles a concurrent insert of the same window the same way the manager does: if TryAdd
        // loses, the winner's instance is used.
        if (!windowConnections.TryGetValue(windowId, out var viewConns))
        {
            viewConns = new SessionViewConnections(windowId);
            if (!windowConnections.TryAdd(windowId, viewConns)
                && !windowConnections.TryGetValue(windowId, out viewConns))
            {
                throw new InvalidOperationException(
                    "Could not retrieve SessionViewConnections instance even though it should exist.");
            }
        }

        viewConns.AddConnection(connectionId);
        // If the connection is already mapped to another window, the old mapping stays, even
        // though the connection was just added to this window's group.
        connectionWindows.TryAdd(connectionId, windowId);
    }

    internal void UpdateLiveSign(string connectionId)
    {
        if (connectionWindows.TryGetValue(connectionId, out var windowId)
            && windowConnections.TryGetValue(windowId, out var viewConns))
        {
            viewConns.UpdateLastLiveSign();
        }
    }

    /// <summary>
    /// Returns false for an unknown connection or window. Liveness belongs to the window, so all
    /// connections of one window share the same answer.
    /// </summary>
    internal bool GetIsAlive(string connectionId)
    {
        return connectionWindows.TryGetValue(connectionId, out var windowId)
               && windowConnections.TryGetValue(windowId, out var viewConns)
               && viewConns.IsAlive;
    }

    internal bool GetIsNotAliveAndBeyondTimeout(string connectionId)
    {
        return connectionWindows.TryGetValue(connectionId, out var windowId)
               && windowConnections.TryGetValue(windowId, out var viewConns)
               && viewConns.IsNotAliveAndBeyondTimeout;
    }

    internal void RemoveConnection(string connectionId)
    {
        // The window entry stays even when it becomes empty. Only the orphan check in the manager
        // removes windows.
        if (connectionWindows.TryRemove(connectionId, out var windowId))
        {
            if (windowConnections.TryGetValue(windowId, out var viewConnections))
            {
                viewConnections.RemoveConnection(connectionId);
            }
        }
        else if (Logger.IsWarnEnabled())
        {
            Logger.Warn("Could not remove connection '" + connectionId +
                        "' from SessionViewConnections. Connection seems not to be present.");
        }
    }

    /// <summary>
    /// Returns null rather than an empty list when no orphan is found. The "default" window is
    /// never reported.
    /// </summary>
    internal IList<SessionViewConnections>? GetOrphanSessionViewConnections()
    {
        IList<SessionViewConnections>? orphans = null;
        foreach (var viewConn in this.WindowConnections.Values)
        {
            if (viewConn.WindowId != "default" && viewConn.IsOrphan)
            {
                orphans ??= new List<SessionViewConnections>();
                orphans.Add(viewConn);
            }
        }

        return orphans;
    }
}
