/*
 * Gathers the substrate of each job in a batch and loads them with a single call to the substrate
 * pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class LoadJobSubstrateHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ILoadPipeline<JobSubstrate> loadHandler;

    public LoadJobSubstrateHandler(ILoadPipeline<JobSubstrate> loadHandler)
    {
        this.loadHandler = loadHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Jobs whose Substrate is null are filtered out; ToList materializes the result so the
        // pipeline gets a concrete list.
        IList<JobSubstrate> jobSubstrates = entities
            .Where(cq => cq.Substrate != null)
            .Select(cq => cq.Substrate)
            .ToList();

        loadHandler.Process(jobSubstrates);
    }
}
