/*
 * Gathers each job's target and saves them with one call to the target save pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class SaveJobTargetHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ISavePipeline<JobTarget> saveHandler;

    public SaveJobTargetHandler(ISavePipeline<JobTarget> saveHandler)
    {
        this.saveHandler = saveHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Jobs whose Target is null are skipped; unlike loading, no back-reference to the job is
        // set here.
        IList<JobTarget> targets = entities
            .Where(cq => cq.Target != null)
            .Select(cq => cq.Target)
            .ToList();

        saveHandler.Process(targets);
    }
}
