/*
 * Looks up a user group's name from the group cache without making the caller await.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public static class GroupNameExtensions
{
	public static string GetGroupName(this IColibriUserGroupCache colibriUserGroupCache, Guid groupOid, CancellationToken cancellationToken)
	{
		// Runs the async lookup on a thread-pool task and blocks until it ends; a null group gives
		// a null name.
		return Task.Run(() => colibriUserGroupCache.GetAsync(groupOid, cancellationToken)).GetAwaiter().GetResult()?.Name;
	}
}
