/*
 * Rebuilds the evaluations of each job before saving. It sets convenience properties, deletes the
 * existing evaluations and creates new ones, and logs failures without stopping the batch.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class SaveJobCreateEvaluationHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : ColorQuality
{
    private readonly IColibriLoggerSingleton logger;

    public SaveJobCreateEvaluationHandler(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        foreach (var entity in entities)
        {
            // These three calls run in this order on each job. If one throws, the remaining calls
            // for that job are skipped.
            try
            {
                entity.SetConvenienceProperties();
                entity.DeleteEvaluations();
                entity.CreateEvaluations();
            }
            catch (Exception ex)
            {
                // The exception is logged and the loop continues, so later jobs still get
                // evaluations and the save pipeline is not interrupted.
                logger.ErrorFormat("Error during evaluation creation for job '{0}' ({1}) with error: '{2}'.", entity.Name, entity.Oid, ex);
            }
        }
    }
}
