/*
 * Builds the save pipeline for job substrate entities from one step: the handler that saves each
 * substrate's measurement through the measurement save pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.JobSubstrateHandler;

public class JobSubstrateSavePipeline<TEntity> : GenericSavePipeline<TEntity>
  where TEntity : JobSubstrate
{
  public JobSubstrateSavePipeline(SaveJobSubstrateMeasurementBlobHandler<TEntity> saveJobMeasurementBlobHandler)
    : base(saveJobMeasurementBlobHandler)
  {
  }
}
