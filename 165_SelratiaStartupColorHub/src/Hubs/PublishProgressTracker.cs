/*
 * Keeps the latest publish progress and a cancellation source for each package id in two
 * thread-safe maps. The hub uses them to replay state, and callers use them to cancel a running
 * publish.
 */
using System.Collections.Concurrent;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.Startup.ColorHub.Hubs;

public class PublishProgressTracker : IPublishProgressTracker
{
    private readonly ConcurrentDictionary<Guid, PublishProgressState> activePublishes = new();
    private readonly ConcurrentDictionary<Guid, CancellationTokenSource> cancellationTokenSources = new();

    public void Update(Guid packageId, int percentage, string step)
    {
        activePublishes[packageId] = new PublishProgressState(packageId, percentage, step);
    }

    public void Remove(Guid packageId)
    {
        activePublishes.TryRemove(packageId, out _);
        
        cancellationTokenSources.TryRemove(packageId, out _);
    }
    
    public PublishProgressState? Get(Guid packageId)
    {
        return activePublishes.TryGetValue(packageId, out var state) 
            ? state 
            : null;
    }

    public CancellationTokenSource RegisterCancellation(Guid packageId)
    {
        var cts = new CancellationTokenSource();
        // A second registration for the same id replaces the stored source, and Cancel then
        // reaches only the newest one.
        cancellationTokenSources[packageId] = cts;
        return cts;
    }

    public bool Cancel(Guid packageId)
    {
        // Returns false when no source is registered, for example after an earlier cancel or
        // removal. On success the progress entry is dropped too.
        if (cancellationTokenSources.TryRemove(packageId, out var cts))
        {
            cts.Cancel();
            activePublishes.TryRemove(packageId, out _);
            return true;
        }
        return false;
    }
}
