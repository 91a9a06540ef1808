/*
 * Builds a SimpleInjector custom lifestyle that keeps one instance per session key. The key joins
 * the execution context's session id with the current database connection name. A temporary
 * connection supplies the session cache, whose stop and id-change events drop or move cached
 * instances.
 */
using System;
using ObriLin.Core.Threading;
using ObriLin.Web.DirectConnection;
using ObriLin.Web.Events;
using ObriLin.Web.Session;
using SimpleInjector;

namespace Selratia.Root.ObriLin
{
	public static class ObriLinLiveStyle
	{
		#region properties

		public static Lifestyle SessionLiveStyle { get; private set; }

		#endregion

		#region main

		static ObriLinLiveStyle()
		{
			// The connection is created and disposed here only to capture its session cache, which
			// the lambdas below keep using.
			RamphastosRemoteConnection tempConnection = new RamphastosRemoteConnection("lifeStyle-temp", "temp-session");
			SessionCache sessionCache = tempConnection.SessionCacheInstance;
			tempConnection.Dispose();

			SessionLiveStyle = Lifestyle.CreateCustom(
				"ObriLinSession", instanceCreator =>
				{
					var cache = new System.Collections.Concurrent.ConcurrentDictionary<string, object>();
					object nonSessionCache = null;
					sessionCache.SessionStopped += (_, args) =>
					{
						cache.TryRemove(GetSessionKey(args.SessionId), out _);
					};
					sessionCache.SessionIdChanged += (_, args) =>
					{
						// Only a "Login" id change moves the instance to the new key.
						if (cache.ContainsKey(GetSessionKey(args.OldSessionId)) && args.Reason.Equals("Login"))
						{
							cache[GetSessionKey(args.NewSessionId)] = cache[GetSessionKey(args.OldSessionId)];
							cache.TryRemove(GetSessionKey(args.OldSessionId), out _);
						}
					};
					return () =>
					{
						// Session "abc" on connection "Main" gives the key "abcMain".
						var sessionId = GetSessionKey(RamphastosExecutionContext.GetExecutionContextData()?.SessionId ?? "");
						// The key is empty only when both the session id and the connection name
						// are empty.
						if (string.IsNullOrEmpty(sessionId))
						{
							if (nonSessionCache == null) nonSessionCache = instanceCreator();
							return nonSessionCache;
						}
						else
						if (cache.TryGetValue(sessionId, out var value))
							return value;
						else
						{
							var instance = instanceCreator();
							// If another thread added this key first, TryAdd fails and this call
							// still returns its own instance.
							cache.TryAdd(sessionId, instance);
							return instance;
						}
					};
				});
		}

		static internal string GetSessionKey (string sessionId)
		{
			var currentDbConnection = Selratia.Biz.AppState.Connection.UserDbConnectionRichClientKeeper.GetCurrentConnectionName();
			return  sessionId + currentDbConnection;
		}

		#endregion
	}
}
