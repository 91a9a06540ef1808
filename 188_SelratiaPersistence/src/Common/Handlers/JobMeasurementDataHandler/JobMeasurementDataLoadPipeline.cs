/*
 * Builds the load pipeline for job measurement data from its single handler, which decompresses
 * and deserializes the stored data blob.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementDataHandler;

using Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataLoadPipeline<TEntity> : GenericLoadPipeline<TEntity> where TEntity : JobMeasurementData
{
  public JobMeasurementDataLoadPipeline(LoadJobMeasurementDataBlobHandler<TEntity> loadJobMeasurementDataBlobHandler) : base(loadJobMeasurementDataBlobHandler)
  { }
}
