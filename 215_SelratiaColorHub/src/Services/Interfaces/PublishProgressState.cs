/*
 * Defines the progress snapshot for a package publish, plus a reporter and a tracker that do
 * nothing, for use when progress is not tracked.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.ColorHub.Services.Interfaces;

public record PublishProgressState(Guid PackageId, int Percentage, string Step);

public class NoOpPublishProgressReporter : IPublishProgressReporter
{
    public Task ReportProgressAsync(Guid packageId, int percentage, string step, CancellationToken ct = default)
        => Task.CompletedTask;
}

public class NoOpPublishProgressTracker : IPublishProgressTracker
{
    public void Update(Guid packageId, int percentage, string step) { }
    public void Remove(Guid packageId) { }
    /// <summary>
    /// Always returns null, so callers see no progress for any package.
    /// </summary>
    public PublishProgressState? Get(Guid packageId) => null;
    /// <summary>
    /// Returns a new source that is not stored anywhere, so Cancel cannot reach it and always
    /// returns false.
    /// </summary>
    public CancellationTokenSource RegisterCancellation(Guid packageId) => new();
    public bool Cancel(Guid packageId) => false;
}
