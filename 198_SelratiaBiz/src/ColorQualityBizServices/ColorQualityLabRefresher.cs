/*
 * Recreates the evaluations of every color quality job in ColorQuality library folders, using one
 * producer and twenty workers around a shared BlockingCollection of job IDs. The producer lists
 * the folders, reads each folder's job IDs and queues them while reporting progress. Each worker
 * takes up to ten IDs at a time, loads those jobs, calls RecreateEvaluations and saves them,
 * retrying a failed chunk. Workers stop once the queue has been completed and is empty.
 */
#region Usings

using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

#endregion

namespace Selratia.Biz.ColorQualityBizServices;

[SuppressMessage("ReSharper", "StringLiteralTypo")]
public class ColorQualityLabRefresher : IColorQualityLabRefresher
{
    /// <summary>
    /// Each worker holds a chunk of at most ten IDs, so up to 20 × 10 = 200 jobs can be loaded or
    /// saved at once.
    /// </summary>
    private const int numWorkers = 20;

    private readonly IColibriLogger logger;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IFolderRepository folderRepository;

    public ColorQualityLabRefresher(
        IColibriLogger logger,
        IColorQualityRepository colorQualityRepository,
        IFolderRepository folderRepository)
    {
        this.logger = logger;
        this.colorQualityRepository = colorQualityRepository;
        this.folderRepository = folderRepository;
    }

    public async Task RefreshLabValuesAsync(
        IProgress<ProgressInformation>? progress,
        CancellationToken ct = default)
    {
        // Any exception, including cancellation through the token, ends here. It is logged as an
        // error and not rethrown, so the returned task completes normally.
        try
        {
            logger.Info("Starting " + nameof(ColorQualityLabRefresher) + ".");

            // The default BlockingCollection has no capacity limit, so the producer's Add never
            // waits for slow workers.
            var colorQualityOids = new BlockingCollection<Guid>();

            // The producer starts before the workers so they can take IDs as soon as the first
            // folder is read; it is awaited first, and the queue is then completed even if it
            // failed, which lets the workers stop.
            var getAllColorQualityOidsTask =
                GetAllColorQualityOidsAsync(colorQualityOids, progress, ct);

            var workerTasks = new List<Task>();
            for (var i = 0; i < numWorkers; i++)
            {
                var task = RefreshEvaluationsAsync(colorQualityOids, i, ct);
                workerTasks.Add(task);
            }

            try
            {
                await getAllColorQualityOidsTask
                    .ConfigureAwait(false);
            }
            finally
            {
                colorQualityOids.CompleteAdding();
                await Task.WhenAll(workerTasks)
                    .ConfigureAwait(false);
            }

            logger.Info("Finished " + nameof(ColorQualityLabRefresher) + ".");
        }
        catch (Exception ex)
        {
            logger.Error(ex);
        }
    }

    private async Task RefreshEvaluationsAsync(
        BlockingCollection<Guid> colorQualityOids,
        int workerId,
        CancellationToken ct = default)
    {
        logger.DebugFormat("L*a*b* refresh worker '{0}' started.", workerId);

        // Each round waits up to 200 ms for each of ten IDs and sleeps another 200 ms after every
        // timeout. On an empty queue a round therefore takes about 10 × 400 ms = 4 s before the
        // exit check.
        const int batchSize = 10;
        const int tryTimes = 10;
        var waitTimeSpan = TimeSpan.FromMilliseconds(200);

        while (!ct.IsCancellationRequested)
        {
            var chunk = new Queue<Guid>();
            for (var i = 0; i < batchSize; i++)
            {
                var isGotOne = colorQualityOids.TryTake(out var colorQualityOid, waitTimeSpan);
                if (isGotOne)
                {
                    chunk.Enqueue(colorQualityOid);
                }
                else
                {
                    // A cancelled token makes this delay throw, which ends the worker and surfaces
                    // through Task.WhenAll.
                    await Task.Delay(waitTimeSpan, ct)
                        .ConfigureAwait(false);
                }
            }

            // A failing chunk is tried at most ten times with 200 ms pauses; after the tenth
            // failure its IDs are dropped and the worker starts a new round. A chunk may be empty
            // and still goes through WorkOnChunkAsync.
            for (var i = 0; i < tryTimes; i++)
            {
                try
                {
                    await WorkOnChunkAsync(chunk, ct)
                        .ConfigureAwait(false);
                    break;
                }
                catch (Exception ex)
                {
                    logger.Warn(ex);

                    await Task.Delay(waitTimeSpan, ct)
                        .ConfigureAwait(false);
                }
            }

            // This check runs only after a full round, so a worker ends at the first round that
            // finds the queue completed and empty.
            if (colorQualityOids.IsAddingCompleted && colorQualityOids.Count == 0)
            {
                logger.DebugFormat("L*a*b* refresh worker '{0}' completed.", workerId);
                break;
            }
        }
    }

    private async Task WorkOnChunkAsync(
        IReadOnlyCollection<Guid> chunk,
        CancellationToken ct = default)
    {
        // The filter selects the chunk's jobs by ID, and all of them are saved in one SaveAsync
        // call. A failed load or save therefore retries the whole chunk.
        var colorQualityFilterSet = new ColorQualityFilterSet(chunk);

        var jobs = await colorQualityRepository
            .GetByFilterAsync(colorQualityFilterSet, ct)
            .ConfigureAwait(false);

        foreach (var job in jobs)
        {
            logger.DebugFormat("RecreateEvaluations on job '{0}'", job.Oid);
            job.RecreateEvaluations();
        }

        await colorQualityRepository
            .SaveAsync(jobs, ct)
            .ConfigureAwait(false);

        logger.DebugFormat("Saved '{0}' jobs.", jobs.Count);
    }

    private async Task GetAllColorQualityOidsAsync(
        BlockingCollection<Guid> colorQualityOids,
        IProgress<ProgressInformation>? progress,
        CancellationToken ct = default)
    {
        // The context lives for the whole producer run and is disposed when it returns or throws.
        using var context = new ReadonlyRepositoryContext();

        var folders = await folderRepository
            .GetAllLibraryFoldersFlatAsync([FolderType.ColorQuality], ct)
            .ConfigureAwait(false);

        // A null folder list counts as empty, and folders with an empty Guid are skipped.
        var colorQualityFolderOids = (folders ?? [])
            .Select(i => i.Oid)
            .Where(j => j != Guid.Empty)
            .ToArray();

        var counter = 0;
        var maxCount = colorQualityFolderOids.Length;

        foreach (var folderOid in colorQualityFolderOids)
        {
            // Progress is reported before each folder, so with 4 folders the messages end in 0,
            // 25, 50 and 75, and 100 is never reported. With no folders the loop never runs, so
            // the division is never reached.
            var progressMessage = $"{LiteralsResx.IN_PROGRESS} {counter * 100.0 / maxCount}";
            progress?.Report(new ProgressInformation(progressMessage));
            counter++;

            var filterSet = new ColorQualityFilterSet
            {
                ForNavigation = true
            };
            filterSet.AddFolderPks(folderOid);

            var qualitiesInFolder = (await colorQualityRepository
                    .GetByFilterAsync(filterSet, ct)
                    .ConfigureAwait(false))
                .Select(i => i.Oid)
                .ToList();

            foreach (var qualityOid in qualitiesInFolder)
            {
                // IDs are not deduplicated, so a job returned for two folders is queued and
                // processed twice.
                colorQualityOids.Add(qualityOid, ct);
            }
        }
    }
}
