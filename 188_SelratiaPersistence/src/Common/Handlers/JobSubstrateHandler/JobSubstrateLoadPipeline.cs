/*
 * Builds the load pipeline for job substrate entities from one step: the handler that loads each
 * substrate's measurement through the measurement load pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.JobSubstrateHandler;

public class JobSubstrateLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
  where TEntity : JobSubstrate
{
  public JobSubstrateLoadPipeline(
    LoadJobSubstrateMeasurementBlobHandler<TEntity> loadJobMeasurementBlobHandler)
    : base(loadJobMeasurementBlobHandler)
  {
  }
}
