/*
 * Adds cross-node notification to the Redis provider over the literal pub/sub channel
 * "viewModelChanged". PublishViewModelChanged sends the session id, this node's id and a view
 * model path. The subscription set up in the constructor decodes each message and raises
 * ViewModelChanged only for messages from other nodes.
 */
using StackExchange.Redis;

using ObriLin.Core;
using ObriLin.Web.SessionExecution;

namespace ObriLin.Web.Session.SessionProviders
{
	public class SessionProviderRedisCacheSynced : SessionProviderRedisCache, ISyncingSessionProvider
	{
		private readonly string nodeId;

		public event SessionChangedEventHandler ViewModelChanged;

		public SessionProviderRedisCacheSynced(string connection, string nodeId) : base(connection)
		{
			this.nodeId = nodeId;

			var subscriber = Redis.GetSubscriber();

			subscriber.Subscribe(RedisChannel.Literal("viewModelChanged"), (_, message) =>
			{
				var sessionSyncParameters = SessionSyncParameters.FromBytes(message);

				// This node id comparison is what filters out this node's own publications.
				if (sessionSyncParameters.NodeId != nodeId)
				{
					OnViewModelChanged(sessionSyncParameters);
				}
			});
		}

		private void OnViewModelChanged(SessionSyncParameters sessionSyncParameters)
		{
			ViewModelChanged?.Invoke(sessionSyncParameters);
		}

		public void PublishViewModelChanged(string sessionId, string viewModelBelvanoPath)
		{
			var subscriber = Redis.GetSubscriber();

			var syncParameters = new SessionSyncParameters(sessionId, nodeId, viewModelBelvanoPath);

			subscriber.Publish(RedisChannel.Literal("viewModelChanged"), syncParameters.ToBytes());
		}

		public static void Use(string connection, string nodeId)
		{
			ApplicationDefinition.SetSessionProvider<SessionProviderRedisCacheSynced>(connection, nodeId);
		}
	}
}
