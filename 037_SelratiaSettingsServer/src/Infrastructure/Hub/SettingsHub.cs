/*
 * Lets clients subscribe to cache-clear notices for each platform. A connection joins a SignalR
 * group named by the platform id, and ClearCacheAsync sends a ClearCacheAsync message carrying
 * that id to every connection in the group.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Infrastructure.Hub
{
	public class SettingsHub : Microsoft.AspNetCore.SignalR.Hub
	{
		private readonly ILogger<SettingsHub> logger;
		private readonly IHubContext<SettingsHub> hubContext;

		public SettingsHub(ILogger<SettingsHub> logger, IHubContext<SettingsHub> hubContext) 
		{ 
			this.logger = logger;
			this.hubContext = hubContext;
		}

		public async Task<bool> ClearCacheAsync(string platformId)
		{
			// A null, empty or blank id is logged and reported as false, and nothing is sent.
			if (string.IsNullOrWhiteSpace(platformId))
			{
				this.logger.LogError("wrong platformId {0}", platformId);
				return false;
			}

			// The hub context reaches the group also from an instance that the facade resolved,
			// which no client call has set up.
			await hubContext.Clients.Group(platformId).SendAsync(@"ClearCacheAsync", platformId);

			return true;
		}

		public async Task JoinGroupAsync(string platformId)
		{
			// Context.ConnectionId exists only during a client invocation, so join and leave have
			// to be called by the client itself.
			await Groups.AddToGroupAsync(Context.ConnectionId, platformId);
		}

		public async Task LeaveGroupAsync(string platformId)
		{
			await Groups.RemoveFromGroupAsync(Context.ConnectionId, platformId);
		}
	}
}
