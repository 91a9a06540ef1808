/*
 * Stores each session as a Redis string keyed by the session id itself, serialized through the
 * base class JSON routines, over one connection opened in the constructor. Loading runs
 * OnSessionLoad on the restored model and logs its errors. The main connection refuses admin mode;
 * only DeleteAllSessions opens a separate admin connection.
 */
using System;
using System.IO;

using StackExchange.Redis;

using ObriLin.Core.Logging;

namespace ObriLin.Web.Session.SessionProviders
{
	public class SessionProviderRedisCache : SessionProviderJsonStream, IDisposable
	{
		protected readonly ConnectionMultiplexer Redis;
		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(SessionProviderRedisCache));
		private readonly string connection;

		public SessionProviderRedisCache(string connection)
		{
			// The check is a plain substring match on "allowAdmin=true".
			if (connection.Contains("allowAdmin=true"))
			{
				throw new ArgumentException("Connection with admin mode are not allowed! Please pass the connection without 'allowAdmin=true'");
			}

			Redis = ConnectionMultiplexer.Connect(connection);
			this.connection = connection;
		}

		public override bool SessionExists(string sessionId)
		{
			var database = GetDatabase();
			return database.KeyExists(sessionId);
		}

		public override ISessionContainer LoadSession(string sessionId)
		{
			var database = GetDatabase();

			// For a missing key the conversion yields null and the MemoryStream constructor
			// throws, so the key must exist.
			var sessionData = (byte[]) database.StringGet(sessionId);

			var memoryStream = new MemoryStream(sessionData);

			var container = ReadSessionStream(memoryStream);

			memoryStream.Dispose();

			try
			{
				container.ApplicationModel.OnSessionLoad();
			}
			catch (Exception e)
			{
				Logger.Error("Error while trying to execute OnSessionLoad on application-model", e);
			}

			return container;
		}

		public override void CacheSession(string sessionId, ISessionContainer container)
		{
			var sessionMemoryStream = new MemoryStream();
			WriteSessionStream(container, sessionMemoryStream);

			var sessionData = sessionMemoryStream.ToArray();

			var database = GetDatabase();
			// No expiry is set; the value overwrites any previous one.
			database.StringSet(sessionId, sessionData);

			sessionMemoryStream.Dispose();
		}

		protected override void DeleteSession(string sessionId)
		{
			var database = GetDatabase();
			database.KeyDelete(sessionId);
		}

		public override void DeleteAllSessions()
		{
			// Flushes every database on every configured endpoint, which removes all keys on those
			// servers, not only sessions.
			var connectionMultiplexer = ConnectionMultiplexer.Connect(connection + ",allowAdmin=true");

			foreach (var endpoint in connectionMultiplexer.GetEndPoints(false))
			{
				var server = connectionMultiplexer.GetServer(endpoint);
				server.FlushAllDatabases();
			}

			connectionMultiplexer.Dispose();
		}

		public override int NumSessions()
		{
			// Redis keys are not counted; -1 means no count is available.
			return -1;
		}

		public static void Use(string connection)
		{
			ApplicationDefinition.SetSessionProvider<SessionProviderRedisCache>(connection);
		}

		private IDatabase GetDatabase()
		{
			try
			{
				var database = Redis.GetDatabase();
				return database;
			}
			catch (Exception e)
			{
				// Wraps any failure in a generic exception that keeps the original as inner
				// exception.
				throw new Exception("Failed to get redis database!", e);
			}
		}

		public void Dispose()
		{
			Redis.Dispose();
		}
	}
}
