using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Legacy.CalcServer;

/// <remarks>The calculation server might be used to calculate for other colibri users thus it has to know which folders might
/// be used
/// for requests/results. Colibri folders are owned by colibri user groups and the server is a member of the default group.
/// It might happen that users change this default group of data folder ownership to another group they are members of. In that case
/// the calculation
/// server will try to create requests/results for folders it does not own because the new group of ownership is not part of it.</remarks>
public class CalcServerGroupKeeper : ICalcServerGroupKeeper
{
    /// <summary>
    /// Static, so all keeper instances share one set; the semaphore is per instance, so writes from
    /// different instances are not serialised against each other.
    /// </summary>
    private static readonly HashSet<Guid> CurrentColibriGroupOids = new HashSet<Guid>();
    private readonly IColibriLoggerSingleton logger;
    private const int Count = 1;
    private readonly SemaphoreSlim semaphore = new SemaphoreSlim(Count, Count);

    public CalcServerGroupKeeper(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Readers get no lock, so a copy taken during a concurrent UnionWith is not guarded.
    /// </summary>
    public IReadOnlyCollection<Guid> GetCurrentColibriGroups()
    {
        return new HashSet<Guid>(CurrentColibriGroupOids); // to get a copy instead of being able to alter original values
    }

    public async Task AddCurrentColibriGroupsAsync(IEnumerable<Guid> groupOids, CancellationToken cancellationToken)
    {
        var waitSuccess = false;

        try
        {
            // With an infinite timeout the wait only returns true or throws on cancellation, in
            // which case waitSuccess stays false and nothing is released.
            waitSuccess = await semaphore.WaitAsync(Timeout.Infinite, cancellationToken).ConfigureAwait(false);

            if(cancellationToken.IsCancellationRequested)
            {
                logger.Debug("Cancellation requested in group updater.");
                return;
            }

            // Only adds groups; groups never leave the set during the process lifetime, and
            // duplicates are ignored by the set.
            CurrentColibriGroupOids.UnionWith(groupOids);
        }
        catch(Exception e)
        {
            // Failures, including cancellation while waiting, are logged and swallowed, so callers
            // are never told whether the update happened.
            logger.Error("Loading of groups failed.", e);
        }
        finally
        {
            if(waitSuccess)
            {
                semaphore.Release();
            }
        }
    }
}
