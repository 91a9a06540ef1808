/*
 * Gathers the substrate of each job in a batch and saves them with a single call to the substrate
 * save pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class SaveJobSubstrateHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ISavePipeline<JobSubstrate> saveHandler;

    public SaveJobSubstrateHandler(ISavePipeline<JobSubstrate> saveHandler)
    {
        this.saveHandler = saveHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Jobs without a substrate are filtered out, and the remaining substrates are materialized
        // into one list.
        IList<JobSubstrate> jobSubstrates = entities
            .Where(cq => cq.Substrate != null)
            .Select(cq => cq.Substrate)
            .ToList();

        saveHandler.Process(jobSubstrates);
    }
}
