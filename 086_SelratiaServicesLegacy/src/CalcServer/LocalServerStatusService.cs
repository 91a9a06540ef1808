/*
 * Keeps one snapshot of the server status in a static field guarded by a static one-slot
 * semaphore, so every instance of the service shares the same snapshot.
 * InternalWatchServerStatusAsync refreshes it from the base class's estimates and last-update
 * time. InternalReadServerStatusAsync returns a copy taken under the same lock.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;

namespace Selratia.Services.Legacy.CalcServer;

public class LocalServerStatusService : AbstractServerStatusService, ILocalServerStatusService
{
    /// <summary>
    /// A count of 1 makes this an async-capable mutex. Because it is static, it serializes watch
    /// and read calls across all instances.
    /// </summary>
    private static readonly SemaphoreSlim SemaphoreSlimForLocalServerStatus = new SemaphoreSlim(1, 1);
    /// <summary>
    /// All three values stay null until the first watch pass completes.
    /// </summary>
    private static ServerStatusTuple serverStatus = new ServerStatusTuple(default(System.DateTime?), default(int?), default(int?));

    public LocalServerStatusService(IColibriLoggerSingleton log,
                                    INodeTaskSurveillance nodeTaskSurveillance,
                                    IStatusRepository statusRepository,
                                    ISerializationService serializationService,
                                    Selratia.Domain.Interfaces.Biz.IDateTimeService dateTimeService) : base(log, nodeTaskSurveillance, statusRepository, serializationService, dateTimeService)
    {
    }

    protected override async Task InternalWatchServerStatusAsync(CancellationToken cancellationToken)
    {
        // Records whether the semaphore was actually acquired. If WaitAsync throws on
        // cancellation, the finally block then releases nothing. With a timeout of -1, it waits
        // without limit and returns true once acquired.
        bool waitSuccess = false;
        try
        {
            waitSuccess = await SemaphoreSlimForLocalServerStatus.WaitAsync(-1, cancellationToken).ConfigureAwait(false);

            int numNodes = GetEstimatedNumberOfNodes();

            int numNodeTasks = GetEstimatedNumberOfNodeTasks();

            // The arguments are update time, node-task count and node count, the same order the
            // read below uses to rebuild the tuple.
            serverStatus = new ServerStatusTuple(GetLastServerUpdate(), numNodeTasks, numNodes);
        }
        finally
        {
            if (waitSuccess)
            {
                SemaphoreSlimForLocalServerStatus.Release();
            }
        }
    }

    protected override async Task<ServerStatusTuple> InternalReadServerStatusAsync(CancellationToken cancellationToken)
    {
        bool waitSuccess = false;
        try
        {
            // Holding the lock while reading all three properties keeps a concurrent watch from
            // replacing serverStatus between the reads. This ensures the values come from one
            // snapshot.
            waitSuccess = await SemaphoreSlimForLocalServerStatus.WaitAsync(-1, cancellationToken).ConfigureAwait(false);

            int? numCalcNodes = serverStatus.EstimatedNumCalcNodes;
            int? numCalcThreads = serverStatus.EstimatedNumCalcThreads;
            System.DateTime? lastServerUpdate = serverStatus.LastServerUpdate;

            // A new tuple is returned, so callers never hold the shared static instance.
            return new ServerStatusTuple(lastServerUpdate, numCalcThreads, numCalcNodes);
        }
        finally
        {
            if (waitSuccess)
            {
                SemaphoreSlimForLocalServerStatus.Release();
            }
        }
    }
}
