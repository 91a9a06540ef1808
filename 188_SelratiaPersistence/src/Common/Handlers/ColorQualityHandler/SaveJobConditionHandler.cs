/*
 * Collects every condition of every job in a batch and saves them with a single call to the
 * condition save pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;
using JobCondition = Selratia.Domain.DbEntities.ColorQualityAggregate.JobCondition;

public class SaveJobConditionHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ISavePipeline<JobCondition> saveHandler;

    public SaveJobConditionHandler(ISavePipeline<JobCondition> saveHandler)
    {
        this.saveHandler = saveHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Conditions from all jobs are combined into one list. For example, jobs with 2 and 4
        // conditions give 6, and a job whose Conditions is null contributes none.
        IList<JobCondition> conditions = new List<JobCondition>();
        foreach (var colorQuality in entities)
        {
            if (colorQuality.Conditions == null)
                continue;

            foreach (var condition in colorQuality.Conditions)
                conditions.Add(condition);
        }

        // Called once per batch even when no job has conditions.
        saveHandler.Process(conditions);
    }
}
