/*
 * Tracks the connection ids open for one window and two UTC timestamps: when the last connection
 * went away and when a live sign last arrived. IsOrphan and IsAlive compare these with the
 * configured session timeout and keep-alive interval.
 */
using System;
using System.Collections.Generic;

using ObriLin.Web.Throttling;

namespace ObriLin.Web.Session
{
	/// <summary>
	/// Represents a server session of a user.
	/// </summary>
	internal class SessionViewConnections
	{
		private readonly object connectionIdsLock = new object();
		private readonly List<string> connectionIds;
		private DateTime? disconnectedTime;
		private DateTime? lastLiveSign;

		public SessionViewConnections(string windowId)
		{
			connectionIds = new List<string>();
			WindowId = windowId;
		}

		internal string WindowId { get; private set; }

		internal List<string> ConnectionIds => connectionIds;

		internal int NumConnections => connectionIds.Count;

		internal void UpdateLastLiveSign()
		{
			lastLiveSign = DateTime.UtcNow;
		}

		internal void AddConnection(string connectionId)
		{
			// Adding to an empty set clears the disconnect time, so a reconnect ends the orphan
			// countdown.
			if (NumConnections == 0)
			{
				disconnectedTime = null;
			}

			lock (connectionIdsLock)
			{
				// Duplicate ids are ignored.
				if (!connectionIds.Contains(connectionId))
				{
					connectionIds.Add(connectionId);
				}
			}
		}

		/// <summary>
		/// Never orphaned while connected or before any disconnect; with a 60 s timeout, a window
		/// whose last connection left 61 s ago is orphaned.
		/// </summary>
		internal bool IsOrphan
		{
			get
			{
				if (!disconnectedTime.HasValue)
				{
					return false;
				}
				else if ((DateTime.UtcNow - disconnectedTime.Value).TotalSeconds > RamphastosWebConfig.ServerSessionTimeoutSeconds)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// False before any live sign; with a 30 s keep-alive interval, a sign 31 s ago makes it
		/// false.
		/// </summary>
		internal bool IsAlive
		{
			get
			{
				if (!lastLiveSign.HasValue)
				{
					return false;
				}
				else if ((DateTime.UtcNow - lastLiveSign.Value).TotalSeconds > RamphastosWebConfig.ConnectionKeepAliveIntervalSeconds)
				{
					return false;
				}

				return true;
			}
		}

		internal bool IsNotAliveAndBeyondTimeout
		{
			get
			{
				if (!lastLiveSign.HasValue)
				{
					return false;
				}
				else if ((DateTime.UtcNow - lastLiveSign.Value).TotalSeconds > RamphastosWebConfig.ConnectionKeepAliveIntervalSeconds + RamphastosWebConfig.ServerSessionTimeoutSeconds)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Removing the last id records the disconnect time that IsOrphan measures from.
		/// </summary>
		internal void RemoveConnection(string connectionId)
		{
			connectionIds.Remove(connectionId);
			if (NumConnections == 0)
			{
				disconnectedTime = DateTime.UtcNow;
			}
		}
	}
}
