/*
 * Collects every condition of every job in a batch and loads them in a single call to the
 * condition pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;
using JobCondition = Selratia.Domain.DbEntities.ColorQualityAggregate.JobCondition;

public class LoadJobConditionHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ILoadPipeline<JobCondition> loadHandler;

    public LoadJobConditionHandler(ILoadPipeline<JobCondition> loadHandler)
    {
        this.loadHandler = loadHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Conditions from all jobs are combined into one list. For example, jobs with 3 and 2
        // conditions yield 5, and a job whose Conditions is null adds none.
        IList<JobCondition> conditions = new List<JobCondition>();
        foreach (var colorQuality in entities)
        {
            if (colorQuality.Conditions == null)
                continue;

            foreach (var condition in colorQuality.Conditions)
                conditions.Add(condition);
        }

        // Called even when the list is empty, once per batch rather than once per job.
        loadHandler.Process(conditions);
    }
}
