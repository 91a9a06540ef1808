/*
 * Lets clients follow a package's publish progress by joining a group named after its id. On
 * joining, the latest state in the shared tracker is sent to the caller, so a late subscriber sees
 * it at once.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.Startup.ColorHub.Hubs;

[AllowAnonymous]
public class DealerPackagePublishHub : Hub
{
    private readonly IPublishProgressTracker progressTracker;

    public DealerPackagePublishHub(IPublishProgressTracker progressTracker)
    {
        this.progressTracker = progressTracker;
    }
    
    public async Task JoinPackageGroup(string packageId)
    {
        // The group name must equal the Guid's ToString() form that the reporter broadcasts to, or
        // updates will miss this connection.
        await Groups.AddToGroupAsync(Context.ConnectionId, packageId);

        if (Guid.TryParse(packageId, out var id))
        {
            var currentState = progressTracker.Get(id);
            if (currentState != null)
            {
                await Clients.Caller.SendAsync(
                    "PublishProgress",
                    currentState.PackageId,
                    currentState.Percentage,
                    currentState.Step);
            }
        }
    }

    public async Task LeavePackageGroup(string packageId)
    {
        await Groups.RemoveFromGroupAsync(Context.ConnectionId, packageId);
    }
}
