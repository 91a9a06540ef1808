/*
 * Records publish progress in the shared tracker and broadcasts it to the package's hub group. Any
 * percentage outside 0–99 ends tracking for that package.
 */
using System.Collections.Concurrent;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.SignalR;

namespace Selratia.Startup.ColorHub.Hubs;

public class SignalRPublishProgressReporter : IPublishProgressReporter
{
    private readonly IHubContext<DealerPackagePublishHub> hubContext;
    private readonly IPublishProgressTracker progressTracker;

    public SignalRPublishProgressReporter(
        IHubContext<DealerPackagePublishHub> hubContext, 
        IPublishProgressTracker progressTracker)
    {
        this.hubContext = hubContext;
        this.progressTracker = progressTracker; 
    }
    public async Task ReportProgressAsync(Guid packageId, int percentage, string step, CancellationToken ct = default)
    {
        // In the terminal case, for example 100 or -1, the tracker entries are removed and the
        // final message is sent without the token, so it still goes out after cancellation.
        if (percentage >= 100 || percentage < 0)
        {
            progressTracker.Remove(packageId);
            await hubContext.Clients.Group(packageId.ToString())
                .SendAsync("PublishProgress", packageId, percentage, step);
            
            return;
        }

        // A cancelled update that is not terminal is neither stored nor sent.
        if (ct.IsCancellationRequested)
        {
            return;
        }

        progressTracker.Update(packageId, percentage, step);
       
        await hubContext.Clients.Group(packageId.ToString())
            .SendAsync("PublishProgress", packageId, percentage, step, ct);
    }

}
