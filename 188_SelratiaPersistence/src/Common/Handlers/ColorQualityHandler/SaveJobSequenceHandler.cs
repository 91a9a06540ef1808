/*
 * Saves the job sequences of each job in a batch in parallel, calling the sequence save pipeline
 * once per job rather than once for the whole batch.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class SaveJobSequenceHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ISavePipeline<JobSequence> saveHandler;
    /// <summary>
    /// Created once and reused across calls; the constructor sets its maximum degree of parallelism
    /// from the provider.
    /// </summary>
    private readonly ParallelOptions parallelOptions = new();
        
    public SaveJobSequenceHandler(ISavePipeline<JobSequence> saveHandler, IParallelOptionsProvider parallelOptionsProvider)
    {
        this.saveHandler = saveHandler;
        parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Jobs are processed concurrently and all iterations share saveHandler.
        Parallel.ForEach(entities, parallelOptions, (entity) =>
        {
            saveHandler.Process(entity.JobSequences);
        });
    }
}
