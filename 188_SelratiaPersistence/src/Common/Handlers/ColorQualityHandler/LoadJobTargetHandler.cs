/*
 * Gathers each job's target, links the target back to its owning job, and loads all targets with
 * one call to the target pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class LoadJobTargetHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ILoadPipeline<JobTarget> loadHandler;

    public LoadJobTargetHandler(ILoadPipeline<JobTarget> loadHandler)
    {
        this.loadHandler = loadHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        List<JobTarget> targets = new List<JobTarget>();
        foreach (var entity in entities)
        {
            if (entity.Target == null)
                continue;

            // The back-reference is set before loading, so code in the target pipeline can reach
            // the owning job.
            entity.Target.ColorQuality = entity;
            targets.Add(entity.Target);
        }

        loadHandler.Process(targets);
    }
}
