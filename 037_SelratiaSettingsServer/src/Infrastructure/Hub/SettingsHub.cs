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

		public SettingsHub(ILogger<SettingsHub> logger) 
		{ 
			this.logger = logger;
		}

		public async Task<bool> ClearCacheAsync(string platformId)
		{
			if (string.IsNullOrWhiteSpace(platformId))
			{
				this.logger.LogError("wrong platformId {0}", platformId);
				return false;
			}

			if (Clients != null)
			{
				await Clients.Group(platformId).SendAsync(@"ClearCacheAsync", platformId);
			}

			return true;
		}

		public async Task JoinGroupAsync(string platformId)
		{
			await Groups.AddToGroupAsync(Context.ConnectionId, platformId);
		}

		public async Task LeaveGroupAsync(string platformId)
		{
			await Groups.RemoveFromGroupAsync(Context.ConnectionId, platformId);
		}
	}
}
