/*
 * Keeps live session containers in a concurrent dictionary keyed by session id, with no
 * serialization: the same object is handed back on each load.
 */
using System;
using System.Collections.Concurrent;

namespace ObriLin.Web.Session.SessionProviders
{
	public class SessionProviderInMemory : BelvanoSessionProvider
	{
		private readonly ConcurrentDictionary<string, ISessionContainer> sessionContainers = new();

		public override bool SessionExists(string sessionId)
		{
			return sessionContainers.ContainsKey(sessionId);
		}

		public override ISessionContainer LoadSession(string sessionId)
		{
			if (sessionContainers.TryGetValue(sessionId, out var session))
			{
				return session;
			}

			// Unlike SessionExists, a missing id is an error here.
			throw new Exception("Could not find session with id: " + sessionId);
		}

		public override void CacheSession(string sessionId, ISessionContainer container)
		{
			CheckConsistency(sessionId, container);

			// Adds when absent and replaces otherwise, so the last cached container wins.
			if (!SessionExists(sessionId))
			{
				sessionContainers.TryAdd(sessionId, container);
			}
			else
			{
				sessionContainers[sessionId] = container;
			}
		}

		/// <summary>
		/// Public entry to the protected delete; unknown ids are ignored.
		/// </summary>
		public void DeleteSessionInMemory(string sessionId)
		{
			DeleteSession(sessionId);
		}

		protected override void DeleteSession(string sessionId)
		{
			sessionContainers.TryRemove(sessionId, out var _);
		}

		public override void DeleteAllSessions()
		{
			sessionContainers.Clear();
		}

		public override int NumSessions()
		{
			return sessionContainers.Count;
		}
	}
}
