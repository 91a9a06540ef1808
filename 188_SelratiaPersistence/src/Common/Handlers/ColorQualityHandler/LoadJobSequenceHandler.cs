/*
 * Loads the job sequences of each job in parallel, one job per iteration. After loading, it
 * rewrites each job's sequence collection in ascending Sequence order, so later code sees the
 * steps sorted.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class LoadJobSequenceHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ILoadPipeline<JobSequence> loadHandler;
    /// <summary>
    /// Created once and reused by every DoWork call; its parallelism limit is fixed in the
    /// constructor from the provider.
    /// </summary>
    private readonly ParallelOptions parallelOptions = new();

    public LoadJobSequenceHandler(ILoadPipeline<JobSequence> loadHandler, IParallelOptionsProvider parallelOptionsProvider)
    {
        this.loadHandler = loadHandler;
        parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        if (entities == null)
            return;

        // Iterations run concurrently and share loadHandler, but each iteration changes only its
        // own job's JobSequences collection.
        Parallel.ForEach(entities, parallelOptions, entity =>
        {
            loadHandler.Process(entity.JobSequences);
            if (entity.JobSequences != null)
            {
                // ToList materializes the sorted copy before the clear. OrderBy is lazy, so
                // sorting after the clear would yield nothing. The sort is stable: Sequence values
                // 3, 1, 2 become 1, 2, 3, and equal values keep their loaded order.
                var itemInCorrectOrder = entity.JobSequences.OrderBy(jobSequence => jobSequence.Sequence).ToList();
                // The collection is emptied and refilled in place rather than replaced by a new
                // one.
                entity.JobSequences.ClearIKnowWhatIAmDoing();
                entity.JobSequences.AddRange(itemInCorrectOrder);
            }
        });
    }
}
